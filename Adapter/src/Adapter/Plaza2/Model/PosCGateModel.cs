/*
 * Holds one client's position in a symbol as settable properties, and a single instance serves as
 * both IPositionFutures and IPos. As in the order model, each setter hands the value, the backing
 * field by reference and a name literal to the inherited SetValue. No property is computed from
 * another, so the long, short, balance and active figures agree only as far as the caller sets
 * them.
 */
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Plaza2.Model
{
    public class PosCGateModel : ViewModelBase, IPositionFutures, IPos
    {
        /// <summary>
        /// Every numeric field starts at 0 and both strings start at null until set.
        /// </summary>
        private string _clientCode;
        private string _symbol;
        private double _enterEmptyPos;
        private double _currentLongPos;
        private double _currentShortPos;
        private double _balance;
        private double _activeBuy;
        private double _activeSell;
        private double _planEmptyPos;
        private double _variableMarga;
        private double _effectPricePos;
        private double _costPos;

        public string ClientCode { get { return _clientCode; } set { SetValue(value, ref _clientCode, "ClientCode"); } }
        public string Symbol { get { return _symbol; } set { SetValue(value, ref _symbol, "Symbol"); } }

        /// <summary>
        /// Входящая позиция в штуках
        /// </summary>
        public double EnterEmptyPos { get { return _enterEmptyPos; } set { SetValue(value, ref _enterEmptyPos, "EnterEmptyPos"); } }
        public double CurrentLongPos { get { return _currentLongPos; } set { SetValue(value, ref _currentLongPos, "CurrentLongPos"); } }
        public double CurrentShortPos { get { return _currentShortPos; } set { SetValue(value, ref _currentShortPos, "CurrentShortPos"); } }
        public double Balance { get { return _balance; } set { SetValue(value, ref _balance, "Balance"); } }
        public double ActiveBuy { get { return _activeBuy; } set { SetValue(value, ref _activeBuy, "ActiveBuy"); } }
        public double ActiveSell { get { return _activeSell; } set { SetValue(value, ref _activeSell, "ActiveSell"); } }
        public double PlanEmptyPos { get { return _planEmptyPos; } set { SetValue(value, ref _planEmptyPos, "PlanEmptyPos"); } }
        /// <summary>
        /// VariableMarga, EffectPricePos and CostPos are doubles like the quantities, so these
        /// money figures are subject to the same binary rounding.
        /// </summary>
        public double VariableMarga { get { return _variableMarga; } set { SetValue(value, ref _variableMarga, "VariableMarga"); } }
        public double EffectPricePos { get { return _effectPricePos; } set { SetValue(value, ref _effectPricePos, "EffectPricePos"); } }
        public double CostPos { get { return _costPos; } set { SetValue(value, ref _costPos, "CostPos"); } }
    }
}
