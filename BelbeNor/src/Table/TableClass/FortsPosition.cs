namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Строка позиций срочного рынка
    /// </summary>
    public class FortsPosition
    {
    }
}
