/*
 * Describes one range bar for a chart: a bar number, two price points and a colour. Every setter
 * stores the value and then raises OnPropertyChanged with the property's name as a string literal,
 * so renaming a property means changing its literal too.
 */
using System.Drawing;
using BelbeNor;

namespace DralaTec.Model
{
    public class RangeBarCol:ViewModelBase
    {
        private int _numberBar;
        public int NumberBar
        {
            get { return _numberBar; }

            set
            {
                _numberBar = value;
                OnPropertyChanged("NumberBar");
            }
        }

        /// <summary>
        /// No order is enforced between PricePoint1 and PricePoint2, so either one may hold the
        /// higher price.
        /// </summary>
        private double _pricePoint1;
        public double PricePoint1
        {
            get { return _pricePoint1; }

            set
            {
                _pricePoint1 = value;
                OnPropertyChanged("PricePoint1");
            }
        }

        private double _pricePoint2;
        public double PricePoint2
        {
            get { return _pricePoint2; }

            set
            {
                _pricePoint2 = value;
                OnPropertyChanged("PricePoint2");
            }
        }

        private Color _сolorRangeBar;
        public Color ColorRangeBar
        {
            get { return _сolorRangeBar; }

            set
            {
                _сolorRangeBar = value;
                OnPropertyChanged("ColorRangeBar");
            }
        }
    }
}
