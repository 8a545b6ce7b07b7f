using System.Collections.Generic;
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
            // Unlike HorizontalVolumes, setting this raises no change notification.
            set
            {
                fc = value;
            }
        }

        public void SetVol(CandleModel tick)
        {
        }

        /// <summary>
        /// Null until first assigned, as the constructor creates no list.
        /// </summary>
        public List<IHorizontalVol> HorizontalVolumes
        {
            get
            {
                return _horizontalVolumes;
            }
            set
            {
                _horizontalVolumes = value;
                // Only replacing the whole list notifies the screen; adding to or removing from
                // the existing List raises nothing.
                OnPropertyChanged(() => HorizontalVolumes);
            }
        }
    }
}
