/*
 * Holds a trading robot's run statistics as settable figures and derives summary ratios from them.
 * Other code fills the raw totals (deal counts, gross profit and loss, summed percent fields, the
 * EquityPoint curve, MaxDrownDown), and CalcStatistic then turns them into percentages, averages,
 * profit and recovery factors and a Sharpe-style ratio. CalcDd walks an equity list and lowers
 * MaxDrownDown to the deepest fall from a running peak, so it has to run before CalcStatistic for
 * MaxDrownDownPercent and FactorRecovery to include it. CalcCoefSharp gives a day-grouped,
 * annualized alternative to that ratio, and GetKoefSharp is the mean-over-sample-deviation core
 * both use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DralaTec.Model;
using BelbeNor.BaseClass;
using BelbeNor.Robot;
using BelbeNor;

namespace DralaTec.Model.Statistics
{
    /// <summary>
    /// Статистика робота
    /// </summary>
    public class Statistic : ViewModelBase, IStatistic
    {
        /// <summary>
        /// Left out of XML serialization; holds the snapshot of the deal list taken by
        /// UpdateParamAfterPreTradeEmulation.
        /// </summary>
        [XmlIgnore]
        public List<IStatisticDeal> TradeDealsListEmulator;
        public void UpdateParamAfterPreTradeEmulation()
        {
            // ToList builds a new list, so deals added to TradeDealsList later do not show up in
            // the snapshot, though the deal objects are shared; a null TradeDealsList makes ToList
            // throw.
            TradeDealsListEmulator = TradeDealsList.ToList();
        }

        #region Private

        // Eqvety - смотри CalcDD
        private double _equity;
        /// <summary>
        /// Set by CalcStatistic to the growth of the last equity point over InitialCapital, in
        /// percent.
        /// </summary>
        private double _equityPercents;
        /// <summary>
        /// Equity curve: CalcStatistic reads its last element and the ratios of neighbouring
        /// points, and CalcCoefSharp indexes it in step with its dates list.
        /// </summary>
        private List<double> _equityPoint;
        private List<double> _moneyInPoz;
        private double _freeMoney; // Свободные деньги
        private double _capital; // Капитал
        private bool _addCapital; // добавлять прибыль в капитал или нет

        /// <summary>
        /// Zero or negative: CalcDd only ever lowers it to a deeper fall, and CalcStatistic negates
        /// it to get a positive size.
        /// </summary>
        private double _maxDrownDown;
        private List<double> _maxDrownDownPoint;
        private List<double> _maxDrownDownPointPercents;
        private double _maxDrownDownPercent;

        private double _initialCapital;
        private double _endingCapital;

        private System.DateTime _startTime;
        private System.DateTime _endTime;

        private double _netProfitLoss;
        private double _realNetProfitLoss;
        private double _grossFixProfitLoss;
        private double _realGrossFixProfitLoss;
        private double _netProfitLossPercent;
        private double _realNetProfitLossPercent;
        private double _grossFixProfitLossPercents;
        private double _realGrossFixProfitLossPercents;
        private double _yearProfitLossPercent;

        private double _sumMaePoint;
        private double _sumMfePoint;

        private int _countDeals;
        private double _avaregeProfitLoss;
        /// <summary>
        /// Holds a running sum of per-deal percents rather than an average; the property getter
        /// divides it by _countDeals.
        /// </summary>
        private double _avaregeProfitLossPercent;

        private int _profitDeals;
        private double _profitDealsPercents;
        private double _grossProfit;
        private double _avaregeProfit;
        /// <summary>
        /// A sum of per-deal percents over winning deals; the getter divides it by _profitDeals,
        /// while CalcStatistic and AvaregeProfit divide it themselves.
        /// </summary>
        private double _avaregeProfitPercent;
        private int _maxStreakProfit;

        private int _lossDeals;
        private double _lossDealsPercents;
        private double _grossLoss;
        private double _avaregeLoss;
        /// <summary>
        /// A sum of per-deal percents over losing deals, divided by _lossDeals when read through
        /// the property.
        /// </summary>
        private double _avaregeLossPercent;
        private int _maxStreakLoss;

        private System.DateTime _maxDrownDownDate;

        private double _profitFactor;
        private double _factorRecovery;

        private double _koefWinning;
        private double _koefSharp;

        private List<IStatisticDeal> _tradeDealsList;

        private int _lastCloseDeal;
        /// <summary>
        /// Deal-list positions kept only while running; being XmlIgnore, they come back as 0 on a
        /// deserialized instance.
        /// </summary>
        private int _lastAnalizeCloseDeal;

        // Статистика по дням
        private System.DateTime _lastDate;
        private double _profitLossDay; // Прибыль за день
        private double _profitLossFixDay; // Прибыль за день фиксированная
        private int _countDealDay; // Количество сделок
        private int _countLossDealDay; // Количество убыточных сделок
        private int _countLossContractDealDay; // Количество убытков в контрактах

        private double _buyAndHold;
        private double _totalComission; //Общая комиссия
        private double _totalSlippage; //Общий слипедж
        private double _totalRepo; // Общее репо
        private double _sizePozBuyAndHold;
        #endregion

        #region  										StatisticByDay - Статистика по дням

        public double SizePozBuyAndHold
        {
            get { return _sizePozBuyAndHold; }
            set { _sizePozBuyAndHold = value;}
        }
        public int CountLossContractDealDay
        {
            get { return _countLossContractDealDay; }
            set { _countLossContractDealDay = value; }
        }

        public int CountLossDealDay
        {
            get { return _countLossDealDay; }
            set { _countLossDealDay = value; }
        }

        public int CountDealDay
        {
            get { return _countDealDay; }
            set { _countDealDay = value; }
        }

        public double ProfitLossDay
        {
            get { return _profitLossDay; }
            set { _profitLossDay = value; }
        }

        public double ProfitLossFixDay
        {
            get { return _profitLossFixDay; }
            set { _profitLossFixDay = value; }
        }

        public System.DateTime LastDate
        {
                get { return _lastDate; }
                set { _lastDate = value; }
        }
        public bool AddCapital
        {
            get { return _addCapital; }
            set { _addCapital = value; }
        }

        public double Capital
        {
            get { return _capital; }
            set { _capital = value;}
        }

        public double Equity
        {
            get { return _equity; }
            set{ _equity = value;} 
        }

        public double EquityPercents
        {
            get { return _equityPercents; }
            set { _equityPercents = value; }
        }

        public List<double> EquityPoint
        {
            get { return _equityPoint; }
            set { _equityPoint = value; }
        }

        public double FreeMoney
        {
            get { return _freeMoney; }
            set { _freeMoney = value; }
        }

        public List<double> MoneyInPoz
        {
            get { return _moneyInPoz; }
            set { _moneyInPoz = value; }
        }
        public List<double> MaxDrownDownPoint
        {
            get { return _maxDrownDownPoint; }
            set { _maxDrownDownPoint = value; }
        }

        public List<double> MaxDrownDownPointPercents
        {
            get { return _maxDrownDownPointPercents; }
            set { _maxDrownDownPointPercents = value; }
        }

        public double TotalComission
        {
            get
            {
                return _totalComission;
            }
            set
            {
                _totalComission = value;              
            }
        }

        public double TotalSlippage
        {
            get
            {
                return _totalSlippage;
            }
            set
            {
                _totalSlippage = value;
            }
        }

        public double TotalRepo
        {
            get
            {
                return _totalRepo;
            }
            set
            {
                _totalRepo = value;
            }
        }

        public double EndingCapital
        {
            get
            {
                return _endingCapital;
            }
            set
            {
                _endingCapital = value;             
            }
        }

        public double InitialCapital
        {
            get
            {
                return _initialCapital;
            }
            set
            {
                _initialCapital = value;                
            }
        }

        public System.DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;                
            }
        }

        public System.DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
            }        
        }

        public double YearProfitLossPercent
        {
            get
            {
                return _yearProfitLossPercent;
            }
            set
            {
                _yearProfitLossPercent = value;                
            }
        }

        public double SumMaePoint
        {
            get { return _sumMaePoint; }
            set
            {
                _sumMaePoint = value;
            }
        }

        public double SumMfePoint
        {
            get { return _sumMfePoint; }
            set
            {
                _sumMfePoint = value;
            }
        }

        public double NetProfitLoss
        {
            get
            {
                return _netProfitLoss;
            }
            set
            {
                _netProfitLoss = value;
            }
        }

        public double RealNetProfitLoss
        {
            get
            {
                return _realNetProfitLoss;
            }
            set
            {
                _realNetProfitLoss = value;
            }
        }

        public double GrossFixProfitLoss
        {
            get
            {
                return _grossFixProfitLoss;
            }
            set
            {
                _grossFixProfitLoss = value;
            }
        }

        public double RealGrossFixProfitLoss
        {
            get
            {
                return _realGrossFixProfitLoss;
            }
            set
            {
                _realGrossFixProfitLoss = value;
            }
        }

        public double NetProfitLossPercent
        {
            get
            {
                return _netProfitLossPercent;
            }
            set
            {
                _netProfitLossPercent = value;
            }
        }

        public double RealNetProfitLossPercent
        {
            get
            {
                return _realNetProfitLossPercent;
            }
            set
            {
                _realNetProfitLossPercent = value;
            }
        }

        public double CountLost { get; set; }

        public double GrossFixProfitLossPercents
        {
            get
            {
                return _grossFixProfitLossPercents;
            }
            set
            {
                _grossFixProfitLossPercents = value;
            }
        }

        public double RealGrossFixProfitLossPercents
        {
            get
            {
                return _realGrossFixProfitLossPercents;
            }
            set
            {
                _realGrossFixProfitLossPercents = value;
            }
        }

        public int CountDeals
        {
            get
            {
                return _countDeals;
            }
            set
            {
                _countDeals = value;
            }
        }

        public double AvaregeProfitLoss
        {
            get
            {
                return _avaregeProfitLoss;
            }
            set
            {
                _avaregeProfitLoss = value;
            }
        }

        public double AvaregeProfitLossPercent
        {
            get
            {
                // Reading gives the stored sum divided by the deal count, e.g. a sum of 12 over 4
                // deals reads as 3, and zero deals read as 0; the setter stores the raw sum, so a
                // value written here does not read back unchanged.
                return _countDeals == 0 ? 0 : _avaregeProfitLossPercent/(double) _countDeals;
            }
            set
            {
                _avaregeProfitLossPercent = value;
            }
        }

        public int ProfitDeals
        {
            get
            {
                return _profitDeals;
            }
            set
            {
                _profitDeals = value;
            }
        }

        public double ProfitDealsPercents
        {
            get
            {
                return _profitDealsPercents;
            }
            set
            {
                _profitDealsPercents = value;
            }
        }

        public double GrossProfit
        {
            get
            {
                return _grossProfit;
            }
            set
            {
                _grossProfit = value;
            }
        }

        public double AvaregeProfit
        {
            get
            {
                return _avaregeProfit;
            }
            set
            {
                _avaregeProfit = value;
            }
        }

        public double AvaregeProfitPercent
        {
            get
            {
                // Same sum-over-count read as AvaregeProfitLossPercent, divided by the number of
                // winning deals.
                return _profitDeals == 0 ? 0 : _avaregeProfitPercent / (double)_profitDeals;
            }
            set
            {
                _avaregeProfitPercent = value;
            }
        }

        public int MaxStreakProfit
        {
            get
            {
                return _maxStreakProfit;
            }
            set
            {
                _maxStreakProfit = value;
            }
        }

        public int LossDeals
        {
            get
            {
                return _lossDeals;
            }
            set
            {
                _lossDeals = value;
            }
        }

        public double LossDealsPercents
        {
            get
            {
                return _lossDealsPercents;
            }
            set
            {
                _lossDealsPercents = value;
            }
        }

        public double GrossLoss
        {
            get
            {
                return _grossLoss;
            }
            set
            {
                _grossLoss = value;
            }
        }

        public double AvaregeLoss
        {
            get
            {
                return _avaregeLoss;
            }
            set
            {
                _avaregeLoss = value;
            }
        }

        public double AvaregeLossPercent
        {
            get
            {
                // Divides the stored loss-percent sum by the number of losing deals, e.g. -9 over
                // 3 reads as -3.
                return _lossDeals == 0 ? 0 : _avaregeLossPercent/(double)_lossDeals;
            }
            set
            {
                _avaregeLossPercent = value;
            }
        }

        public int MaxStreakLoss
        {
            get
            {
                return _maxStreakLoss;
            }
            set
            {
                _maxStreakLoss = value;
            }
        }

        public double MaxDrownDown
        {
            get
            {
                return _maxDrownDown;
            }
            set
            {
                _maxDrownDown = value;
            }
        }

        public double MaxDrownDownPercent
        {
            get
            {
                return _maxDrownDownPercent;
            }
            set
            {
                _maxDrownDownPercent = value;
            }
        }

        public System.DateTime MaxDrownDownDate
        {
            get
            {
                return _maxDrownDownDate;
            }
            set
            {
                _maxDrownDownDate = value;
            }
        }

        public double ProfitFactor
        {
            get
            {
                return _profitFactor;
            }
            set
            {
                _profitFactor = value;
            }
        }

        public double FactorRecovery
        {
            get
            {
                return _factorRecovery;
            }
            set
            {
                _factorRecovery = value;
            }
        }               

        public double KoefWinning
        {
            get
            {
                return _koefWinning;
            }
            set
            {
                _koefWinning = value;
            }
        }

        public double KoefSharp
        {
            get
            {
                return _koefSharp;
            }
            set
            {
                _koefSharp = value;
            }
        }

        public List<IStatisticDeal> TradeDealsList
        {
            get
            {
                return _tradeDealsList;
            }
            set
            {
                _tradeDealsList = value;
            }
        }

        [XmlIgnore]
        public int LastCloseDeal { get { return _lastCloseDeal; } set { _lastCloseDeal = value; } }

        [XmlIgnore]
        public int LastAnalizeCloseDeal { get { return _lastAnalizeCloseDeal; } set { _lastAnalizeCloseDeal = value; } }

        #endregion

        /// <summary>
        /// Needs EquityPoint to be non-empty and the raw totals to be filled first; round is the
        /// number of decimals kept in the two fixed-profit percents.
        /// </summary>
        public void CalcStatistic(System.DateTime startTimeTest, System.DateTime endTimeTest, int round)
        {
            // Average loss percent per losing deal, with the divisor forced to 1 when there are no
            // losing deals so the division is defined.
            var avgLoss = _avaregeLossPercent / (_lossDeals == 0 ? 1 : _lossDeals);
            // The divisor multiplies the average back by the count, giving the summed profit
            // percent, and the numerator is the negated summed loss percent; e.g. a profit sum of
            // 30 and a loss sum of -10 give 10 / 30 ≈ 0.33.
            KoefWinning = _profitDeals == 0 ? 0 : ((-avgLoss) * _lossDeals) / (_avaregeProfitPercent / _profitDeals * _profitDeals);
            
            // коэф Шарпа - https://ru.wikipedia.org/wiki/Коэффициент_Шарпа
            EquityPercents = (EquityPoint.Last() / InitialCapital - 1) * 100;

            const double riskFreeRate = 0.0;
            // Zip pairs each point with the next to form per-step returns, e.g. 100, 110, 99 give
            // 0.1 and -0.1; fewer than four points give fewer than three returns, and GetKoefSharp
            // then yields 0. A later call to CalcCoefSharp replaces this value with its
            // day-grouped, annualized figure.
            _koefSharp = GetKoefSharp(EquityPoint.Zip(EquityPoint.Skip(1), (prev, next) => next / prev - 1).ToList(), riskFreeRate);

            // Stays negative like the drawdown itself, e.g. -2000 over 100000 gives -2; a zero
            // initial capital gives 0.
            MaxDrownDownPercent = InitialCapital == 0 ? 0 : MaxDrownDown / InitialCapital * 100;
            // Drawdown is stored negative: the factor is net result over its size; e.g. net 5000
            // over -2000 gives 2.5.
            FactorRecovery = MaxDrownDown == 0 ? 0 : NetProfitLoss / -MaxDrownDown;
            // E.g. 6 winning deals out of 10 give 60; zero deals give 0.
            ProfitDealsPercents = _countDeals == 0 ? 0 : (double) _profitDeals / (double) _countDeals * 100;
            // Math.Abs drops the sign of the stored loss, e.g. 3000 over -1500 gives 2; a zero
            // loss gives 0 rather than an infinite factor.
            ProfitFactor = _grossLoss == 0 ? 0 : Math.Abs(_grossProfit / _grossLoss);
            LossDealsPercents = _countDeals == 0 ? 0 : (double)_lossDeals / (double)_countDeals * 100; 
            // These assign the per-deal averages; zero deals of a kind give 0.
            AvaregeProfit = _profitDeals == 0 ? 0 : _avaregeProfitPercent / _profitDeals;
            // These divide the summed percents, so AvaregeProfit and AvaregeLoss hold percents
            // even though their names do not say so.
            AvaregeLoss = _lossDeals == 0 ? 0 : _avaregeLossPercent / _lossDeals;


            // EndingCapital is set to the starting amount here; the realized result is only added
            // into Capital.
            EndingCapital = InitialCapital;
            // A nonzero SumMfePoint turns AddCapital off on the object itself, so this and later
            // calls leave Capital at whatever value it already had.
            if (SumMfePoint != 0)
                AddCapital = false;
            if (AddCapital)
                Capital = EndingCapital+ RealNetProfitLoss;

            // Percents are taken against Capital as it stands after the step above, e.g. a net
            // 5000 over 100000 gives 5.
            NetProfitLossPercent = NetProfitLoss / Capital * 100;
            RealNetProfitLossPercent = RealNetProfitLoss / Capital * 100;

            // Only these two percents are rounded, with halves going to the even digit, e.g. 0.125
            // with round 2 gives 0.12; Math.Round throws if round is outside 0 to 15.
            GrossFixProfitLossPercents = Math.Round(GrossFixProfitLoss / Capital * 100, round, MidpointRounding.ToEven);
            RealGrossFixProfitLossPercents = Math.Round(RealGrossFixProfitLoss / Capital * 100, round, MidpointRounding.ToEven);

            // Average net result per deal; zero deals give 0.
            AvaregeProfitLoss = _countDeals == 0 ? 0 : NetProfitLoss / _countDeals;
        }


        /// <summary>
        /// Follows a running peak and measures each point's fall below it; for 100, 120, 90, 130
        /// the falls are 0, 0, -30, 0, so MaxDrownDown becomes -30 unless it was already lower. It
        /// is never reset here, so repeated calls keep the deepest value seen over all of them.
        /// </summary>
        public void CalcDd(List<double> eqvity)
        {
            if (eqvity.Count == 0) return;
            // Starting the peak at the first point makes that point's fall 0, so a positive stored
            // value drops to 0 at the first step.
            double max = eqvity[0];
            double dd = 0;
            foreach (double dequity in eqvity)
            {
                if (dequity > max) max = dequity;
                dd = dequity - max;
                if (dd < MaxDrownDown) MaxDrownDown = dd;
            }
        }
        /// <summary>
        /// Welford's single-pass method: M is the running mean and S the running sum of squared
        /// deviations. For 1, 2, 3 the mean goes 1, 1.5, 2, S ends at 2, k ends at 4, and the
        /// result is sqrt(2 / 2) = 1; k - 2 equals the count minus one, so this is the sample
        /// deviation, and a single value gives 0 / 0, which is NaN.
        /// </summary>
        public double StdDev(List<double> valueList)
        {
            double M = 0.0;
            double S = 0.0;
            int k = 1;
            foreach (double value in valueList)
            {
                double tmpM = M;
                M += (value - tmpM) / k;
                S += (value - tmpM) * (value - M);
                k++;
            }
            return Math.Sqrt(S / (k - 2));
        }

        /// <summary>
        /// Expects dates to run parallel to EquityPoint, which must be at least as long, and index
        /// 0 is read even when dates is empty. Only neighbouring equal DateTime values merge into
        /// one day, keeping the last equity of that run.
        /// </summary>
        public void CalcCoefSharp(List<System.DateTime> dates, double RiskFreRate)
        {
            // For dates d1, d1, d2 and equity 100, 105, 110, the list starts as [100], the
            // repeated date overwrites it to [105], and the new date adds 110, giving [105, 110].
            List<double> EqvityDiaries = new List<double> { EquityPoint[0] };
            List<System.DateTime> clearDate = new List<System.DateTime>();
            for (int i = 1; i < dates.Count; i++)
            {
                if (dates[i] != dates[i - 1])
                {
                    EqvityDiaries.Add(EquityPoint[i]);
                    clearDate.Add(dates[i]);
                }
                else
                {
                    EqvityDiaries[EqvityDiaries.Count - 1] = EquityPoint[i];
                }
            }
            List<double> doublM = new List<double>();
            for (int i = 1; i < EqvityDiaries.Count; i++)
            {
                // Day-to-day returns, e.g. 110 / 105 - 1 ≈ 0.048.
                doublM.Add(EqvityDiaries[i] / EqvityDiaries[i - 1] - 1);
            }
            // Scales the per-day figure by the square root of 365; a ratio of 0.001 gives about 0.019.
            KoefSharp = GetKoefSharp(doublM, RiskFreRate) * Math.Sqrt(365);
        }

        /// <summary>
        /// Returns the mean excess return divided by the sample deviation of the list; lists of two
        /// or fewer returns give 0. E.g. 0.01, 0.02, 0.03 with a zero rate give a mean of 0.02 and
        /// a deviation of 0.01, so the result is 2.
        /// </summary>
        private double GetKoefSharp(List<double> list, double riskFeeRate)
        {
            double koefSharp = 0;
            {
                if (list.Count > 2)
                {
                    double averageReturn = list.Sum() / list.Count;
                    // The rate is treated as yearly and spread evenly over 365 days before being
                    // taken off the mean.
                    double dailyRiskFreeRate = riskFeeRate / 365;
                    double spread = 0;
                    double mean = list.Average();
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Squares of deviations from the mean; for 1, 2, 3 this sums to 2.
                        spread += (list[i] - mean) * (list[i] - mean);
                    }
                    // Count - 1 is at least 2 because Count exceeds 2.
                    spread = Math.Sqrt(spread / (list.Count - 1));
                    koefSharp = ((averageReturn - dailyRiskFreeRate) / spread);
                }
            }
            return koefSharp;
        }
    }
}
