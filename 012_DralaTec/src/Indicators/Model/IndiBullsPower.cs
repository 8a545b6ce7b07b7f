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
    /// Индикатор силы быков (Bulls Power)
    /// </summary>
    [Serializable]
    public class IndiBullsPower : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiBullsPower() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiBullsPower(SerializationInfo info, StreamingContext context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            SettingItem<ParamIndicators> sourceParamIndicators = new SettingItem<ParamIndicators>();
            // Defaults match the bears indicator: close-to-close method, period 13, a red normal
            // line, no histogram, levels or bars.
            sourceParamIndicators.Option = new ParamIndicators()
            {
                NameIndi = "IndiBullsPower",
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.NORMAL,
                EnumMethodCalcultaion = ParamIndicators.EnumMethodCalcultaion.CLOSE_CLOSE,
                Period = 13,
                ColorIndi = Color.Red,
                Histogramma = false,
                OutLevel = false,
                Bars = false
            };
            // This name is the key Calculation looks up with GetOptionToName; both must change
            // together.
            sourceParamIndicators.NameField = "IndiBullsPower";
            sourceParamIndicators.NameGroupBox = "Settings calculation";
            sourceParamIndicators.TypeField = EnumTypeField.LogicComboBox;
            this.SettingsIndicators.Add(sourceParamIndicators);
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
            // Must equal the NameField registered in Init, or no saved option is found.
            ParamIndicators option = this.GetOptionToName<ParamIndicators>("Indi", "IndiBullsPower");
            // Удаление предыдущих расчетов
            this.OnRemoveLinesOutSeriesValues("main");


            // Ключ группы значения-линии осциллятора (и гистограммы) в выходном списке (индексе)
            const int kLineIndex = 0;
            // количество входящих свечей (индекс последней свечи)

            var iCount = seriesPrice.Close.Length - 1;

            // The full pass runs from IndexCalculateBar to the last candle until candles have been
            // counted; later calls fall through to the single-candle branch.
            if (CalcCountBars < IndexCalculateBar)
            {

                // линии индикатора и гистограммы не рассчитываются и не выводятся
                this.OnClearValueLineIndex(kLineIndex);

                // цикл расчета новых свечей
                for (double i = IndexCalculateBar; i <= iCount; i++)
                {
                    // Bulls power is built from the High series rather than Close, so the High of
                    // candle i is added before it is read back.
                    this.TempCalc.series.AddValues(seriesPrice.High, i);
                    // Maximum over the last Period candles ending at i; the result lands in
                    // CalcMax.maxValue.
                    this.CalcMax.CalculationMax(option.EnumMethodCalcultaion, seriesPrice, i, option.Period);
                    // High minus the period maximum is zero or negative. For example, a high of 98
                    // against a 13-candle maximum of 100 gives -2.
                    double value = this.TempCalc.series.GetValue(i) - this.CalcMax.maxValue;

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
                    // Only the last index of lines 0 to 3 is cleared, so history stays and the
                    // forming candle is redrawn.
                    this.OnClearValueLineIndex(kLineIndex, iCount);
                    this.OnClearValueLineIndex(1, iCount);
                    this.OnClearValueLineIndex(2, iCount);
                    this.OnClearValueLineIndex(3, iCount);

                    // расчет только последней (текущей) свечи
                    double i = iCount;

                    // The high of the forming candle can move, so it is re-added and the value
                    // recomputed on each call.
                    this.TempCalc.series.AddValues(seriesPrice.High, i);
                    this.CalcMax.CalculationMax(option.EnumMethodCalcultaion, seriesPrice, i, option.Period);
                    double value = this.TempCalc.series.GetValue(i) - this.CalcMax.maxValue;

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
