namespace DralaTec.Model
{
    /// <summary>
    /// Настройки перестановки заявок (реализует ManagmentOrders)
    /// </summary>
    public interface IMoveOrder
    {
    }
}
