using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.BaseClass;

namespace DralaTec.Indicators
{
  /// <summary>
  /// Вспомогательный класс для индикатора
  /// </summary>
  public class ParamIndicators
  {

    /// <summary>
    /// Возможные методы вычисления
    /// </summary>
    public enum EnumMethodCalcultaion
    {
      Simple,
      Exponential,
      Smoothed,
      LinearWeighted,
      VolumeWeighted,
      Line,
      SMA = Simple,
    }

    /// <summary>
    /// Индикатор на графике цены или в отдельной панели
    /// </summary>
    public enum EnumIndicators
    {
      IndicatorOnPrice,
      IndicatorNotOnPrice,
    }

    /// <summary>
    /// Вид параметра индикатора и вид его значения
    /// </summary>
    public enum LineSettingType
    {
      Period,
      Color,
      PeriodPercentK,
      PeriodPercentD,
      Slowing,
      TypeMA,
      Thickness,
      PriceMethodCalculation,
    }

    public enum SettingsVar
    {
      Int,
      ColorStyleLine,
      EnumMethodCalcultaion,
      EnumPriceSeries,
    }

    /// <summary>
    /// Цена свечи, к которой привязана линия индикатора
    /// </summary>
    public enum CandleElementType
    {
      Low,
    }

    /// <summary>
    /// Типы цен
    /// </summary>
    public enum EnumPriceSeries
    {
      Close,
      Open,
      High,
      Low,
      Median,
      Typical,
      Volume,
      /// <summary>
      /// (2 * Close + High + Low) / 4
      /// </summary>
      Weighted,
      CandlesClose = Close,
      CandlesMedian = Median,
    }

    /// <summary>
    /// Список видов цен для выбора в настройках индикатора
    /// </summary>
    public static List<object> GetPriceList()
    {
      return EnumPriceSeriesList.Cast<object>().ToList();
    }

    public static List<EnumMethodCalcultaion> EnumMethodCalcultaionList = new List<EnumMethodCalcultaion>
    {
      EnumMethodCalcultaion.Simple,
      EnumMethodCalcultaion.Exponential,
      EnumMethodCalcultaion.Smoothed,
      EnumMethodCalcultaion.LinearWeighted,
      EnumMethodCalcultaion.VolumeWeighted
    };

    public static List<EnumPriceSeries> EnumPriceSeriesList = new List<EnumPriceSeries>
    {
      EnumPriceSeries.Close,
      EnumPriceSeries.Open,
      EnumPriceSeries.High,
      EnumPriceSeries.Low,
      EnumPriceSeries.Median,
      EnumPriceSeries.Typical
    };

    /// <summary>
    /// Запустить перерасчет индикатора
    /// </summary>
    /// <param name="seriesPrice">Инструмент</param>
    /// <param name="settingIndicators">настройки индикатора</param>
    /// <param name="period">период</param>
    public static void Execute(ICandlesSeries seriesPrice, SettingLines settingIndicators, int period)
    {
      var series = GetSeriesFromTypeSeries(seriesPrice, settingIndicators);
      switch (settingIndicators.MethodCalculation)
      {
        case EnumMethodCalcultaion.Exponential:
          Ema(settingIndicators.GetValueForLine("Line1"), period, series, 0);
          break;
        case EnumMethodCalcultaion.Simple:
          Sma(settingIndicators.GetValueForLine("Line1"), period, series, 0);
          break;
        case EnumMethodCalcultaion.Smoothed:
          Smma(settingIndicators.GetValueForLine("Line1"), period, series, 0);
          break;
        case EnumMethodCalcultaion.VolumeWeighted:
          Vwma(settingIndicators.GetValueForLine("Line1"), period, series, 0, EtsHelper.GetVolume(seriesPrice));
          break;
        // LinearWeighted and any unlisted value both go to Lwma.
        default:
          Lwma(settingIndicators.GetValueForLine("Line1"), period, series, 0);
          break;
      }
    }

