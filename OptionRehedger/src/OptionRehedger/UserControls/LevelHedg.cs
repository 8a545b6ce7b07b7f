/*
 * A bindable record for one hedge level: an operation, a price level with profit and stop prices,
 * a quantity, an order type, two action counts, a last-action time text and a created flag. Each
 * setter stores a value and calls OnPropertyChanged only when it differs from the stored one.
 * Strings, ints, the flag and Quantity compare exactly. The three price properties use the
 * CfgBelbeNor.MyEpsilon tolerance instead.
 */
using System;

using BelbeNor.Config;

using System.Runtime.CompilerServices;

namespace OptionRehedger.UserControls
{
    public class LevelHedg : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// Nothing is set here, so strings start as null, numbers as zero and LevelCreate as false.
        /// </summary>
        public LevelHedg()
        {
        }

        private string _operation;
        private double _level;
        private double _levelProfit;
        private double _levelStop;
        private double _quantity;
        private string _typeOrder;
        private int _levelAction;
        private int _levelCurAction;
        private string _levelLastActionTime;
        private bool _levelCreate;
        
        public bool LevelCreate
        {
            get { return this._levelCreate; }
            set
            {
                // This guard sets the pattern for every property: assigning the value already held
                // raises no notification.
                if (this._levelCreate != value)
                {
                    this._levelCreate = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string LevelLastActionTime
        {
            get { return this._levelLastActionTime; }
            set
            {
                // String != compares content, so changing null to an empty string still counts as
                // a change and notifies.
                if (this._levelLastActionTime != value)
                {
                    this._levelLastActionTime = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public int LevelCurAction
        {
            get { return this._levelCurAction; }
            set
            {
                if (this._levelCurAction != value)
                {
                    this._levelCurAction = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public int LevelAction
        {
            get { return this._levelAction; }
            set
            {
                if (this._levelAction != value)
                {
                    this._levelAction = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string Operation
        {
            get { return this._operation; }
            set 
            {
                if (this._operation != value)
                {
                    this._operation = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public double Level
        {
            get { return this._level; }
            set
            {
                // Prices compare with a tolerance of CfgBelbeNor.MyEpsilon, so a new value within
                // that distance of the old one is dropped: the field keeps its old value and no
                // notification is raised.
                if (Math.Abs(this._level - value) > CfgBelbeNor.MyEpsilon)
                {
                    this._level = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public double LevelProfit
        {
            get { return this._levelProfit; }
            set
            {
                // The tolerance is measured against the stored value, not the last one assigned.
                // With epsilon e, stepping 100 by e/2 twice leaves 100, because the second step
                // sits exactly e away, which is not greater than e. A third step reaches about
                // 1.5e and is stored.
                if (Math.Abs(this._levelProfit - value) > CfgBelbeNor.MyEpsilon)
                {
                    this._levelProfit = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public double LevelStop
        {
            get { return this._levelStop; }
            set
            {
                // The stop price follows the same tolerance rule as Level and LevelProfit.
                if (Math.Abs(this._levelStop - value) > CfgBelbeNor.MyEpsilon)
                {
                    this._levelStop = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public double Quantity
        {
            get { return this._quantity; }
            set
            {
                // Unlike the prices, Quantity has no tolerance, so even a tiny difference such as
                // 1.0 against 1.0000001 is stored and notifies.
                if (this._quantity != value)
                {
                    this._quantity = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string TypeOrder
        {
            get { return this._typeOrder; }
            set
            {
                if (this._typeOrder != value)
                {
                    this._typeOrder = value;
                    this.OnPropertyChanged();
                }
            }
        }
    }
}
