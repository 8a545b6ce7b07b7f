/*
 * Builds MAE/MFE chart data from a robot model's optimisation settings and report. CalcMaeMfe
 * continues only if the first group of per-value calculation settings holds exactly one entry and
 * its function is MFE or MAE. It then steps a parameter from ComboFrom to ComboTo by ComboStep and
 * adds one point per step to _mfe or _mae, depending on that function. Each list feeds two series
 * and its chart, and the Y axis of both charts is then fixed from 0 to ProfitLossPoints divided by
 * the model's point value. Both lists are recreated before any check, so an early return leaves
 * them empty but leaves the chart sources as they were.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DralaTec.Model;
using StyleAndControls;

#endregion

namespace ModulSolution.View.HistoryTest.AnalyzeUc
{
    /// <summary>
    ///     Логика взаимодействия для UcAnalyzeMaeMfe.xaml
    /// </summary>
    public partial class UcAnalyzeMaeMfe
    {
        /// <summary>
        /// MaxProfit of the model, compared with each stepped value to set the MFE 0/1 flags.
        /// </summary>
        private double _maxProfit;
        /// <summary>
        /// MaxLoss of the model, used for the MAE flags and subtracted in the MAE Count.
        /// </summary>
        private double _maxLoss;
        /// <summary>
        /// One point per stepped value. These lists are rebuilt on every call and bound as series
        /// data sources.
        /// </summary>
        private List<MaeMfeParam> _mfe;
        private List<MaeMfeParam> _mae;

        public UcAnalyzeMaeMfe()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects the first settings group to hold exactly one MFE or MAE entry. Anything else
        /// returns before the charts are touched.
        /// </summary>
        public void CalcMaeMfe(BaseRobotModel brm)
        {
            _mfe = new List<MaeMfeParam>();
            _mae = new List<MaeMfeParam>();

            if (brm == null) return;
            if (brm.НастройкиРасчетаЧастныхЗначений.Count <= 0) return;
            var curParam = brm.НастройкиРасчетаЧастныхЗначений[0];
            if (curParam.Count != 1) return;
            if (curParam[0].Function != BaseRobotModel.ENameFunction.MFE &&
                curParam[0].Function != BaseRobotModel.ENameFunction.MAE) return;
            _maxProfit = brm.MaxProfit;
            _maxLoss = brm.MaxLoss;
            var fromParam = curParam[0].ComboFrom;
            var toParam = curParam[0].ComboTo;
            var stepParam = curParam[0].ComboStep;

            // Inclusive stepping. For example, from 10 to 30 with step 10 gives points at 10, 20
            // and 30.
            for (var i = fromParam; i <= toParam; i += stepParam)
            {
                MaeMfeParam param;
                switch (curParam[0].Function)
                {
                    case BaseRobotModel.ENameFunction.MFE:

                        param = new MaeMfeParam();

                        param.Value = i;
                        // ProfitLossPoints is scaled down by 10000 and rounded to 4 decimals with
                        // banker's rounding, so 12345 gives 1.2345. The result does not depend on
                        // i, so every MFE point gets the same Count.
                        param.Count =
                            Math.Round(Math.Round(brm.Report.ProfitLossPoints / 10000, 4, MidpointRounding.ToEven),
                                4, MidpointRounding.ToEven);

                        //Если текущее значение группы параметров меньше установленного значения параметра, то
                        //прибыль равняется 1, иначе прибыль равняется 0
                        if (_maxProfit < i)
                            param.CloseProfit = 0;
                        else
                            param.CloseProfit = 1;

                        //Если текущее значение группы параметров меньше установленного значения параметра, то
                        //убыток равняется 1, иначе убыток равняется 0
                        if (_maxProfit < i)
                            param.CloseLoss = 0;
                        else
                            param.CloseLoss = 1;


                        // With _maxProfit 25 and steps 10, 20 and 30, both flags come out 1, 1, 0.
                        _mfe.Add(param);
                        break;
                    case BaseRobotModel.ENameFunction.MAE:

                        param = new MaeMfeParam();
                        param.Value = i;

                        // Same scaling as MFE, minus _maxLoss. ProfitLossPoints 20000 and _maxLoss
                        // 0.5 give 1.5.
                        param.Count =
                            Math.Round(Math.Round(brm.Report.ProfitLossPoints/10000-_maxLoss,4,MidpointRounding.ToEven),
                                4, MidpointRounding.ToEven);

                        // Если текущее значение группы параметров больше установленного значения параметра, то
                        // прибыль равняется 1, иначе прибыль равняется 0
                        if (_maxLoss >= i)
                            param.CloseProfit = 0;
                        else
                            param.CloseProfit = 1;

                        // Если текущее значение группы параметров больше установленного значения параметра, то
                        // убыток равняется 0, иначе убыток равняется 1
                        if (_maxLoss < i)
                            param.CloseLoss = 0;
                        else
                            param.CloseLoss = 1;

                        // The two flags are complements here. With _maxLoss 20, i = 10 gives
                        // CloseProfit 0 and CloseLoss 1, while i = 30 gives 1 and 0.
                        _mae.Add(param);
                        break;
                }
            }

            // Old sources are detached before the new lists are bound.
            CountLossSeries2D.DataSource = null;
            MfeSeries2D.DataSource = null;

            CountProfitSeries2D.DataSource = null;
            MaeSeries2D.DataSource = null;



            // MFE list: Count and CloseProfit are plotted against Value on a numeric argument
            // axis.
            CountLossSeries2D.DataSource = _mfe;
            CountLossSeries2D.ArgumentScaleType = ScaleType.Numerical;
            CountLossSeries2D.ArgumentDataMember = "Value";
            CountLossSeries2D.ValueDataMember = "Count";

            MfeSeries2D.DataSource = _mfe;
            MfeSeries2D.ArgumentScaleType = ScaleType.Numerical;
            MfeSeries2D.ArgumentDataMember = "Value";
            MfeSeries2D.ValueDataMember = "CloseProfit";

            ChartMfe.DataSource = _mfe;

            // MAE list: the same Count and CloseProfit mapping as for MFE.
            CountProfitSeries2D.DataSource = _mae;
            CountProfitSeries2D.ArgumentScaleType = ScaleType.Numerical;
            CountProfitSeries2D.ArgumentDataMember = "Value";
            CountProfitSeries2D.ValueDataMember = "Count";


            MaeSeries2D.DataSource = _mae;
            MaeSeries2D.ArgumentScaleType = ScaleType.Numerical;
            MaeSeries2D.ArgumentDataMember = "Value";
            MaeSeries2D.ValueDataMember = "CloseProfit";


            ChartMae.DataSource = _mae;
            // The axis range change is made between BeginInit and EndInit, so the chart applies it
            // as one batch. The cast requires the diagram to be an XYDiagram2D, otherwise an
            // InvalidCastException is thrown.
            ChartMfe.BeginInit();
            ChartMfe.Diagram.BeginInit();
            ((XYDiagram2D) ChartMfe.Diagram).AxisY.WholeRange.MaxValue = brm.Report.ProfitLossPoints / brm.ЗначениеПункта;
            ((XYDiagram2D) ChartMfe.Diagram).AxisY.WholeRange.MinValue = 0;
            ChartMfe.Diagram.EndInit();
            ChartMfe.EndInit();

            ChartMae.BeginInit();
            ChartMae.Diagram.BeginInit();
            ((XYDiagram2D) ChartMae.Diagram).AxisY.WholeRange.MaxValue = brm.Report.ProfitLossPoints / brm.ЗначениеПункта;
            ((XYDiagram2D) ChartMae.Diagram).AxisY.WholeRange.MinValue = 0;
            ChartMae.Diagram.EndInit();
            ChartMae.EndInit();
        }

        /// <summary>
        /// Chart point with Value as the argument, Count as the series value, and the two 0/1
        /// flags. CloseLoss is not bound to any series here.
        /// </summary>
        private class MaeMfeParam
        {
            public double Value { get; set; }
            public double Count { get; set; }
            public double CloseProfit { get; set; }
            public double CloseLoss { get; set; }
        }
    }
}
