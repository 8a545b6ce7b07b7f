namespace Adapter.CryptoMarket.CryptoLuno
{
    /// <summary>
    /// Данные биржи (коннектор держит поле этого типа, но ни к чему в нем не обращается)
    /// </summary>
    public class DataLuno
    {
    }
}