    /// <summary>
    /// Получить данные для укзанного инструмента
    /// </summary>
    /// <param name="seriesPrice">Отдать выбранный ряд для указанного тикера</param>
    /// <param name="settingIndicators">отдать тип ответа</param>
    /// <returns></returns>
    public static List<double> GetSeriesFromTypeSeries(ICandlesSeries seriesPrice, SettingLines settingIndicators)
    {
      return GetSeriesFromTypeSeries(seriesPrice, settingIndicators.TypePriceSeries);
    }

    /// <summary>
    /// Получить данные для укзанного инструмента
    /// </summary>
    /// <param name="seriesPrice">Отдать выбранный ряд для указанного тикера</param>
    /// <param name="settingIndicators">отдать тип ответа</param>
    /// <returns></returns>
    public static List<double> GetSeriesFromTypeSeries(ICandlesSeries seriesPrice, EnumPriceSeries settingIndicators)
    {
      switch (settingIndicators)
      {
        case EnumPriceSeries.Close:
          return seriesPrice.Close;
        case EnumPriceSeries.Open:
          return seriesPrice.Open;
        case EnumPriceSeries.High:
          return seriesPrice.High;
        case EnumPriceSeries.Low:
          return seriesPrice.Low;
        case EnumPriceSeries.Median:
          return seriesPrice.Median;
        case EnumPriceSeries.Typical:
          return seriesPrice.Typical;
        // An undefined enum value returns null, and callers then fail when they index it.
        default:
          return null;
      }
    }

    /// <summary>
    /// Произвести вычисления индикатора
    /// </summary>
    /// <param name="settingIndicators">Примененные настройки</param>
    /// <param name="period">Период, за который вести расчет</param>
    /// <param name="series">Инструмент</param>
    /// <param name="volume"></param>
    public static void CalculationMa(SettingLines settingIndicators, int period, List<double> series, List<double> volume = null)
    {
      // The volume argument is dropped here, and the shift is always 0.
      CalculationMa(settingIndicators.MethodCalculation, settingIndicators.GetValueForLine("Line1"), period, series, 0);
    }

    /// <summary>
    /// Произвести вычисления по определенному инструменту
    /// </summary>
    /// <param name="method">Метод</param>
    /// <param name="array">Присобачить индикатор к этому массиву</param>
    /// <param name="period">Период для рассчета</param>
    /// <param name="currentSeries">указанный инструмент</param>
    /// <param name="shift"></param>
    public static void CalculationMa(EnumMethodCalcultaion method, List<double> array, int period, List<double> currentSeries, int shift)
    {
      switch (method)
      {
        case EnumMethodCalcultaion.Exponential:
          Ema(array, period, currentSeries, shift);
          break;
        case EnumMethodCalcultaion.Simple:
          Sma(array, period, currentSeries, shift);
          break;
        case EnumMethodCalcultaion.Smoothed:
          Smma(array, period, currentSeries, shift);
          break;
        case EnumMethodCalcultaion.LinearWeighted:
          Lwma(array, period, currentSeries, shift);
          break;
        // VolumeWeighted has no branch here and writes nothing, because this overload has no
        // volume list.
        default:
          return;
      }
    }

    /// <summary>
    /// Установить величину
    /// </summary>
    /// <param name="array"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    /// <param name="i"></param>
    /// <param name="value"></param>
    public static bool SetValue(IList<double> array, List<double> currentSeries, int shift, int i, double value)
    {
      if (array != null && shift + i < currentSeries.Count && (!double.IsNaN(currentSeries[shift + i])))
        array[shift + i] = value;
      else return false;
      return true;
    }

    /// <summary>
    /// Следующий Величина сдвига
    /// </summary>
    /// <param name="period">Выбранный period</param>
    /// <param name="currentSeries">Текущий ряд</param>
    /// <param name="shift">Выбранный Отступ</param>
    /// <returns></returns>
    public static int AddShift(int period, List<double> currentSeries, int shift)
    {
      return currentSeries.Count - period - shift;
    }

