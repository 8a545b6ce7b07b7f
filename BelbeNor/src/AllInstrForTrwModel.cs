using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BelbeNor.Table;

namespace BelbeNor
{
    /// <summary>
    /// Инструмент (или класс инструментов) из общего списка подключения: код, параметры для
    /// таблицы инструментов и доступные инструменты класса.
    /// </summary>
    [Serializable]
    public class AllInstrForTrwModel : ViewModelBase
    {
        [NonSerialized]
        private ISecurity _currentParam;
        private ObservableCollection<AvalibleInstrumentsModel> _securityCodes;
        private bool _avalible;
        private bool _isSelecetd;

        public string ClassCode { get; set; }

        public string SecCode { get; set; }

        public string SecName { get; set; }

        public string ShortName { get; set; }

        /// <summary>
        /// Класс, код и точность одной строкой
        /// </summary>
        public string SecClassCode { get; set; }

        /// <summary>
        /// Текст первой колонки таблицы инструментов
        /// </summary>
        public string FirtsColGridTrw { get; set; }

        public int Decimals { get; set; }

        public bool IsOption { get; set; }

        public DateTime DataTill { get; set; }

        public double StepPrice { get; set; }

        /// <summary>
        /// Инструмент выбран в список доступных
        /// </summary>
        public bool Avalible
        {
            get { return _avalible; }
            set { Set(ref _avalible, value); }
        }

        public bool IsSelecetd
        {
            get { return _isSelecetd; }
            set { Set(ref _isSelecetd, value); }
        }

        /// <summary>
        /// Текущие параметры инструмента от коннектора
        /// </summary>
        [XmlIgnore]
        public ISecurity CurrentParam
        {
            get { return _currentParam; }
            set { _currentParam = value; }
        }

        /// <summary>
        /// Лимит по деньгам для инструмента
        /// </summary>
        public LimitMoneyTrw LimitMoney { get; set; }

        /// <summary>
        /// Доступные инструменты класса
        /// </summary>
        public ObservableCollection<AvalibleInstrumentsModel> SecurityCodes
        {
            get { return _securityCodes; }
            set { Set(ref _securityCodes, value); }
        }

        /// <summary>
        /// Инструменты класса
        /// </summary>
        public List<AllInstrForTrwModel> instrForTrwModels { get; set; }
    }

    /// <summary>
    /// Инструмент класса в дереве инструментов подключения
    /// </summary>
    [Serializable]
    public class InstrForTrwModel : AllInstrForTrwModel
    {
    }

    /// <summary>
    /// Лимит по деньгам строки дерева инструментов
    /// </summary>
    [Serializable]
    public class LimitMoneyTrw
    {
    }
}
