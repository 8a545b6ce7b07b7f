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
    /// Индикатор Envelopes (Конверт)
    /// </summary>
    [Serializable]
    public class IndiEnvelopes : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiEnvelopes() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiEnvelopes(SerializationInfo info, StreamingContext context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            SettingItem<ParamIndicators> sourceParamIndicators = new SettingItem<ParamIndicators>();
            // Defaults for the moving average: close price, period 10. The three envelope lines
            // are produced from this one setting.
            sourceParamIndicators.Option = new ParamIndicators()
            {
                NameIndi = "EnveTop",
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.NORMAL,
                EnumPriceSeries = ParamIndicators.EnumPriceSeries.LONG,
                EnumMethodCalcultaion = ParamIndicators.EnumMethodCalcultaion.CLOSE,
                Period = 10,
                ColorIndi = Color.Red,
                Histogramma = false,
                OutLevel = false,
                Bars = false
            };
            // This name is the key that GetOptionToName uses in Calculation.
            sourceParamIndicators.NameField = "IndiEnvelopes";
            sourceParamIndicators.NameGroupBox = "Settings calculation";
            sourceParamIndicators.TypeField = EnumTypeField.LogicComboBox;
            this.SettingsIndicators.Add(sourceParamIndicators);

            // This flag is passed to PriceSeries with EnumPriceSeries to choose the source price
            // for the average.
            SetRule(new SettingItem<Boolean>() { NameField = "IsUseMainAppliedPrice", Option = true, NameGroupBox = "Source", TypeField = EnumTypeField.CheckBoxt });
            // Shift is limited to -2 to 2 and is passed to CalculationAverage as an int.
            SetRule(new SettingItem<Decimal>()
            {
                NameField = "Shift",
                Option = 0,
                NameGroupBox = "Source",
                TypeField = EnumTypeField.NumericUpDown,
                MaxValue = 2m,
                MinValue = -2m
            });

            // Deviation is in percent, from 0.01 to 30 with a default of 2, and sets how far the
            // bands lie from the average.
            SetRule(new SettingItem<Decimal>() { NameField = "Deviations", Option = 2, NameGroupBox = "Other", TypeField = EnumTypeField.NumericUpDown, MaxValue = 30, MinValue = 0.01m });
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

            #region Receiving settings

            // Получаем загруженные параметры из объекта настроек
            this.GetOption(settingIndicators);
            // Must equal the NameField registered in Init.
            ParamIndicators option = this.GetOptionToName<ParamIndicators>("Indi", "IndiEnvelopes");

            // The value is converted from decimal to double for the band arithmetic.
            double deviations = Convert.ToDouble(Settings.GetOption<Decimal>("Deviations"));
            bool isUseMainAppliedPrice = Convert.ToBoolean(Settings.GetOption<Boolean>("IsUseMainAppliedPrice"));
            // Convert.ToInt32 rounds fractional values to the nearest even integer, so 0.5 becomes
            // 0 and 1.5 becomes 2.
            int shift = Convert.ToInt32(Settings.GetOption<Decimal>("Shift"));
            #endregion

            // Удаление предыдущих расчетов
            this.OnRemoveLinesOutSeriesValues("main");

            // Ключ группы значения-линии осциллятора (и гистограммы) в выходном списке (индексе)
            const int kLineIndex = 0;
            // количество входящих свечей (индекс последней свечи)

            var iCount = seriesPrice.Close.Length - 1;

            // The full history is computed once; on later calls only the last candle is.
            if (CalcCountBars < IndexCalculateBar)
            {
                // рассчитываем новые свечи

                // линии индикатора и гистограммы не рассчитываются и не выводятся
                this.OnClearValueLineIndex(kLineIndex);

                // цикл расчета новых свечей
                for (int i = IndexCalculateBar; i <= iCount; i++)
                {
                    // The chosen price for candle i is stored before the average reads it through
                    // the external series.
                    this.TempCalc.series.AddValues(seriesPrice.PriceSeries(isUseMainAppliedPrice, option.EnumPriceSeries), i);

                    // The average type comes from the option, and the shift is passed to the
                    // average calculation.
                    this.TempCalc.average.CalculationAverage(option.EnumTypeMovingAverage, seriesPrice, i, option.Period, external: this.TempCalc.series, shift: shift);

                    // установка значения МА i-й свечи
                    this.SetValue(kLineIndex, CfgBelbeNor.EnumTypeLine.NORMAL, i, this.TempCalc.average.GetValue(i));
                    // Upper band is the MA times (1 + d/100). An MA of 100 with d = 2 gives 102.
                    this.SetValue(kLineIndex + 1, CfgBelbeNor.EnumTypeLine.UP, i, this.TempCalc.average.GetValue(i) * (1 + deviations / 100));
                    // Lower band is the MA times (1 - d/100). An MA of 100 with d = 2 gives 98,
                    // and the bands stay symmetric in percent.
                    this.SetValue(kLineIndex + 2, CfgBelbeNor.EnumTypeLine.DOWN, i, this.TempCalc.average.GetValue(i) * (1 - deviations / 100));
                }
            }
            else
            {
                // нет новых свечей

                // кол-во свечей больше кол-ва пропущенных от начала истории свечей 
                if (iCount >= IndexCalculateBar)
                {
                    // Lines 0 to 3 are cleared only at the last index; lines 0 to 2 are then
                    // rewritten for it.
                    this.OnClearValueLineIndex(kLineIndex, iCount);
                    this.OnClearValueLineIndex(1, iCount);
                    this.OnClearValueLineIndex(2, iCount);
                    this.OnClearValueLineIndex(3, iCount);

                    // расчет только последней (текущей) свечи
                    int i = iCount;

                    // The forming candle's price can still change, so its value and the average
                    // are recomputed.
                    this.TempCalc.series.AddValues(seriesPrice.PriceSeries(isUseMainAppliedPrice, option.EnumPriceSeries), i);

                    this.TempCalc.average.CalculationAverage(option.EnumTypeMovingAverage, seriesPrice, i, option.Period, external: this.TempCalc.series, shift: shift);

                    // установка значения МА последней свечи
                    this.SetValue(kLineIndex, CfgBelbeNor.EnumTypeLine.NORMAL, i, this.TempCalc.average.GetValue(i));
                    // The same band formula as the full pass keeps the last point consistent with
                    // history.
                    this.SetValue(kLineIndex + 1, CfgBelbeNor.EnumTypeLine.UP, i, this.TempCalc.average.GetValue(i) * (1 + deviations / 100));
                    this.SetValue(kLineIndex + 2, CfgBelbeNor.EnumTypeLine.DOWN, i, this.TempCalc.average.GetValue(i) * (1 - deviations / 100));
                }
            }

            // фиксация кол-ва рассчитанных свечей
            CalcCountBars = seriesPrice.Close.Length;
        }
        #endregion 
    }
}
