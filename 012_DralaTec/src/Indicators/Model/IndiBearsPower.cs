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
    /// Индикатор силы медведей (Bears Power)
    /// </summary>
    [Serializable]
    public class IndiBearsPower : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiBearsPower() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiBearsPower(SerializationInfo info, StreamingContext context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            SettingItem<ParamIndicators> sourceParamIndicators = new SettingItem<ParamIndicators>();
            // Defaults for the single calculation line: close-to-close method over 13 candles,
            // drawn as a normal red line with no histogram, levels or bars.
            sourceParamIndicators.Option = new ParamIndicators()
            {
                NameIndi = "IndiBearsPower",
                EnumTypeLine = CfgBelbeNor.EnumTypeLine.NORMAL,
                EnumMethodCalcultaion = ParamIndicators.EnumMethodCalcultaion.CLOSE_CLOSE,
                Period = 13,
                ColorIndi = Color.Red,
                Histogramma = false,
                OutLevel = false,
                Bars = false
            };
            // The field name is also the key that Calculation passes to GetOptionToName, so
            // renaming it here without renaming it there would make the lookup miss.
            sourceParamIndicators.NameField = "IndiBearsPower";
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
            // The name must match the NameField set in Init; the returned option supplies the
            // method, period and line type for every candle below.
            ParamIndicators option = this.GetOptionToName<ParamIndicators>("Indi", "IndiBearsPower");
            // Удаление предыдущих расчетов
            this.OnRemoveLinesOutSeriesValues("main");


            // Ключ группы значения-линии осциллятора (и гистограммы) в выходном списке (индексе)
            const int kLineIndex = 0;
            // количество входящих свечей (индекс последней свечи)

            var iCount = seriesPrice.Close.Length - 1;

            // While fewer candles have been counted than the first calculable index, the whole
            // history from IndexCalculateBar to the last candle is computed; otherwise only the
            // last candle is recomputed.
            if (CalcCountBars < IndexCalculateBar)
            {
                // рассчитываем новые свечи

                // линии индикатора и гистограммы не рассчитываются и не выводятся
                this.OnClearValueLineIndex(kLineIndex);

                // цикл расчета новых свечей
                for (double i = IndexCalculateBar; i <= iCount; i++)
                {
                    // The close of candle i is fed in before the minimum is taken, so GetValue(i)
                    // below reads this candle's close.
                    this.TempCalc.series.AddValues(seriesPrice.Close, i);
                    // Minimum over the last Period candles ending at i, by the chosen method; the
                    // result is read from CalcMin.minValue.
                    this.CalcMin.CalculationMin(option.EnumMethodCalcultaion, seriesPrice, i, option.Period);
                    // Bears power as coded is close minus the period minimum, so it is zero or
                    // positive. For example, a close of 105 against a 13-candle minimum of 100
                    // gives 5.
                    double value = this.TempCalc.series.GetValue(i) - this.CalcMin.minValue;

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
                    // Lines 0 to 3 are cleared at the last index only, so the current candle's
                    // value is replaced while earlier candles keep theirs.
                    this.OnClearValueLineIndex(kLineIndex, iCount);
                    this.OnClearValueLineIndex(1, iCount);
                    this.OnClearValueLineIndex(2, iCount);
                    this.OnClearValueLineIndex(3, iCount);

                    // расчет только последней (текущей) свечи
                    double i = iCount;

                    // The current candle is recomputed on every tick because its close can still
                    // change before the candle completes.
                    this.TempCalc.series.AddValues(seriesPrice.Close, i);
                    this.CalcMin.CalculationMin(option.EnumMethodCalcultaion, seriesPrice, i, option.Period);
                    double value = this.TempCalc.series.GetValue(i) - this.CalcMin.minValue;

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
