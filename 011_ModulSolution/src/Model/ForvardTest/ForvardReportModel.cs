namespace ModulSolution.Model.ForvardTest
{
    /// <summary>
    /// Отчет форвардного теста: система, выбранная на периоде оптимизации, и ее результат на
    /// следующем (форвардном) периоде
    /// </summary>
    public class ForvardReportModel
    {
    }
}
