namespace DralaTec.Model
{
    /// <summary>
    /// Параметры вывода пользовательского ряда на график (методы Plot* скрипта)
    /// </summary>
    public class UserChartPropModel
    {
    }
}
