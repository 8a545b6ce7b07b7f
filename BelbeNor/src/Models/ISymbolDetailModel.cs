namespace BelbeNor.Models
{
    /// <summary>
    /// Параметры инструмента для тестирования на истории: шаг и стоимость шага, лот, ГО, комиссия.
    /// </summary>
    public interface ISymbolDetailModel
    {
        string Symbol { get; set; }
        string ClassCode { get; set; }
        bool IsPercnetsComission { get; set; }
        int Slipping { get; set; }
        double Comission { get; set; }
        int Qoutation { get; set; }
        string TypeFormat { get; set; }
        string NamePlaceStorages { get; set; }
        string TypeInstrument { get; set; }
        string ShortName { get; set; }
        double MinStep { get; set; }
        double PointCost { get; set; }
        double LotSize { get; set; }
        int Accuracy { get; set; }
        double GoForTest { get; set; }
    }
}
