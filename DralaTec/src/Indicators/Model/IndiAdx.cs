/*
 * Computes the Average Directional Index with its PDI and NDI lines for a pane apart from the
 * price chart. Init registers a period setting and one color setting per line, tagged 0, 1 and 2,
 * and declares the three lines. Calculation reads those settings back from the first SettingLines
 * entry, matching on type and tag, and hands them to CalculateADX. CalculateADX clears the lines
 * and walks i upward while reading the price arrays at Count - 1 - i, treating the next array
 * index as the previous bar. It smooths directional movement and true range with weight 1/period
 * and adds one point per bar to each line; no smoothing state survives between calls, so every run
 * starts again from the first bar.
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
    public class IndiAdx : AbstractIndicators, ISerializable
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public IndiAdx()
        {
        }

        /// <summary>
        /// Sets drawing outside the price chart and MinBar 20, then registers a period defaulting
        /// to 14 and three color settings whose EnumIndicatorLine tags 0, 1 and 2 are what
        /// Calculation filters on.
        /// </summary>
        public override void Init()
        {
            // тип индикатора: на самом графике с ценой или в отдельных областях 
            Indicators = EnumIndicators.IndicatorNotOnPrice;
            MinBar = 20;

            // Параметры по умолчанию инициализируют
            NameGUID = "B08065U36-2258-8-99F-3FB2";
            NameIndicator = "Average Directional Index";
            IndicatorShortName = "ADX";

            // Параметры
            // Период 
            SettingLineParam settingPeriod = new SettingLineParam(LineSettingType.Period)
                                                 {
                                                     NameParam = "Период:",
                                                     TypeSettingsVar = SettingsVar.Int,
                                                     EnumTypeLine =
                                                         CfgBelbeNor.EnumTypeLine.SolidLine,
                                                     ValueInt = 14
                                                 };
            ParamAddVar.Add(settingPeriod.LineSetting, settingPeriod);

            // Цвет ADX
            SettingLineParam settingColorADX = new SettingLineParam(LineSettingType.Color)
            {
                NameParam = "Цвет ADX",
                TypeSettingsVar = SettingsVar.ColorStyleLine,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ColorLine = Color.Aqua,
                Aplha = 255,
                EnumIndicatorLine = 0
            };
            ParamAddVar.Add(settingColorADX.LineSetting, settingColorADX);

            // Цвет PDI
            SettingLineParam settingColorPDI = new SettingLineParam(LineSettingType.Color)
            {
                NameParam = "Цвет PDI",
                TypeSettingsVar = SettingsVar.ColorStyleLine,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ColorLine = Color.Green,
                Aplha = 255,
                EnumIndicatorLine = 1
            };
            ParamAddVar.Add(settingColorPDI.LineSetting, settingColorPDI);

            // Цвет NDI
            SettingLineParam settingColorNDI = new SettingLineParam(LineSettingType.Color)
            {
                NameParam = "Цвет NDI",
                TypeSettingsVar = SettingsVar.ColorStyleLine,
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.SolidLine,
                ColorLine = Color.Red,
                Aplha = 255,
                EnumIndicatorLine = 2
            };
            ParamAddVar.Add(settingColorNDI.LineSetting, settingColorNDI);

            // The declaration order ADX, PDI, NDI matches the indexes 0, 1 and 2 used with
            // DefaultColoredIndicatorLine below and with IndicatorOnChartAddPoint in CalculateADX.
            SetIndicatorLine("ADX", CandleElementType.Low, Color.Aqua, 2, CfgBelbeNor.EnumTypeLine.SolidLine);
            SetIndicatorLine("PDI", CandleElementType.Low, Color.Red, 2, CfgBelbeNor.EnumTypeLine.Dots);
            SetIndicatorLine("NDI", CandleElementType.Low, Color.Green, 2, CfgBelbeNor.EnumTypeLine.Dots);

            // Called once every parameter and line above has been added.
            GenerateSetting();
            DefaultColoredIndicatorLine(0, "ADX");
            DefaultColoredIndicatorLine(1, "PDI");
            DefaultColoredIndicatorLine(2, "NDI");
            // GetColorParam is passed the same texts used as NameParam for the three color
            // settings.
            ChangeColorIndicatorLine(0, GetColorParam("Цвет ADX"));
            ChangeColorIndicatorLine(1, GetColorParam("Цвет PDI"));
            ChangeColorIndicatorLine(2, GetColorParam("Цвет NDI"));
        }

        /// <summary>
        /// Reads only settingIndicators[0]; a missing setting yields FirstOrDefault's default, 0
        /// for the period and Color.Empty for a color.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            var period = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Period).Select(i => i.ValueInt).FirstOrDefault();
            var clrADX = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Color && i.EnumIndicatorLine == 0).Select(i => i.ColorLine).FirstOrDefault();
            var clrPDI = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Color && i.EnumIndicatorLine == 1).Select(i => i.ColorLine).FirstOrDefault();
            var clrNDI = settingIndicators[0].SettingsLineArray.Where(i => i.LineSetting == LineSettingType.Color && i.EnumIndicatorLine == 2).Select(i => i.ColorLine).FirstOrDefault();
            CalculateADX(period, clrADX, clrPDI, clrNDI);
        }

        /// <summary>
        /// Расчет индикатора
        /// </summary>
        /// <param name="period">Период</param>
        /// <param name="clrADX">Цвет ADX</param>
        /// <param name="clrPDI">Цвет PDI</param>
        /// <param name="clrNDI">Цвет NDI</param>
        private void CalculateADX(int period, Color clrADX, Color clrPDI, Color clrNDI)
        {
            // Очистить индикатор от элементов
            ClearLine(0);
            ClearLine(1);
            ClearLine(2);
            CountCalculatedElements = 0;
            IndicatorLineTmp = new List<List<double?>>();
            // Prices come from SeriesPrice at CurrentIndexSetting while loop bounds come from
            // Inst.SeriesTimeFrame.Price.Count, so both must hold the same bars for the indexes
            // below to stay in range.
            var series = SeriesPrice[CurrentIndexSetting];

            StartIndex = series.PriceClose.Count - 3;
            for (int i = StartIndex; i < Inst.SeriesTimeFrame.Price.Count; i++)
                CountCalculatedElements += 1;

            double DMp = 0.0, DMm = 0.0, PDx = 0.0, NDx = 0.0, TR = 0.0;
            double adxValue;
            // Smoothing weight: with the default period 14, k = 1/14, about 0.0714, so each new
            // value weighs about 7% and the running value keeps about 93%.
            double k = 1.0 / period;
            StartIndex = 0;

            // а если нет бара 
            if (Inst.SeriesTimeFrame.Price.Count < period + 1)
                return;

            // Only slot 2 is used; it holds the previous smoothed DX fraction and starts null, so
            // the first ADX bar has no earlier value to blend with.
            List<double?> rawValue = new List<double?> { null, null, null };
            for (int i = StartIndex; i < Inst.SeriesTimeFrame.Price.Count; i++)
            {
                // Bar i = 0 is skipped: its index + 1 would equal Count and fall outside the
                // arrays, and it has no earlier bar to compare with.
                int ii = i - 1;
                if (ii < 0)
                    continue;
                var index = Inst.SeriesTimeFrame.Price.Count - 1 - i;

                // Up-move from highs and down-move from lows, each measured against the bar at
                // index + 1. Example: highs 12 and 10 with lows 7.5 and 8 give dmp = 2 and dmm =
                // 0.5, so below DMp = 2 and DMm = 0.
                double dmp = series.PriceHigh[index] - series.PriceHigh[index + 1];
                double dmm = series.PriceLow[index + 1] - series.PriceLow[index];

                // Only the larger move counts, and only when positive; a tie sets both to 0.
                if (dmp > dmm)
                    DMp = (dmp > 0.0) ? dmp : 0.0;
                else
                    DMp = 0;

                if (dmp < dmm)
                    DMm = (dmm > 0.0) ? dmm : 0.0;
                else
                    DMm = 0;

                // Расчет True range
                double tr = MaxValue(series.PriceHigh[index] - series.PriceLow[index],
                                MaxValue(Math.Abs(series.PriceHigh[index] - series.PriceClose[index + 1]),
                                        Math.Abs(series.PriceLow[index] - series.PriceClose[index + 1])));
                if (i == 0)
                {
                    PDx = DMp;
                    NDx = DMm;
                    TR = tr;
                }

                // Exponential smoothing with weight k runs on every bar, including those before
                // period, so the first plotted values already carry that history.
                PDx = k * DMp + (1.0 - k) * PDx;
                NDx = k * DMm + (1.0 - k) * NDx;
                TR = k * tr + (1.0 - k) * TR;
                double adxPDI, adxNDI;
                // Until i reaches period all three lines get 0.
                if (i < period)
                {
                    adxPDI = 0.0;
                    adxNDI = 0.0;
                    adxValue = 0.0;
                }
                else
                {
                    // Directional indicators as percentages of the smoothed true range.
                    adxPDI = 100 * PDx / TR;
                    adxNDI = 100 * NDx / TR;

                    var denominator = (adxPDI + adxNDI);
                    var numerator = (adxPDI - adxNDI);
                    // A zero sum, when both indicators are 0, divides by 1 instead and gives 0.
                    // Example: PDI 30 and NDI 10 give |20 / 40| = 0.5.
                    var divide = numerator / (denominator == 0 ? 1 : denominator);

                    double a = Math.Abs(divide);

                    double c;
                    // ii is 0 only at i = 1, which reaches this branch only when period is 1 or
                    // less.
                    if (ii == 0)
                        c = 0;
                    else
                        c = rawValue[2].HasValue ? (double)rawValue[2] : a;

                    // The blended fraction is kept for the next bar and plotted times 100. With k
                    // = 1/14, a = 0.5 and a previous 0.3: 0.0357 + 0.2786 = 0.3143, plotted as
                    // 31.43; on the first bar c equals a, giving 100 * a.
                    rawValue[2] = k * a + (1.0 - k) * c;
                    adxValue = 100 * (k * a + (1.0 - k) * c);
                }
                // The time stamp comes from TimeStart at the same reversed position as the prices,
                // so each point lines up with its bar.
                IndicatorOnChartAddPoint(adxValue, 0, series.TimeStart[series.TimeStart.Count - 1 - i], clrADX);
                IndicatorOnChartAddPoint(adxPDI, 1, series.TimeStart[series.TimeStart.Count - 1 - i], clrPDI);
                IndicatorOnChartAddPoint(adxNDI, 2, series.TimeStart[series.TimeStart.Count - 1 - i], clrNDI);
            }
        }

        /// <summary>
        /// Сериализация
        /// </summary>
        /// <param name="info">Данные сериализации</param>
        /// <param name="context">Контекст сериализации</param>
        public IndiAdx(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
