namespace Adapter.CryptoMarket.CryptoBinance
{
    /// <summary>
    /// Данные биржи (коннектор держит поле этого типа, но ни к чему в нем не обращается)
    /// </summary>
    public class DataBinance
    {
    }
}
