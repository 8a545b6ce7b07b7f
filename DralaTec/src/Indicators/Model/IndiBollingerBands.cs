/*
 * Draws Bollinger Bands on the price chart: a middle line from a chosen average and two bands two
 * standard deviations above and below it. Init registers period, color, thickness, price source
 * and averaging method settings and declares three lines. Calculation reads period, method and
 * price source from the first SettingLines entry and passes them to CalculateBollingerBands. For
 * each bar that method gathers up to period prices of the chosen kind, averages them through
 * Value3, then sums squared distances from that average over the same bars. When the price series
 * differs from the stored Series it replaces it and the loop starts at the first bar.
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
    public class IndiBollingerBands : AbstractIndicators, ISerializable
    {
        public IndiBollingerBands()
        {

        }

        /// <summary>
        /// Draws on the price chart with MinBar 20; the settings default to period 20, price source
        /// Close and method Exponential.
        /// </summary>
        public override void Init()
        {
            Indicators = EnumIndicators.IndicatorOnPrice;
            MinBar = 20;

            // Период
            SettingLineParam settingPeriod = new SettingLineParam(LineSettingType.Period)
                                     {
                                         NameParam = "Period",
                                         TypeSettingsVar = SettingsVar.Int,
                                         EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                                         ValueInt = 20
                                     };
            ParamAddVar.Add(settingPeriod.LineSetting, settingPeriod);

            // Цвет линии
            SettingLineParam settingColor = new SettingLineParam(LineSettingType.Color)
                                     {
                                         NameParam = "Цвет лин",
                                         TypeSettingsVar = SettingsVar.ColorStyleLine,
                                         EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                                         ColorLine = Color.RoyalBlue,
                                         Aplha = 255
                                     };
            ParamAddVar.Add(settingColor.LineSetting, settingColor);

            // Толщина линии
            SettingLineParam settingThickness = new SettingLineParam(LineSettingType.Thickness)
                                     {
                                         NameParam = "Toлщина",
                                         TypeSettingsVar = SettingsVar.Int,
                                         EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                                         ValueInt = 3
                                     };
            ParamAddVar.Add(settingThickness.LineSetting, settingThickness);

            // Цена, которая используется для расчетов
            SettingLineParam settingPriceS = new SettingLineParam(LineSettingType.PriceMethodCalculation)
                                     {
                                         NameParam = "От чего счит. ",
                                         TypeSettingsVar = SettingsVar.EnumPriceSeries,
                                         EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                                         EnumPriceSeries = EnumPriceSeries.Close
                                     };
            // The price source picks which switch case in CalculateBollingerBands fills the window
            // and measures the deviation.
            ParamAddVar.Add(settingPriceS.LineSetting, settingPriceS);

            // Method calculation
            SettingLineParam settingCulc = new SettingLineParam(LineSettingType.TypeMA)
                                    {
                                        NameParam = "Метод расчета:",
                                        TypeSettingsVar = SettingsVar.EnumMethodCalcultaion,
                                        EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                                        Value_MethodCalcultaion = EnumMethodCalcultaion.Exponential,
                                    };
            // The method is what Value3 receives for the middle line.
            ParamAddVar.Add(settingCulc.LineSetting, settingCulc);

            // Параметры по умолчанию инициализируют
            NameGUID = "6C67C3EF-0B60-46a4-A10A-93B4680396C4";
            NameIndicator = "Полосы Боллинджера";
            IndicatorShortName = "BB";
            // Declared as middle, +2 and -2 bands, matching the indexes 0, 1 and 2 used when
            // points are added.
            SetIndicatorLine("Полосы Боллинджера", CandleElementType.Low, Color.Red, 3,
                                CfgBelbeNor.EnumTypeLine.SolidLine);
            SetIndicatorLine("Полосы Боллинджера +2", CandleElementType.Low, Color.Red, 3,
                                CfgBelbeNor.EnumTypeLine.SolidLine);
            SetIndicatorLine("Полосы Боллинджера -2", CandleElementType.Low, Color.Red, 3,
                                CfgBelbeNor.EnumTypeLine.SolidLine);

            GenerateSetting();
            DefaultColoredIndicatorLine(0, "ToCalculateRaw");
            ChangeColorIndicatorLine(0, GetColorParam("Цвет лин"));
            ChangeColorIndicatorLine(1, Color.Cyan);
            ChangeColorIndicatorLine(2, Color.Coral);
        }

        /// <summary>
        /// Settings are found by LineSettingType, as in the other indicators.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Период
            int period = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Period).Select(i => i.ValueInt).FirstOrDefault();
            // A missing setting yields FirstOrDefault's default: the enums' default members and 0
            // for the period.
            EnumMethodCalcultaion methodMandFormulaCalculation =
                settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.TypeMA).Select(i => i.Value_MethodCalcultaion).FirstOrDefault();
            EnumPriceSeries priceBase = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.PriceMethodCalculation).Select(i => i.EnumPriceSeries).FirstOrDefault();
            CalculateBollingerBands(period, methodMandFormulaCalculation, priceBase);
        }

        /// <summary>
        /// Расчет индикатора
        /// </summary>
        /// <param name="period">Период</param>
        /// <param name="methodMandFormulaCalculation">формула расчета</param>
        /// <param name="priceBase">цена</param>
        private void CalculateBollingerBands(int period,
                                             EnumMethodCalcultaion methodMandFormulaCalculation,
                                             EnumPriceSeries priceBase)
        {
            // Очистить индикатор от элементов
            ClearLine(0);
            ClearLine(1);
            ClearLine(2);
            // CountCalculatedElements is reset here, which decides the start index computed below.
            CountCalculatedElements = 0;
            IndicatorLineTmp = new List<List<double?>>();

            // а если нет бара 
            if (Inst.SeriesTimeFrame.Price.Count < period + 1)
                return;

            double Average;
            double Summa;
            double r;
            // Prices come from SeriesPrice at CurrentIndexSetting while loop bounds come from
            // Inst.SeriesTimeFrame.Price.Count, so both must hold the same bars.
            var series = SeriesPrice[CurrentIndexSetting];

            // на случай, если перебор графика 
            int index = CountCalculatedElements == Inst.SeriesTimeFrame.Price.Count ? CountCalculatedElements - 1 : CountCalculatedElements;

            // локальный пересчет
            if (index > StartIndex)
                index = StartIndex;
            // Since CountCalculatedElements was just set to 0 and the early return leaves at least
            // one bar for a non-negative period, index is 0 here unless StartIndex was lower;
            // StartIndex keeps the start used.
            StartIndex = index;

            // если серия сменилась, то полный пересчет
            if (!series.Equals(Series))
            {
                // A different series means a start at the first bar, and it becomes the stored
                // Series that the loop reads.
                index = 0;
                Series = series;
            }
            // A counts bars from oldest to newest; prices and TimeStart are read at the reversed
            // index Count - 1 - A.
            for (int A = index; A < Inst.SeriesTimeFrame.Price.Count; A++)
            {
                // One count per processed bar, so a run from 0 leaves it equal to the bar count.
                CountCalculatedElements += 1;
                // A fresh window per bar, filled oldest price first; Summa restarts at 0 for the
                // same reason.
                var window = new List<double>();
                Summa = 0;

                // Collects the chosen price over the window A - period + 1 .. A; the first bars have
                // a shorter window.
                for (int shift = period - 1; shift >= 0; shift--)
                {
                    // shift is the distance back from A, so ixBar >= Count means a bar before the
                    // first. Example: at A = 2 with period 20, shifts 3 to 19 are skipped and
                    // shifts 2, 1, 0 leave three prices.
                    int ixBar = Inst.SeriesTimeFrame.Price.Count - 1 - (A - shift);
                    if (ixBar >= Inst.SeriesTimeFrame.Price.Count)
                        continue;

                    // Derived prices use only the same bar's fields, e.g. high 12, low 8, close 11
                    // give Median 10, Typical 10.33 and Weighted 10.5; the Close case reads
                    // Series.Price.
                    switch (priceBase)
                    {
                        case EnumPriceSeries.Open:
                            window.Add(Series.PriceOpen[ixBar]);
                            break;
                        case EnumPriceSeries.High:
                            window.Add(Series.PriceHigh[ixBar]);
                            break;
                        case EnumPriceSeries.Low:
                            window.Add(Series.PriceLow[ixBar]);
                            break;
                        case EnumPriceSeries.Close:
                            window.Add(Series.Price[ixBar]);
                            break;
                        case EnumPriceSeries.Median:
                            window.Add((Series.PriceLow[ixBar] + Series.PriceHigh[ixBar]) / 2);
                            break;
                        case EnumPriceSeries.Typical:
                            window.Add((Series.PriceLow[ixBar] + Series.PriceHigh[ixBar] + Series.PriceClose[ixBar]) / 3);
                            break;
                        case EnumPriceSeries.Weighted:
                            window.Add((2 * Series.PriceClose[ixBar] + Series.PriceHigh[ixBar] + Series.PriceLow[ixBar]) / 4);
                            break;
                    }
                }

                // The window's average by the chosen method is the middle line.
                Average = Value3(methodMandFormulaCalculation, 0, window);

                // The deviation pass revisits the same bars, J being the distance back from A with
                // the same skip rule, and adds each price's squared distance from Average.
                for (int J = 0; J < period; J++)
                {
                    int ixBar = Inst.SeriesTimeFrame.Price.Count - 1 - (A - J);
                    if (ixBar >= Inst.SeriesTimeFrame.Price.Count)
                        continue;
                    switch (priceBase)
                    {
                        case EnumPriceSeries.Open:
                            // Math.Abs(x) * Math.Abs(x) equals x * x, so each case adds a square.
                            r = Math.Abs(Average - Series.PriceOpen[ixBar]) * Math.Abs(Average - Series.PriceOpen[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.High:
                            r = Math.Abs(Average - Series.PriceHigh[ixBar]) * Math.Abs(Average - Series.PriceHigh[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.Low:
                            r = Math.Abs(Average - Series.PriceLow[ixBar]) * Math.Abs(Average - Series.PriceLow[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.Close:
                            r = Math.Abs(Average - Series.Price[ixBar]) * Math.Abs(Average - Series.Price[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.Median:
                            r = Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar]) / 2) * Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar]) / 2);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.Typical:
                            r = Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar] + Series.PriceClose[ixBar]) / 3) * Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar] + Series.PriceClose[ixBar]) / 3);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.Weighted:
                            r = Math.Abs(Average - (2 * Series.PriceClose[ixBar] + Series.PriceHigh[ixBar] + Series.PriceLow[ixBar]) / 4) * Math.Abs(Average - (2 * Series.PriceClose[ixBar] + Series.PriceHigh[ixBar] + Series.PriceLow[ixBar]) / 4);
                            Summa = Summa + r;
                            break;
                    }
                }
                // Standard deviation of the window's prices from the middle line.
                Summa = Math.Sqrt(Summa / period);

                // Summa was divided by period even on the first period - 1 bars, where fewer
                // squares were summed. Example with period 3, Average 12 and prices 10, 12, 14:
                // squares 4, 0, 4 sum to 8, 8 / 3 is about 2.667, its root about 1.633, so the
                // bands are 12 plus or minus 3.266, about 15.27 and 8.73.
                double valueAverage = Average;
                double valueP = Average + 2 * Summa;
                double valueM = Average - 2 * Summa;
                // Points are added with fixed Red and Green colors, not the color setting, at the
                // TimeStart entry of bar A.
                IndicatorOnChartAddPoint(valueAverage, 0, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Red);
                IndicatorOnChartAddPoint(valueP, 1, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Green);
                IndicatorOnChartAddPoint(valueM, 2, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Green);
            }
        }

        /// <summary>
        /// Сериализация
        /// </summary>
        /// <param name="info">Данные сериализации</param>
        /// <param name="context">Контекст сериализации</param>
        public IndiBollingerBands(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
