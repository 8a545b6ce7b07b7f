using System;
using System.Collections.Generic;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор волатильности Чайкина (Chaikin Volatility)
    /// </summary>
    [Serializable]
    public class IndiChaikinVolatility : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiChaikinVolatility() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiChaikinVolatility(SerializationInfo info, StreamingContext context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            SettingItem<ParamIndicators> sourceParamIndicators = new SettingItem<ParamIndicators>();
            // The high-low method with period 10 sets the window for the highest high and lowest
            // low of each candle's range.
            sourceParamIndicators.Option = new ParamIndicators()
            {
                NameIndi = "IndiChaikinVolatility",
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.NORMAL,
                EnumMethodCalcultaion = ParamIndicators.EnumMethodCalcultaion.HIGH_LOW,
                Period = 10,
                ColorIndi = Color.Red,
                Histogramma = false,
                OutLevel = false,
                Bars = false
            };
            // This name is the key used by GetOptionToName in Calculation.
            sourceParamIndicators.NameField = "IndiChaikinVolatility";
            sourceParamIndicators.NameGroupBox = "Settings calculation";
            sourceParamIndicators.TypeField = EnumTypeField.LogicComboBox;
            this.SettingsIndicators.Add(sourceParamIndicators);

            // Period_a is a second window, 1 to 300 and 10 by default, used for the min and max
            // taken over the smoothed range.
            SetRule(new SettingItem<Decimal>() { NameField = "Period_a", Option = 10, NameGroupBox = "Other", TypeField = EnumTypeField.NumericUpDown, MaxValue = 300, MinValue = 1 });
        }

        /// <summary>
        /// Вычисление 
        /// </summary>
        /// <param name="seriesPrice"> исходные данные (свечи цены) </param>
        /// <param name="settingIndicators"> массив настроек вычисления индикатора </param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // расчет индикатора не выполняется при наличии ошибок
            if (seriesPrice.ErrorsIndex.Count > 0)
                return;

            // Получаем загруженные параметры из объекта настроек
            this.GetOption(settingIndicators);
            // The lookup name must match the NameField registered in Init.
            ParamIndicators option = this.GetOptionToName<ParamIndicators>("Indi", "IndiChaikinVolatility");
            // The decimal setting is rounded to an int. The UI limits of 1 to 300 keep it
            // positive.
            var iperiod_a = Convert.ToInt32(Settings.GetOption<Decimal>("Period_a"));

            // Удаление предыдущих расчетов
            this.OnRemoveLinesOutSeriesValues("main");


            // Ключ группы значения-линии осциллятора (и гистограммы) в выходном списке (индексе)
            const int kLineIndex = 0;
            // количество входящих свечей (индекс последней свечи)

            var iCount = seriesPrice.Close.Length - 1;
            // The min window is one candle longer than the max window. With Period_a 10, the min
            // spans 11 candles and the max spans 10.
            int iperiod_a1 = (int)iperiod_a + 1;
            // The EMA length is twice (Period + Period_a). With the defaults 10 and 10 this gives
            // 40.
            int lperiod = option.Period + (int)iperiod_a + option.Period + (int)iperiod_a;

            // On the first call every candle from IndexCalculateBar is computed; afterwards only
            // the last one is.
            if (CalcCountBars < IndexCalculateBar)
            {
                // рассчитываем новые свечи

                // линии индикатора и гистограммы не рассчитываются и не выводятся
                this.OnClearValueLineIndex(kLineIndex);

                // цикл расчета новых свечей
                for (double i = IndexCalculateBar; i <= iCount; i++)
                {
                    // The range of candle i is the highest high minus the lowest low over Period
                    // candles. A high of 110 and a low of 100 give 10.
                    var dli = seriesPrice.HighMaxCalc(option.EnumMethodCalcultaion, i, option.Period) -
                        seriesPrice.LowMinCalc(option.EnumMethodCalcultaion, i, option.Period);

                    // The range must be stored at index i before the EMA runs, because the EMA
                    // reads this external series instead of the price.
                    this.TempCalc.series.AddValues(dli, i);
                    // The EMA of the stored ranges fills arrayMovingAverage, which the min and max
                    // below read as their source.
                    this.TempCalc.average.CalculationAverage(ParamIndicators.EnumMethodCalcultaion.CLOSE, EnumTypeMovingAverage.EMA, seriesPrice, i, lperiod, external: this.TempCalc.series);

                    // The min and max are taken over the smoothed ranges, not over prices, so they
                    // must follow the EMA step.
                    this.CalcMin.CalculationMin(ParamIndicators.EnumMethodCalcultaion.CLOSE, seriesPrice, i, iperiod_a1, external: this.TempCalc.average.arrayMovingAverage);
                    this.CalcMax.CalculationMax(ParamIndicators.EnumMethodCalcultaion.CLOSE, seriesPrice, i, iperiod_a, external: this.TempCalc.average.arrayMovingAverage);
                    // The output is the spread of the smoothed range over the recent window, so it
                    // is never negative.
                    double value = this.CalcMax.maxValue - this.CalcMin.minValue;

                    // установка значения индикатора i-й свечи
                    this.SetValue(kLineIndex, option.EnumTypeLine, i, value);

                }
            }
            else
            {
                // нет новых свечей

                // кол-во свечей больше кол-ва пропущенных от начала истории свечей 
                if (iCount >= IndexCalculateBar)
                {
                    // Only the last candle's slots in lines 0 to 3 are cleared before it is
                    // recomputed.
                    this.OnClearValueLineIndex(kLineIndex, iCount);
                    this.OnClearValueLineIndex(1, iCount);
                    this.OnClearValueLineIndex(2, iCount);
                    this.OnClearValueLineIndex(3, iCount);

                    // расчет только последней (текущей) свечи
                    double i = iCount;
                    // The same steps run for the forming candle, in the same order as the full
                    // pass, so its value matches what the full pass would produce.
                    var dli = seriesPrice.HighMaxCalc(option.EnumMethodCalcultaion, i, option.Period) -
                        seriesPrice.LowMinCalc(option.EnumMethodCalcultaion, i, option.Period);

                    this.TempCalc.series.AddValues(dli, i);
                    this.TempCalc.average.CalculationAverage(ParamIndicators.EnumMethodCalcultaion.CLOSE, EnumTypeMovingAverage.EMA, seriesPrice, i, lperiod, external: this.TempCalc.series);

                    this.CalcMin.CalculationMin(ParamIndicators.EnumMethodCalcultaion.CLOSE, seriesPrice, i, iperiod_a1, external: this.TempCalc.average.arrayMovingAverage);
                    this.CalcMax.CalculationMax(ParamIndicators.EnumMethodCalcultaion.CLOSE, seriesPrice, i, iperiod_a, external: this.TempCalc.average.arrayMovingAverage);
                    double value = this.CalcMax.maxValue - this.CalcMin.minValue;

                    // установка значения индикатора последней свечи
                    this.SetValue(kLineIndex, option.EnumTypeLine, i, value);
                }
            }

            // фиксация кол-ва рассчитанных свечей
            CalcCountBars = seriesPrice.Close.Length;
        }
        #endregion 
    }
}
