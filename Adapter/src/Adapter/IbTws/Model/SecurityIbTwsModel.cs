namespace Adapter.IbTws.Model
{
    /// <summary>
    /// Строка таблицы текущих параметров (инструмент IB TWS)
    /// </summary>
    public class SecurityIbTwsModel : BelbeNor.Table.TableClass.Security
    {
    }
}
