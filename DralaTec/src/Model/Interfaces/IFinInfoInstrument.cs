using System.Collections.Generic;
using DralaTec.ScanerModel;
using BelbeNor.BaseClass;
using BelbeNor.CommonSettings.Trading;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;

namespace DralaTec.Model.Interfaces
{
    /// <summary>
    /// Read-only view of one instrument for a script: quotes, candles at the base and compressed
    /// timeframes, scanner tables and charts, and the account it trades under. Scanner tables 1 to
    /// 8 and charts 1 to 4 are fixed slots, not a growable list.
    /// </summary>
    public interface IFinInfoInstrument
    {
    /// <summary>
    /// Модель комиссий применяемая к инструментам
    /// </summary>
    IComissionSettingModel Comission { get; }
    /// <summary>
    /// Код инструмента
    /// </summary>
    string Seccode { get; }
    /// <summary>
    /// Класс инструмента
    /// </summary>
    string ClassCode { get; }
    /// <summary>
    /// проскальзывание
    /// когда заявка выставлена по текущим котировкам - мы "проскальзываем" через указанное количество котировок,
    /// а когда по анализу среза котировок и времени life order мы понимаем, что заявка просрочена, то убираем 
    /// величину проскальзывания прежде чем оценить, что еще можно взять и выставляем заявку с новыми котировками
    /// </summary>
    int Slippage { get; }
    /// <summary>
    /// Количество знакомест после запятой
    /// </summary>
    int Qoutation { get; }
    /// <summary>
    /// Серия свеч для данного тайма фрейма
    /// </summary>
    ICandlesSeries Candles { get; }
    /// <summary>
    /// Серия свеч компресии (меньше таймфрейма скрина)
    /// </summary>
    ICandlesSeries CandlesCompress { get; }
    /// <summary>
    /// котировки покупок
    /// </summary>
    List<IGlassQuotation> QuotationsBuy { get; }
    /// <summary>
    /// котировки продаж
    /// </summary>
    List<IGlassQuotation> QuotationsSell { get; }
    /// <summary>
    /// Метка утс в utc формате
    /// </summary>
    System.DateTime LastTimeUpdateGlassUtc { get; }
    /// <summary>
    /// Метка утс отправка запроса локальная
    /// </summary>
    System.DateTime SendTimeUpdateGlassLocal { get; }
    /// <summary>
    /// Метка утс получения ответа по фьючерсам
    /// </summary>
    System.DateTime AnswerTimeUpdateGlassLocal { get; }
    /// <summary>
    /// Все сделки MaxTickCount определенного тайм фрейма
    /// </summary>
    List<CandleModel> AllTrades { get; }
    /// <summary>
    /// Период таймфрейма
    /// </summary>
    int PeriodTimeFrameSource { get; }
    /// <summary>
    /// Период таймфрейма компресии
    /// </summary>
    int PeriodTimeFrameDecompress { get; }
    /// <summary>
    /// тип таймфрейма
    /// </summary>
    string TypeTimeFrameSource { get; }
    /// <summary>
    /// тип таймфрейма компресии
    /// </summary>
    string TypeTimeFrameDecompress { get; }

    /// <summary>
    /// Входные параметры сканера
    /// </summary>
    List<ScanerParamModel> ScanerParamList { get; }

    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable { get; }
    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable2 { get; }

    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable3 { get; }

    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable4 { get; }

    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable5 { get; }

    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable6 { get; }

    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable7 { get; }

    /// <summary>
    /// перечень выводимых значений на скрин
    /// </summary>
    List<RowTableScaner> ScanerRowTable8 { get; }

    /// <summary>
    /// модель данных графика 1
    /// </summary>
    ScanerColChartModel ScanerColChartModel1 { get; }

    /// <summary>
    /// модель данных графика 2
    /// </summary>
    ScanerColChartModel ScanerColChartModel2 { get; }

    /// <summary>
    /// модель данных графика 3
    /// </summary>
    ScanerColChartModel ScanerColChartModel3 { get; }
    /// <summary>
    /// модель данных графика 4
    /// </summary>
    ScanerColChartModel ScanerColChartModel4 { get; }

    /// <summary>
    /// Инструмент
    /// </summary>
    ISecurity Security { get; }
    /// <summary>
    /// Код счета
    /// </summary>
    string Account { get; }
    /// <summary>
    /// Код клиента
    /// </summary>
    string ClientCode { get; }

    /// <summary>
    /// Для компресии - получить номер бара Large Timeframe по текущему бару Samll Time frame
    /// </summary>
    /// <param name="bar">Бар Small TimeFrame</param>
    /// <param name="shift">сдвиг для самого мелкого TF - как правило указывать 1, так как по нему только закрытые бары</param>
    /// <returns></returns>
    int GetNumberCandleBigFrame(int bar, int shift);

    /// <summary>
    /// Для сканера: класс и код инструмента, стратегия и таймфрейм запроса свечей, свечи,
    /// полученные по запросу, и строки таблиц 1..4
    /// </summary>
    string Mfc { get; }
    string Sec { get; }
    string StratMFC { get; set; }
    int Tf { get; set; }
    ICandlesSeries CollectionCandles { get; set; }
    List<RowTableScaner> TableScanerRow { get; }
    List<RowTableScaner> TableScanerRow2 { get; }
    List<RowTableScaner> TableScanerRow3 { get; }
    List<RowTableScaner> TableScanerRow4 { get; }
    }
}