    /// <summary>
    /// Вычислить индикатор simple Moving Average
    /// </summary>
    /// <param name="array"></param>
    /// <param name="period"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    public static void Sma(IList<double> array, int period, List<double> currentSeries, int shift)
    {
      // The last window ends at maxIndexArray, so with shift 0 only the final element is
      // recomputed from scratch and every later index is rolled forward. Example: Count 100,
      // period 10, shift 0 gives maxIndexArray 89.
      var maxIndexArray = AddShift(period, currentSeries, shift) - 1;
      if (maxIndexArray < 0)
        maxIndexArray = 0;

      // A start index below zero means there are fewer than period values before maxIndexArray, so
      // the seed becomes NaN instead of reading a negative index.
      double start = maxIndexArray - (period - 1) >= 0 ? currentSeries[maxIndexArray - (period - 1)] : double.NaN;
      double end = currentSeries[maxIndexArray];
      double temp;
      if (double.IsNaN(start) || double.IsNaN(end) || (maxIndexArray - (period - 1)) < 0)
      {
        temp = double.NaN;
      }
      else
      {
        // The seed begins with the oldest value in the window and the loop adds the remaining
        // period - 1 values. Example: period 3 at index 89 sums indexes 87, 88 and 89.
        temp = start;
        for (int i = maxIndexArray - (period - 2); i <= maxIndexArray; ++i)
          temp += currentSeries[i];
        temp = temp / period;
      }
      // SetValue returns false when array is null, when shift + i is past the end of the series or
      // the source value there is NaN, and this stops the whole pass, not just the current bar.
      if (!SetValue(array, currentSeries, shift, maxIndexArray, temp)) return;

      for (var i = maxIndexArray + 1; i < currentSeries.Count; ++i)
      {
        // Only the element that enters the window and the one that leaves it are checked.
        if (double.IsNaN(temp) || double.IsNaN(currentSeries[i - period]) || double.IsNaN(currentSeries[i]))
        {
          temp = double.NaN;
        }
        else
          temp = temp + currentSeries[i] / (double)period - currentSeries[i - period] / (double)period;
        if (!SetValue(array, currentSeries, shift, i, temp)) return;
      }
    }

