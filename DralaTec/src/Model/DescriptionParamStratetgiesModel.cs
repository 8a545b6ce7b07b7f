/*
 * Describes a strategy release (version, description text, release and change dates, change notes,
 * strategy name, author and DLL list) together with the saved scanner layout: four column lists,
 * four chart line settings, four visible-row counts and a board code. Property initializers give
 * the scanner lists and chart settings fresh empty instances, so they are non-null right after
 * construction. The description fields and the Dll list start null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DralaTec.Model
{
    public class DescriptionParamStratetgiesModel
    {
        private string _version;

        private string _description;

        /// <summary>
        /// Dates are kept as strings, and no parsing or format check happens here, so any text is
        /// accepted.
        /// </summary>
        private string _dateRelease;

        private string _dateChange;

        private string _change;

        private string _nameStrategy;

        private string _author;

        /// <summary>
        /// Unlike the scanner lists below, the Dll list has no initializer and is null until set.
        /// </summary>
        private List<string> _dll;


        public string Version { get { return _version; } set { _version = value; } }

        public string Description { get { return _description; } set { _description = value; } }

        public string DateRelease { get { return _dateRelease; } set { _dateRelease = value; } }

        public string DateChange { get { return _dateChange; } set { _dateChange = value; } }

        public string Change { get { return _change; } set { _change = value; } }

        public string NameStrategy { get { return _nameStrategy; } set { _nameStrategy = value; } }

        public string Author { get { return _author; } set { _author = value; } }

        public List<string> Dll { get { return _dll; } set { _dll = value; } }


        /// <summary>
        /// Сохраненные настройки колонок таблиц 1..4 и линий графиков 1..4 сканера, число видимых
        /// строк таблиц и площадка инструментов
        /// </summary>
        public List<ScanerModel.ScanerParamModel> List100LineLoad { get; set; } = new List<ScanerModel.ScanerParamModel>();
        public List<ScanerModel.ScanerParamModel> List200LineLoad { get; set; } = new List<ScanerModel.ScanerParamModel>();
        public List<ScanerModel.ScanerParamModel> List300LineLoad { get; set; } = new List<ScanerModel.ScanerParamModel>();
        public List<ScanerModel.ScanerParamModel> List400LineLoad { get; set; } = new List<ScanerModel.ScanerParamModel>();
        public ScanerModel.ScanerColChartModel Chart1LineLoad { get; set; } = new ScanerModel.ScanerColChartModel();
        public ScanerModel.ScanerColChartModel Chart2LineLoad { get; set; } = new ScanerModel.ScanerColChartModel();
        public ScanerModel.ScanerColChartModel Chart3LineLoad { get; set; } = new ScanerModel.ScanerColChartModel();
        public ScanerModel.ScanerColChartModel Chart4LineLoad { get; set; } = new ScanerModel.ScanerColChartModel();
        /// <summary>
        /// Visible-row counts default to 0 when they are never set.
        /// </summary>
        public int ScanerVisibleInstrumentsInTable100 { get; set; }
        public int ScanerVisibleInstrumentsInTable200 { get; set; }
        public int ScanerVisibleInstrumentsInTable300 { get; set; }
        public int ScanerVisibleInstrumentsInTable400 { get; set; }
        /// <summary>
        /// CodeOfBoard has no initializer and stays null until assigned.
        /// </summary>
        public string CodeOfBoard { get; set; }

        public DescriptionParamStratetgiesModel() { }
    }
}
