namespace ModulSolution.Model
{
    /// <summary>
    /// Система, выбранная среди результатов оптимизации (LogicSelectedSystem)
    /// </summary>
    public class SelectedSystemModel
    {
    }
}
