/*
 * Builds a volume-by-price profile from trades: SetVol snaps each trade's close to the security's
 * step, finds or creates that price level and adds the volume to its buy or sell side. Security
 * should be set first, since both snapping and the side split use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;

namespace BelbeNor.Models.CandleVol
{
    public class HorizontalsVolsModel : ViewModelBase, IHorizonalVols
    {
        private List<IHorizontalVol> _horizontalVolumes;
        private ISecurity fc;

        public HorizontalsVolsModel()
        {
        }

        public ISecurity Security
        {
            get
            {
                return fc;
            }
            set
            {
                fc = value;
            }
        }

        /// <summary>
        /// Добавить объём сделки к уровню её цены (цена приводится к шагу инструмента).
        /// Сделка по цене бида и ниже считается продажей, остальные - покупкой.
        /// </summary>
        public void SetVol(CandleModel tick)
        {
            var volumes = HorizontalVolumes ?? new List<IHorizontalVol>();
            // Rounds to whole steps, then to 10 decimals to drop floating-point noise; e.g. Close
            // 100.37 with MinStep 0.25 gives 401.48 steps, so 401, so 100.25. Without a positive
            // step the raw close is used.
            var price = Security != null && Security.MinStep > 0
                ? Math.Round(Math.Round(tick.Close / Security.MinStep) * Security.MinStep, 10)
                : tick.Close;

            // Linear search with epsilon matching; entries that are not HorizontalVol are skipped.
            var level = volumes.OfType<HorizontalVol>().FirstOrDefault(v => Math.Abs(v.Price - price) < CfgBelbeNor.MyEpsilon);
            if (level == null)
            {
                level = new HorizontalVol { Price = price };
                volumes.Add(level);
            }

            // With no Security every trade counts as a buy.
            if (Security != null && tick.Close <= Security.Bid)
                level.VolSell += tick.Volume;
            else
                level.VolBuy += tick.Volume;

            // Reassigning always raises the change notification, even for the same list.
            HorizontalVolumes = volumes;
        }

        public List<IHorizontalVol> HorizontalVolumes
        {
            get
            {
                return _horizontalVolumes;
            }
            set
            {
                _horizontalVolumes = value;
                OnPropertyChanged(() => HorizontalVolumes);
            }
        }
    }

    /// <summary>
    /// Объём на одном уровне цены
    /// </summary>
    public class HorizontalVol : IHorizontalVol
    {
        public bool IsIceberg { get; set; }

        public double Price { get; set; }

        public double VolBuy { get; set; }

        public double VolSell { get; set; }
    }
}
