/*
 * Computes the Stochastic oscillator as two lines in a separate pane: %K from where the close sits
 * in the recent high-low range, and %D from smoothing %K. Init registers the %K and %D periods,
 * Slowing, the averaging method and two colors; Calculation reads them from the first SettingLines
 * entry and calls CalculateStochastic. That method walks bars from oldest to newest, fills the
 * lists b (raw percent), c (%K) and e (%D) with one entry per bar, and passes b or c to Value3
 * with a start position to get each plotted point. Every call clears both lines and recomputes
 * from the first bar.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

using static DralaTec.Indicators.ParamIndicators;
using BelbeNor.BaseClass;
using BelbeNor.Config;
#endregion

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// The class declares no fields; its serialization constructor only forwards to the base class.
    /// </summary>
    [Serializable]
    public class IndiStochastic : AbstractIndicators, ISerializable
    {
        public IndiStochastic()
        {

        }

        /// <summary>
        /// Draws in a separate pane with MinBar 5; defaults are %K 5, %D 3, Slowing 3 and method
        /// SMA.
        /// </summary>
        public override void Init()
        {
            Indicators = EnumIndicators.IndicatorNotOnPrice;
            MinBar = 5;
            // Параметры по умолчанию инициализируют
            NameGUID = "B08CCEE6-2258-4668-99F1-3FB206165D20";
            NameIndicator = "Stochastic";
            IndicatorShortName = "Stoch";

            SettingLineParam settingK = new SettingLineParam(LineSettingType.PeriodPercentK)
            {
                NameParam = "%K",
                TypeSettingsVar = SettingsVar.Int,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ValueInt = 5
            };
            ParamAddVar.Add(settingK.LineSetting, settingK);

            SettingLineParam settingD = new SettingLineParam(LineSettingType.PeriodPercentD)
            {
                NameParam = "%D",
                TypeSettingsVar = SettingsVar.Int,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ValueInt = 3
            };
            ParamAddVar.Add(settingD.LineSetting, settingD);

            // Registered under LineSettingType.Slowing, the type Calculation looks it up by.
            SettingLineParam settingPeriodHighLow = new SettingLineParam(LineSettingType.Slowing)
            {
                NameParam = "Slowing",
                TypeSettingsVar = SettingsVar.Int,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ValueInt = 3
            };
            ParamAddVar.Add(settingPeriodHighLow.LineSetting, settingPeriodHighLow);

            SettingLineParam settingTypeMA = new SettingLineParam(LineSettingType.TypeMA)
            {
                NameParam = "Способ подсчета",
                TypeSettingsVar = SettingsVar.EnumMethodCalcultaion,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                Value_MethodCalcultaion = EnumMethodCalcultaion.SMA,
            };
            ParamAddVar.Add(settingTypeMA.LineSetting, settingTypeMA);

            // Color
            SettingLineParam settingColorK = new SettingLineParam(LineSettingType.Color)
            {
                NameParam = "Цвет линии K",
                TypeSettingsVar = SettingsVar.ColorStyleLine,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ColorLine = Color.DodgerBlue,
                Aplha = 255,
                EnumIndicatorLine = 0
            };
            // The EnumIndicatorLine tags 0 and 1 on the two colors are what Calculation filters
            // on.
            ParamAddVar.Add(settingColorK.LineSetting, settingColorK);

            // Color
            SettingLineParam settingColorD = new SettingLineParam(LineSettingType.Color)
            {
                NameParam = "Цвет линии D",
                TypeSettingsVar = SettingsVar.ColorStyleLine,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ColorLine = Color.MediumPurple,
                Aplha = 255,
                EnumIndicatorLine = 1
            };
            ParamAddVar.Add(settingColorD.LineSetting, settingColorD);

            // Declared in the order K, D, matching the indexes 0 and 1 used when points are added.
            SetIndicatorLine("Stoch К", CandleElementType.Low, Color.MediumPurple, 2, CfgBelbeNor.EnumTypeLine.SolidLine);
            SetIndicatorLine("Stoch D", CandleElementType.Low, Color.Red, 2, CfgBelbeNor.EnumTypeLine.Dots);

            GenerateSetting();
            DefaultColoredIndicatorLine(0, "%K");
            DefaultColoredIndicatorLine(1, "%D");
            // GetColorParam is passed the same texts used as NameParam for the two color settings.
            ChangeColorIndicatorLine(0, GetColorParam("Цвет линии K"));
            ChangeColorIndicatorLine(1, GetColorParam("Цвет линии D"));
        }

        /// <summary>
        /// Reads only settingIndicators[0]; a missing setting yields 0 for a period, the enum's
        /// default method and Color.Empty for a color.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            var periodK = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.PeriodPercentK).Select(i => i.ValueInt).FirstOrDefault();
            var periodD = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.PeriodPercentD).Select(i => i.ValueInt).FirstOrDefault();
            var slowing = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Slowing).Select(i => i.ValueInt).FirstOrDefault();
            var methodMandFormulaCalculation = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.TypeMA).Select(i => i.Value_MethodCalcultaion).FirstOrDefault();
            var colorK = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Color && i.EnumIndicatorLine == 0).Select(i => i.ColorLine).FirstOrDefault();
            var colorD = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Color && i.EnumIndicatorLine == 1).Select(i => i.ColorLine).FirstOrDefault();
            CalculateStochastic(periodK, periodD, slowing, methodMandFormulaCalculation, colorK, colorD);
        }

        /// <summary>
        /// Рассчитывает Стохастик
        /// </summary>
        /// <param name="periodK">%К</param>
        /// <param name="periodD">%D</param>
        /// <param name="slowing">Замедление</param>
        /// <param name="methodMandFormulaCalculation">Метод расчета</param>
        private void CalculateStochastic(int periodK,
                                          int periodD,
                                          int slowing,
                                          EnumMethodCalcultaion methodMandFormulaCalculation,
                                          Color colorK,
                                          Color colorD)
        {
            // Очистить индикатор от элементов
            ClearLine(0);
            ClearLine(1);
            CountCalculatedElements = 0;
            // StartIndex is set to 0 and the loop starts at the first bar, so nothing from an
            // earlier call is reused.
            StartIndex = 0;

            // а если нет бара 
            if (Inst.SeriesTimeFrame.Price.Count < periodK + 1)
                return;

            double currentPrice;
            double highestHighPrice;
            double lowestLowPrice;
            double rawvalueB;
            // b, c and e grow by one entry per bar in step with A, so a bar's position in each
            // list equals A; the start indexes handed to Value3 rely on that.
            List<double> b = new List<double>();
            List<double> c = new List<double>();
            List<double> e = new List<double>();

            var series = SeriesPrice[CurrentIndexSetting];
            // Series is set before the loop because prices are read through it.
            Series = series;

            int index = 0;

            for (int A = index; A < Inst.SeriesTimeFrame.Price.Count; A++)
            {
                CountCalculatedElements += 1;
                // Warm-up: bars A = 0 to periodK (0 to 5 with the default 5) store 0 in all three
                // lists and plot 0 in black, keeping the lists aligned with A.
                if (A < periodK + 1)
                {
                    b.Add(0);
                    c.Add(0);
                    e.Add(0);
                    IndicatorOnChartAddPoint(0, 0, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Black);
                    IndicatorOnChartAddPoint(0, 1, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Black);
                    continue;
                }

                // The close of bar A against the highest high and lowest low of the periodK bars
                // ending at A, converted from chronological A to the newest-first index.
                currentPrice = Series.PriceClose[Inst.SeriesTimeFrame.Price.Count - 1 - A];
                // The range starts at bar A's reversed index and covers periodK entries; A >=
                // periodK + 1 keeps its last index, Count - 2 - A + periodK, inside the arrays.
                highestHighPrice = Enumerable.Range(Inst.SeriesTimeFrame.Price.Count - 1 - A, periodK).Max(j => Series.PriceHigh[j]);
                lowestLowPrice = Enumerable.Range(Inst.SeriesTimeFrame.Price.Count - 1 - A, periodK).Min(j => Series.PriceLow[j]);
                rawvalueB = Calculation(currentPrice, highestHighPrice, lowestLowPrice);
                // Calculation returns a fraction from 0 to 1 when the close is within the range;
                // it is stored as a percent.
                b.Add(rawvalueB * 100);

                int period = 0;
                // With slowing 1 %K reads b from A - periodK + 1; otherwise from A - slowing + 1.
                if (slowing == 1)
                {
                    period = periodK;
                    if (A - 1 - period >= 0)
                        c.Add(Value3(methodMandFormulaCalculation, A - periodK + 1, b));
                    else
                        c.Add(0);
                    IndicatorOnChartAddPoint(Value3(methodMandFormulaCalculation, A - periodK + 1, b), 0, series.TimeStart[series.TimeStart.Count - 1 - A], colorK);
                }
                else
                {
                    // With periodK 5 and slowing 3, period is 7, so c stores a value only from A =
                    // 8 and stores 0 at A = 6 and 7.
                    period = periodK + slowing - 1;
                    if (A - 1 - period >= 0)
                        c.Add(Value3(methodMandFormulaCalculation, A - slowing + 1, b));
                    else
                        c.Add(0);

                    // The plotted %K ignores that condition: at A = 6 it passes b with start 4,
                    // and b[4] and b[5] are warm-up zeros.
                    IndicatorOnChartAddPoint(Value3(methodMandFormulaCalculation, A - slowing + 1, b), 0, series.TimeStart[series.TimeStart.Count - 1 - A], colorK);
                }

                if (periodD == 1)
                {
                    period = periodD;
                    e.Add(Value3(methodMandFormulaCalculation, A - periodD + 1, c));
                    IndicatorOnChartAddPoint(Value3(methodMandFormulaCalculation, A - periodD + 1, c), 1, series.TimeStart[series.TimeStart.Count - 1 - A], colorD);
                }
                else
                {
                    period = periodD - 1;
                    e.Add(Value3(methodMandFormulaCalculation, A - periodD + 1, c));
                    IndicatorOnChartAddPoint(Value3(methodMandFormulaCalculation, A - periodD + 1, c), 1, series.TimeStart[series.TimeStart.Count - 1 - A], colorD);
                }
            }
            Series = series;
        }

        /// <summary>
        /// Высчитывает значение индикатора
        /// </summary>
        /// <param name="c1">Цена</param>
        /// <param name="h1">высшая цена</param>
        /// <param name="l1">низшая цена</param>
        /// <returns>Stochastic</returns>
        private double Calculation(double c1, double h1, double l1)
        {
            double? _raw_value;
            // A flat range, high equal to low, returns 0 instead of dividing by zero.
            if (h1 == l1)
            {
                _raw_value = 0;
            }
            else
            {
                // Example: close 105, high 110, low 100 gives 5 / 10 = 0.5, stored in b as 50.
                double barRange = h1 - l1;
                double closeAboveLow = c1 - l1;
                _raw_value = closeAboveLow / barRange;
            }

            return (double)_raw_value;
        }

        /// <summary>
        /// Сериализация
        /// </summary>
        /// <param name="info">Данные сериализации</param>
        /// <param name="context">Контекст сериализации</param>
        public IndiStochastic(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
