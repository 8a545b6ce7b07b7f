using Adapter.Telradex.Model.Stock;

namespace Adapter.Telradex.Scrappers
{
    public partial class EmitentsConfigurationScrapper
    {
        /// <summary>
        /// Эмитенты, разобранные со страницы
        /// </summary>
        public EmitentsWarehouse Warehouse => _warehouse;
    }
}
