namespace DralaTec.Model.Statistics
{
    /// <summary>
    /// Статистика робота по закрытым сделкам (реализует Statistic)
    /// </summary>
    public interface IStatistic
    {
    }
}
