/*
 * Keeps a list of named statistic values for a test run. CreateUserStatisticParam resets that list
 * to a single TotalProfit entry with value 0 and returns copies of it as UserParamModel objects.
 * SetUserStatisticParam then updates entries by name. The virtual hooks do nothing here.
 */
using System;
using System.Collections.Generic;
using DralaTec.Model.Statistics;
using DralaTec.Model;
using System.Linq;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Testing;

namespace DralaTec
{
    public class StatisticScript
    {
        /// <summary>
        /// Cleared and refilled with the UserStatistics entries on each CreateUserStatisticParam
        /// call.
        /// </summary>
        List<UserStatisticParam> cr = new List<UserStatisticParam>();
        private DescriptionParamStratetgiesModel _desParamStratetgy;

        public List<UserStatisticParam> UserStatistics { get; set; }

        public StatisticScript()
        {
            UserStatistics = new List<UserStatisticParam>();
        }

        /// <summary>
        /// Empty here, so a plain instance ignores the end-of-test statistic.
        /// </summary>
        public virtual void SetUserStatisticParamOnEndTest(Statistic stat)
        {
        }

        /// <summary>
        /// DesParamStratetgy must be set beforehand, since the loop reads its OtherParam. The
        /// total-profit entry is always first, followed by one entry per parameter in OtherParam
        /// order.
        /// </summary>
        public virtual List<UserParamModel> CreateUserStatisticParam()
        {
            // Clearing first means repeated calls still return exactly one entry rather than
            // accumulating TotalProfit duplicates.
            UserStatistics.Clear();
            UserStatistics.Add(new UserStatisticParam
            {
                Name = "TotalProfit",
                Value = 0
            });
            cr.Clear();
            UserStatistics.Select(x => x).ToList().ForEach(x => cr.Add(x));
            // IsOptimization is never set above, so it carries the UserStatisticParam default.
            return cr.Select(x => new UserParamModel { Name = x.Name, Value = x.Value, IsOptimization = x.IsOptimization }).ToList();
        }

        public void SetUserStatisticParam(string name, double value)
        {
            // Names match exactly and case-sensitively, and only the first match is updated. An
            // unknown name, or any name before CreateUserStatisticParam fills the list, changes
            // nothing. For example, ("TotalProfit", 125.5) sets that entry's Value to 125.5.
            var userStatParam = UserStatistics.Where(p => p.Name == name).FirstOrDefault();
            if (userStatParam != null)
            {
                userStatParam.Value = value;
            }
        }

        public virtual void GetAttributes()
        {
        }

        /// <summary>
        /// Stores whatever is assigned, including null, with no check.
        /// </summary>
        public DescriptionParamStratetgiesModel DesParamStratetgy
        {
            get { return _desParamStratetgy; }
            set { _desParamStratetgy = value; }
        }
    }
}
