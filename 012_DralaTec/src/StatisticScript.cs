using System;
using System.Collections.Generic;
using BelbeNor.RealtimeCharting;
using BelbeNor.Testing;
using DralaTec.Functions;
using DralaTec.Model.Statistics;
using DralaTec.Model;
using System.Linq;
using BelbeNor.Testing.Model.Deals;
using DralaTec.Model.Statistics.Functions;
using DralaTec.Model.Statistics.Parameter;
using DralaTec.Model.Test;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Testing;
using Execution.Core.Test;

namespace DralaTec
{
    public class StatisticScript
    {
        List<UserStatisticParam> cr = new List<UserStatisticParam>();
        private DescriptionParamStratetgiesModel _desParamStratetgy;

        public List<UserStatisticParam> UserStatistics { get; set; }

        public StatisticScript()
        {
            UserStatistics = new List<UserStatisticParam>();
        }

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
            UserStatistics.Clear();
            UserStatistics.Add(new UserStatisticParam
            {
                Name = "TotalProfit",
                Description = "TotalProfit",
                Type = StatisticParamType.int_type,
                Value = OtherSocket.None,
                ValueDouble = 0
            });
            /// параметры для меняющихся вход параметров
            foreach (var parameter in _desParamStratetgy.OtherParam)
            {
                UserStatistics.Add(new UserStatisticParam
                {
                    Name = parameter.Name,
                    Description = parameter.Name,
                    Type = StatisticParamType.int_type,
                    Value = OtherSocket.None,
                    ValueDouble = 0
                });
            }
            // Entries are appended to cr without clearing it first, so each call adds the current
            // UserStatistics again; a second call returns the total profit and every parameter
            // twice.
            UserStatistics.Select(x => x).ToList().ForEach(x => cr.Add(x));
            return cr.Select(x => (UserParamModel)x).ToList();
        }

        public void SetUserStatisticParam(string name, double value)
        {
            // Only the first entry with a matching name is updated. A parameter named TotalProfit
            // would share that name, and its entry would never be reached.
            var userStatParam = UserStatistics.Where(p => p.Name == name).FirstOrDefault();
            // An unknown name is ignored without an error.
            if (userStatParam != null)
            {
                // Both fields take the value: a converted form in Value, and the raw double in
                // ValueDouble.
                userStatParam.Value = SourceExtention.ToPoint(value);
                userStatParam.ValueDouble = value;
            }
        }

        public virtual void GetAttributes()
        {
        }

        public DescriptionParamStratetgiesModel DesParamStratetgy
        {
            get { return _desParamStratetgy; }
            set { _desParamStratetgy = value; }
        }
    }
}
