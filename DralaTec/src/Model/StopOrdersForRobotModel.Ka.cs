using DralaTec.Model.Ka;

namespace DralaTec.Model
{
    /// <summary>
    /// Типы расчета стопа, которые выбирает панель стопов робота
    /// </summary>
    public partial class StopOrdersForRobotModel
    {
        public TypeProfitSl SlTypeCalculationSl { get; set; }
        public TypeProfitSl SlTypeCalculationTp { get; set; }
        public TypeProfitTp TpTypeCalculationTp { get; set; }
        public TpTypeCalculationTpProfit TpTypeCalculationTpProfit { get; set; }
        public OrderPrice SlTypePrice { get; set; }
        public SlTypeSpred SlTypeSpred { get; set; }
        public TpTypeSpred TpTypeSpred { get; set; }
        public SlTypeOtstup SlTypeOtstup { get; set; }
        public SlTypeLimit SlTypeLimit { get; set; }
        public SlTypeLimitPrice SlTypeLimitPrice { get; set; }
        public TpTypeActivationTp TpTypeActivationTp { get; set; }
        public TypeCalculationIntoMoneyProsent SlTpTypeCalculationIntoMoneyProsent { get; set; }
        public StopSpecialParams SlSpecialParams { get; set; } = new StopSpecialParams();
        /// <summary>
        /// Безубыток от цены входа, от цены последнего бара или без него
        /// </summary>
        public slBreakevenType SlBreakevenMode { get; set; }
        public bool TpIsNeedImmediateCreation { get; set; }
        public bool TpIsUseTrallSpred { get; set; }
        public bool TpIsUseTrallMarketSpred { get; set; }

        /// <summary>
        /// Тип стопа задан скриптом
        /// </summary>
        public bool IsScript { get; set; }
    }
}
