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
    /// Bollinger Bands drawn on the price chart: a middle line from the averaged price plus an
    /// upper and a lower band at two deviations from it.
    /// </summary>
    [Serializable]
    public class IndiBollingerBands : AbstractIndicators, ISerializable
    {
        public IndiBollingerBands()
        {

        }

        /// <summary>
        /// Declares the settings, the three chart lines and their colours. Calculation reads the
        /// settings back by position in the order they are added here, so reordering the Add calls
        /// changes which setting it picks up.
        /// </summary>
        public override void Init()
        {
            Indicators = EnumIndicators.IndicatorOnPrice;
            // Matches the default Period of 20.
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
                                         EnumPriceSeries = EnumPriceSeries.PriceClose
                                     };
            ParamAddVar.Add(settingPriceS.LineSetting, settingPriceS);

            // Method calculation
            SettingLineParam settingCulc = new SettingLineParam(LineSettingType.TypeCalc)
                                    {
                                        NameParam = "Метод расчета:",
                                        TypeSettingsVar = SettingsVar.EnumMethodCalcultaion,
                                        EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                                        Value_MethodCalcultaion = EnumMethodCalcultaion.EMA,
                                    };
            ParamAddVar.Add(settingCulc.LineSetting, settingCulc);

            // Параметры по умолчанию инициализируют
            NameGUID = "6C67C3EF-0B60-46a4-A10A-93B4680396C4";
            NameIndicator = "Полосы Боллинджера";
            IndicatorShortName = "BB";
            // Line 0 is the middle line, line 1 the upper band and line 2 the lower band.
            // Calculation adds points to these indices.
            SetIndicatorLine("Полосы Боллинджера", CandleElementType.Low, Color.Red, 3,
                                CfgBelbeNor.EnumTypeLine.SolidLine);
            SetIndicatorLine("Полосы Боллинджера +2", CandleElementType.Low, Color.Red, 3,
                                CfgBelbeNor.EnumTypeLine.SolidLine);
            SetIndicatorLine("Полосы Боллинджера -2", CandleElementType.Low, Color.Red, 3,
                                CfgBelbeNor.EnumTypeLine.SolidLine);

            // The settings must be generated before the colour lookups below can find "Цвет лин"
            // by name.
            GenerateSetting();
            DefaultColoredIndicatorLine(0, "ToCalculateRaw");
            ChangeColorIndicatorLine(0, GetColorParam("Цвет лин"));
            ChangeColorIndicatorLine(1, Color.Cyan);
            ChangeColorIndicatorLine(2, Color.Coral);
        }

        /// <summary>
        /// Reads the settings by position in SettingsLineArray, not by LineSettingType as the other
        /// indicators do. Positions 2 and 3 therefore depend on the order of the ParamAddVar.Add
        /// calls in Init.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Период
            int period = GetIntParam("Period");
            EnumMethodCalcultaion methodMandFormulaCalculation =
                (EnumMethodCalcultaion)settingIndicators[0].SettingsLineArray[3].Value_MethodCalcultaion;
            EnumPriceSeries priceBase = settingIndicators[0].SettingsLineArray[2].EnumPriceSeries;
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
            // All three lines are cleared together so the middle line and both bands always hold
            // the same number of points.
            ClearLine(1);
            ClearLine(2);
            CountCalculatedElements = 0;
            IndicatorLineTmp = new List<List<double?>>();

            // а если нет бара 
            if (Inst.SeriesTimeFrame.Price.Count < period + 1)
                return;

            double Average;
            double Summa;
            double r;
            double e;
            int fb = 0;
            int fa;
            int n = 0;
            var series = SeriesPrice[CurrentIndexSetting];

            // на случай, если перебор графика 
            int index = BarCountCurrentTimeFrame == Inst.SeriesTimeFrame.Price.Count ? BarCount - 1 : Inst.SeriesTimeFrame.Price.UpBars;

            // локальный пересчет
            if (index > StartIndex)
                index = StartIndex;
            StartIndex = index;

            // если серия сменилась, то полный пересчет
            if (!series.Equals(Series))
            {
                index = 0;
                Series = series;
            }
            // A runs from the oldest bar to the newest. The series is stored newest-first, so
            // storage index = Count - 1 - A. For example, with Count 100 and A 99 the storage
            // index is 0, the newest bar.
            for (int A = index; A < Inst.SeriesTimeFrame.Price.Count; A++)
            {
                CountCalculatedElements += 1;
                Average = 0;
                Summa = 0;

                // Sums the chosen price over the window A - period + 1 .. A.
                for (int shift = period - 1; shift >= 0; shift--)
                {
                    int ixBar = Inst.SeriesTimeFrame.Price.Count - 1 - (A - shift);
                    if (ixBar < 0)
                        continue;

                    switch (priceBase)
                    {
                        case EnumPriceSeries.PriceOpen:
                            Average += Series.PriceOpen[ixBar];
                            break;
                        case EnumPriceSeries.PriceHigh:
                            Average += Series.PriceHigh[ixBar];
                            break;
                        case EnumPriceSeries.PriceLow:
                            Average += Series.PriceLow[ixBar];
                            break;
                        case EnumPriceSeries.PriceClose:
                            Average += Series.Price[ixBar];
                            break;
                        case EnumPriceSeries.PriceMedian:
                            Average += (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar]) / 2;
                            break;
                        case EnumPriceSeries.PriceTypical:
                            Average += (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar] + Series.PriceClose[ixBar]) / 3;
                            break;
                        case EnumPriceSeries.PriceWeighted:
                            Average += (2 * Series.PriceClose[ixBar] + Series.PriceHigh[ixBar] + Series.PriceLow[ixBar]) / 4;
                            break;
                    }
                }

                // fa changes every two bars, so n alternates 1, 2, 1, 2 and e alternates 2/2 = 1.0
                // and 2/3 ≈ 0.667.
                fa = (int)Math.Floor((double)(A * 0.5));
                if (fa == fb)
                    n += 1;
                else
                {
                    n = 1;
                    fb = fa;
                }

                e = 2.0 / (n + 1);

                // The raw window sum and the window's first chronological index go to Value3,
                // which returns the value used as the middle line.
                Average = Value3(methodMandFormulaCalculation, A - period + 1, Average);

                // Sums the squared distances of the same window's prices from the middle value.
                for (int J = 0; J < period; J++)
                {
                    int ixBar = Inst.SeriesTimeFrame.Price.Count - 1 - (A - J);
                    if (ixBar < 0)
                        continue;
                    switch (priceBase)
                    {
                        case EnumPriceSeries.PriceOpen:
                            r = Math.Abs(Average - Series.PriceOpen[ixBar]) * Math.Abs(Average - Series.PriceOpen[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.PriceHigh:
                            r = Math.Abs(Average - Series.PriceHigh[ixBar]) * Math.Abs(Average - Series.PriceHigh[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.PriceLow:
                            r = Math.Abs(Average - Series.PriceLow[ixBar]) * Math.Abs(Average - Series.PriceLow[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.PriceClose:
                            r = Math.Abs(Average - Series.Price[ixBar]) * Math.Abs(Average - Series.Price[ixBar]);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.PriceMedian:
                            r = Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar]) / 2) * Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar]) / 2);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.PriceTypical:
                            r = Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar] + Series.PriceClose[ixBar]) / 3) * Math.Abs(Average - (Series.PriceLow[ixBar] + Series.PriceHigh[ixBar] + Series.PriceClose[ixBar]) / 3);
                            Summa = Summa + r;
                            break;
                        case EnumPriceSeries.PriceWeighted:
                            r = Math.Abs(Average - (2 * Series.PriceClose[ixBar] + Series.PriceHigh[ixBar] + Series.PriceLow[ixBar]) / 4) * Math.Abs(Average - (2 * Series.PriceClose[ixBar] + Series.PriceHigh[ixBar] + Series.PriceLow[ixBar]) / 4);
                            Summa = Summa + r;
                            break;
                    }
                }
                // The sum is scaled by e and by period before the square root, so the band width
                // depends on the alternating e above.
                Summa = Math.Sqrt(Summa * e / period);

                double valueAverage = Average;
                // The bands sit at ±2 of this value. For example, with a middle of 100 and a value
                // of 1.5 the bands are 103 and 97.
                double valueP = Average + 2 * Summa;
                double valueM = Average - 2 * Summa;
                // Each point is stamped with the start time of bar A, converted to the series'
                // newest-first index.
                IndicatorOnPriceAddPoint(valueAverage, 0, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Red);
                IndicatorOnPriceAddPoint(valueP, 1, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Green);
                IndicatorOnPriceAddPoint(valueM, 2, series.TimeStart[series.TimeStart.Count - 1 - A], Color.Green);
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