    /// <summary>
    /// Вычислить индикатор Exponential Moving Average
    /// </summary>
    /// <param name="array"></param>
    /// <param name="period"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    public static void Ema(IList<double> array, int period, List<double> currentSeries, int shift)
    {
      // Smoothing factor. Example: period 9 gives k = 2 / 10 = 0.2.
      var k = 2.0 / (period + 1.0);
      var maxIndexArray = AddShift(period, currentSeries, shift);
      // The floor of 2 keeps maxIndexArray - 2 from going negative in the two writes below. A
      // one-bar series has no second bar to read and leaves the result empty.
      if (maxIndexArray < 2)
        maxIndexArray = 2;
      if (maxIndexArray > currentSeries.Count)
        return;
      // This skips leading NaN values. If every value from this point on is NaN, the loop runs
      // past the end of the list and throws.
      while (double.IsNaN(currentSeries[maxIndexArray - 1]))
        ++maxIndexArray;

      double temp = currentSeries[maxIndexArray - 1];
      // The seed at maxIndexArray - 2 takes the value from maxIndexArray - 1, so the next step
      // writes the same number again, because the difference is zero.
      if (!SetValue(array, currentSeries, shift, maxIndexArray - 2, temp)) return;
      temp = (currentSeries[maxIndexArray - 1] - temp)*k + temp;
      if (!SetValue(array, currentSeries, shift, maxIndexArray - 1, temp)) return;

      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(currentSeries[i]) || double.IsNaN(temp))
        {
          temp = double.NaN;
        }
        else
          temp = (currentSeries[i] - temp)*k + temp;
        if (!SetValue(array, currentSeries, shift, i, temp)) return;
      }
    }

    /// <summary>
    /// Вычислить индикатор Smoothed Moving Average
    /// </summary>
    /// <param name="array"></param>
    /// <param name="period"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    public static void Smma(IList<double> array, int period, List<double> currentSeries, int shift)
    {
      // For Smma, maxIndexArray is the index of the first smoothed bar. The seed average is
      // written one position earlier, at maxIndexArray - 1.
      var maxIndexArray = AddShift(period, currentSeries, shift);
      if (maxIndexArray < 2)
        maxIndexArray = 2;
      // The seed window must start at the first bar at the earliest; a series shorter than the
      // window leaves the result empty.
      if (maxIndexArray < period)
        maxIndexArray = period;
      if (maxIndexArray > currentSeries.Count)
        return;
      // This skips forward only while the window's first element is NaN.
      while (double.IsNaN(currentSeries[maxIndexArray - period]))
        ++maxIndexArray;

      //---- calculate first visible value
      double start = 0;
      // The seed is a plain average of the period values just before maxIndexArray. A NaN inside
      // the window makes the seed NaN, and SetValue then writes it only if the source at that
      // index is not NaN.
      for (var i = 0; i < period; ++i)
        start += currentSeries[maxIndexArray - period + i];

      double temp = start/period;
      if (!SetValue(array, currentSeries, shift, maxIndexArray-1, temp)) return;

      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(temp))
        {
          temp = double.NaN;
        }
        else
          temp = ((period - 1)*temp + currentSeries[i]) / period;
        if (!SetValue(array, currentSeries, shift, i, temp)) return;
      }
    }

    /// <summary>
    /// Вычислить индикатор Linear Weighted Moving Average
    /// </summary>
    /// <param name="array"></param>
    /// <param name="period"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    public static void Lwma(IList<double> array, int period, List<double> currentSeries, int shift)
    {
      double weight = 0;
      // Every bar from maxIndexArray onward is fully recomputed. There is no rolling state, so the
      // cost is period work per bar.
      var maxIndexArray = AddShift(period, currentSeries, shift) - 1;
      if (maxIndexArray < period - 1)
        maxIndexArray = period - 1;

      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        double summa = 0;
        weight = 0;
        // Weights run from 1 for the oldest bar to period for the newest. Example: period 3 over
        // values a, b, c gives (1a + 2b + 3c) / 6. The first bar is period - 1, where the first full
        // window ends.
        for (var j = period - 1; j >= 0; --j)
        {
          if (double.IsNaN(currentSeries[i - j]))
          {
            summa = double.NaN;
            break;
          }
          weight += (period - j)*currentSeries[i - j];
          summa += (period - j);
        }
        // The sum of weights is zero only when period <= 0, so that case yields NaN instead of a
        // division by zero.
        summa = double.IsNaN(summa) || summa == 0 ? double.NaN : weight/summa;
        if (!SetValue(array, currentSeries, shift, i, summa)) return;
      }
    }

    /// <summary>
    /// Вычислить индикатор Volume Weighted Moving Average
    /// 
    /// </summary>
    /// <param name="array"></param>
    /// <param name="period"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    /// <param name="volume"></param>
    public static void Vwma(IList<double> array, int period, List<double> currentSeries, int shift, List<double> volume)
    {
      // Unlike Sma and Lwma there is no - 1 here, so maxIndexArray starts one bar later for the
      // same shift.
      var maxIndexArray = AddShift(period, currentSeries, shift);
      if (maxIndexArray < period - 1)
        maxIndexArray = period - 1;

      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        double sum = 0, divider = 0;
        // The window needs i >= period - 1. The volume list must be at least as long as
        // currentSeries, because it is indexed with the same positions.
        for (var j = i - period + 1; j <= i; ++j)
        {
          if (double.IsNaN(currentSeries[j]) || double.IsNaN(volume[j]))
          {
            sum = double.NaN;
            break;
          }
          sum += currentSeries[j]*volume[j];
          divider += volume[j];
        }
        // A window whose volume sums to zero gives NaN, not infinity.
        sum = double.IsNaN(sum) || divider == 0 ? double.NaN : sum/divider;
        if (!SetValue(array, currentSeries, shift, i, sum)) return;
      }
    }

    /// <summary>
    /// Установить максимальное значение для периода
    /// </summary>
    /// <param name="array"></param>
    /// <param name="period"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    public static void GetMaxValueForPeriod(List<double> array, int period, List<double> currentSeries, int shift)
    {
      var maxIndexArray = AddShift(period, currentSeries, shift);
      if (maxIndexArray < period - 1)
        maxIndexArray = period - 1;

      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        // The search starts from double.MinValue so any real value replaces it. With period <= 0
        // the inner loop never runs and MinValue itself gets written.
        double sum = double.MinValue;
        for (var j = i - period + 1; j <= i; ++j)
        {
          if (double.IsNaN(currentSeries[j]))
          {
            sum = double.NaN;
            break;
          }
          if (sum < currentSeries[j])
            sum = currentSeries[j];
        }
        if (!SetValue(array, currentSeries, shift, i, sum))
          return;
      }
    }

    /// <summary>
    /// Установить минимальное значение для периода
    /// </summary>
    /// <param name="array"></param>
    /// <param name="period"></param>
    /// <param name="currentSeries"></param>
    /// <param name="shift"></param>
    public static void GetMinValueForPeriod(List<double> array, int period, List<double> currentSeries, int shift)
    {
      var maxIndexArray = AddShift(period, currentSeries, shift);
      if (maxIndexArray < period - 1)
        maxIndexArray = period - 1;

      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        // The search starts from double.MaxValue, the mirror of the maximum search. A period <= 0
        // writes MaxValue.
        double sum = double.MaxValue;
        for (var j = i - period + 1; j <= i; ++j)
        {
          if (double.IsNaN(currentSeries[j]))
          {
            sum = double.NaN;
            break;
          }
          if (sum > currentSeries[j])
            sum = currentSeries[j];
        }
        if (!SetValue(array, currentSeries, shift, i, sum))
          return;
      }
    }

    /// <summary>
    /// Берем одну строку.Если в точке анализа ее величина боль&gt;, чем вторая строки то устанавливаем на графике
    /// <param name="firstSource">Источник данных</param>
    /// <param name="secondSource">Число c которым нужно сравнить</param>
    /// <param name="currentSeries">Куда записываем Result</param>
    /// <param name="firstValue">Начиная с Какой точки анализировать</param>
    /// </summary>
    public static void GetIncreaseSeriesWithSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue)
    {
      // A period of 0 means firstValue alone sets how many trailing bars are rewritten. Example:
      // Count 50, firstValue 5 starts at index 45.
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(secondSource[i]))
          temp = double.NaN;
        else
          temp = firstSource[i] >= secondSource[i] ? firstSource[i] : double.NaN;
        // The result is written into currentSeries, and SetValue checks the old value there. A NaN
        // already stored at i stops the pass, so gaps left by an earlier run block later writes.
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }

    /// <summary>
    /// Берем одну строку.Если в точке анализа ее величина боль&gt;, чем вторая строки то устанавливаем на графике
    /// </summary>
    /// <param name="firstSource">Источник данных</param>
    /// <param name="value">Число c которым нужно сравнить</param>
    /// <param name="currentSeries"></param>
    /// <param name="firstValue">Начиная с Какой точки анализировать</param>
    public static void GetIncreaseSeriesWithValue(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
    {
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(value))
          temp = double.NaN;
        else
          temp = firstSource[i] >= value ? firstSource[i] : double.NaN;
        // The same gap rule applies: an existing NaN in currentSeries ends the loop early.
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }

    /// <summary>
    /// Берем одну строку. Если в точке анализа ее величина не больше, чем вторая строка, то устанавливаем на графике
    /// </summary>
    /// <param name="firstSource">Источник данных</param>
    /// <param name="secondSource">С чем сравнить</param>
    /// <param name="currentSeries">Куда записываем Result</param>
    /// <param name="firstValue">Начиная с Какой точки анализировать</param>
    public static void GetDecreaseSeriesWithSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue)
    {
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(secondSource[i]))
          temp = double.NaN;
        else
          temp = firstSource[i] <= secondSource[i] ? firstSource[i] : double.NaN;
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }

    /// <summary>
    /// Берем одну строку. Если в точке анализа ее величина не больше указанного числа, то устанавливаем на графике
    /// </summary>
    /// <param name="firstSource">Источник данных</param>
    /// <param name="value">С чем сравнить</param>
    /// <param name="currentSeries">Куда записываем Result</param>
    /// <param name="firstValue">Начиная с Какой точки анализировать</param>
    public static void GetDecreaseSeriesWithSeries(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
    {
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(value))
          temp = double.NaN;
        else
          temp = firstSource[i] <= value ? firstSource[i] : double.NaN;
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }

    /// <summary>
    /// Первый ряд - Второй ряд - результат в первом ряду
    /// </summary>
    /// <param name="firstSource">Источник данных</param>
    /// <param name="secondSource">откуда вычитать</param>
    /// <param name="currentSeries">Куда записываем Result</param>
    /// <param name="firstValue">Начиная с Какой точки анализировать</param>
    /// <param name="isAbs">Если настройка включена, то результат будет используем абсолютные значения, иначе - простая арифметическая разность.</param>
    public static void GetMinusSeriesFromSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue, bool isAbs = false)
    {
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(secondSource[i]))
          temp = double.NaN;
        else
          temp = isAbs ? Math.Abs(firstSource[i] - secondSource[i]) : firstSource[i] - secondSource[i];
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }

    /// <summary>
    /// Первый ряд - Второй ряд - результат в первом ряду
    /// </summary>
    /// <param name="firstSource">Источник данных</param>
    /// <param name="value">откуда вычитать</param>
    /// <param name="currentSeries">Куда записываем Result</param>
    /// <param name="firstValue">Начиная с Какой точки анализировать</param>
    public static void GetMinusSeriesFromSeries(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
    {
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(value))
          temp = double.NaN;
        else
          temp = firstSource[i] - value;
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }

    /// <summary>
    /// Первый ряд + Второй ряд - результат в первом ряду
    /// </summary>
    /// <param name="firstSource">Источник данных</param>
    /// <param name="secondSource">Добавляем второй ряд</param>
    /// <param name="currentSeries">Куда записываем Result</param>
    /// <param name="firstValue">Начиная с Какой точки анализировать</param>
    public static void GetSumSeriesFromSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue)
    {
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(secondSource[i]))
          temp = double.NaN;
        else
          temp = firstSource[i] + secondSource[i];
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }

    /// <summary>
    /// Первый ряд + Второй ряд - результат в первом ряду
    /// </summary>
    /// <param name="firstSource">Источник данных</param>
    /// <param name="value">Добавляем второй ряд</param>
    /// <param name="currentSeries">Куда записываем Result</param>
    /// <param name="firstValue">Начинаем с Какой точки анализировать</param>
    public static void GetSumSeriesFromSeries(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
    {
      var maxIndexArray = AddShift(0, currentSeries, firstValue);
      if (maxIndexArray < 0)
        maxIndexArray = 0;
      double temp;
      for (var i = maxIndexArray; i < currentSeries.Count; ++i)
      {
        if (double.IsNaN(firstSource[i]) || double.IsNaN(value))
          temp = double.NaN;
        else
          temp = firstSource[i] + value;
        if (!SetValue(currentSeries, currentSeries, 0, i, temp))
          return;
      }
    }
  }
}
