using BelbeNor.Table;

namespace DralaTec.Data
{
    /// <summary>
    /// Строка стакана: цена и объемы на покупку и продажу
    /// </summary>
    public class GlassQuotation : IGlassQuotation
    {
        public double Price { get; set; }

        public double BuyQty { get; set; }

        public double SellQty { get; set; }
    }
}
