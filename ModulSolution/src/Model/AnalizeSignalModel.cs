/*
 * Plain data holder for one signal's trade results: an index, a label, totals, counts, averages
 * and percentages split into all, profitable and losing deals, plus the deal list. It has no logic
 * and computes none of these values itself.
 */
using System.Collections.Generic;
using BelbeNor.BaseClass;

namespace ModulSolution.Model
{
    public class AnalizeSignalModel
    {
        public AnalizeSignalModel()
        {
          
        }

     public int Number  { get; set; }
        public string Signal { get; set; }
        public double ProfitLoss {get;set;}
        public int CountDeals {get;set;}
        public double AvgProfitLoss { get; set; }
        public double AvgProfitLossPercent { get; set; }
        public double Profit { get; set; }
        public int CountProfitDeals {get;set;}
        public double CountProfitDealsPercent { get; set; }
        public double AvgProfitLossDealsProfit { get; set; }
        public double AvgProfitLossPercentDealsProfit { get; set; }
        public double Loss {get;set;}
        public int CountLossDeals {get;set;}
        public double CountLossDealsPercent { get; set; }
        public double AvgProfitLossDealsLoss { get; set; }
        public double AvgProfitLossPercentDealsLoss { get; set; }

        /// <summary>
        /// The constructor leaves this null until a caller assigns it.
        /// </summary>
        public List<IStatisticDeal> TradeDealsList { get; set; }
    }
}
