using DralaTec.Indicators.Model;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Создание индикатора по его виду
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// Индикатор вида name для панели pane; null, если такой индикатор не собран
        /// </summary>
        public static AbstractIndicators GetClassIndicator(Script.EnumIndicators name, int pane, string addName)
        {
            AbstractIndicators indicator;
            switch (name)
            {
                case Script.EnumIndicators.Ac: indicator = new IndiAc(); break;
                case Script.EnumIndicators.Ad: indicator = new IndiAd(); break;
                case Script.EnumIndicators.Ao: indicator = new IndiAo(); break;
                case Script.EnumIndicators.Adx: indicator = new IndiAdx(); break;
                case Script.EnumIndicators.Adx2: indicator = new IndiAdx2(); break;
                case Script.EnumIndicators.Ama: indicator = new IndiAma(); break;
                // Alligator, MovingAvarage and PriceChannel have no "Indi" prefix, so their Name
                // is built without it.
                case Script.EnumIndicators.Alligator: indicator = new Alligator(); break;
                case Script.EnumIndicators.Atr: indicator = new IndiAtr(); break;
                case Script.EnumIndicators.BollinderBands: indicator = new IndiBollingerBands(); break;
                case Script.EnumIndicators.BearsPower: indicator = new IndiBearsPower(); break;
                case Script.EnumIndicators.BullsPower: indicator = new IndiBullsPower(); break;
                case Script.EnumIndicators.Cci: indicator = new IndiCci(); break;
                case Script.EnumIndicators.ChaikinOscillator: indicator = new IndiChaikinOscillator(); break;
                case Script.EnumIndicators.ChaikinVolatility: indicator = new IndiChaikinVolatility(); break;
                case Script.EnumIndicators.CumulVolume: indicator = new IndiCumulVolume(); break;
                case Script.EnumIndicators.DiPlus: indicator = new IndiDiPlus(); break;
                case Script.EnumIndicators.Envelopes: indicator = new IndiEnvelopes(); break;
                case Script.EnumIndicators.Fractals: indicator = new IndiFractals(); break;
                case Script.EnumIndicators.Ichimoku: indicator = new IndiIchimoku(); break;
                // The Name is taken from the class, not the enum member, so MFI gives
                // "IndiMoneyFlowIndex...".
                case Script.EnumIndicators.MFI: indicator = new IndiMoneyFlowIndex(); break;
                case Script.EnumIndicators.FractalsDotted: indicator = new IndiFractalsDotted(); break;
                case Script.EnumIndicators.Macd: indicator = new IndiMacd(); break;
                case Script.EnumIndicators.Momentum: indicator = new IndiMomentum(); break;
                case Script.EnumIndicators.MovingAvarage: indicator = new MovingAvarage(); break;
                case Script.EnumIndicators.Osma: indicator = new IndiOsma(); break;
                case Script.EnumIndicators.ParabolicSar: indicator = new IndiParabolicSar(); break;
                case Script.EnumIndicators.Pivot: indicator = new IndiPivot(); break;
                case Script.EnumIndicators.PriceChannel: indicator = new PriceChannel(); break;
                // Rsi builds IndiRsiQuik, so its Name starts with "IndiRsiQuik".
                case Script.EnumIndicators.Rsi: indicator = new IndiRsiQuik(); break;
                case Script.EnumIndicators.RVI: indicator = new IndiRvi(); break;
                case Script.EnumIndicators.Stochastic: indicator = new IndiStochastic(); break;
                case Script.EnumIndicators.Trix: indicator = new IndiTrix(); break;
                case Script.EnumIndicators.VolBuySell: indicator = new IndiVolBuySell(); break;
                case Script.EnumIndicators.Volume: indicator = new IndiVolume(); break;
                case Script.EnumIndicators.Vwap: indicator = new IndiVwap(); break;
                case Script.EnumIndicators.WilliamsPercentsR: indicator = new IndiWilliamsPercentsR(); break;
                // Kinds not listed above return null before any property is set, so callers must
                // check for null.
                default: return null;
            }
            // Pane, AddName and Name are all assigned before Init runs, so Init already sees them.
            indicator.PlotPane = pane;
            indicator.AddName = addName;
            // The name is the class name plus the suffix. For example, IndiMacd with addName "2"
            // gives "IndiMacd2". A null addName gives the bare class name.
            indicator.Name = indicator.GetType().Name + addName;
            indicator.Init();
            return indicator;
        }
    }
}
