namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Строка денежных лимитов срочного рынка
    /// </summary>
    public class FortsMoney
    {
    }
}
