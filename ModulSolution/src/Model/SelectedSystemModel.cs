namespace ModulSolution.Model
{
    /// <summary>
    /// Система, выбранная среди результатов оптимизации (LogicSelectedSystem): ее место по прибыли
    /// </summary>
    public class SelectedSystemModel
    {
        public int Place { get; set; }
    }
}
