using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BelbeNor.Config;
using DralaTec.Model;
using BelbeNor;

namespace DralaTec.ScanerModel
{
    /// <summary>
    /// Класс описывающий сканер, все переменные что в нем задействуются описывать тут
    /// </summary>
    [Serializable]
    public class ScanerParamModel : ViewModelBase, ISerializable
    {
        #region Members

        /// <summary>
        /// The capacity of 3 only reserves space, so Count starts at zero. An index passed to
        /// SetVariable or GetVariable must address an element that has already been added to all
        /// four value lists, or the indexer throws ArgumentOutOfRangeException.
        /// </summary>
        private List<int> _listValueInt = new List<int>(3);
        private List<string> _listValueString = new List<string>(3);
        private List<double> _listValueDouble = new List<double>(3);
        private List<bool> _listValueBool = new List<bool>(3);
        private List<string> _listColor = new List<string>(3);


        private int _valueInt;
        private double _value;
        private bool _valueBool;
        private string _valueString;
        private bool _visible;
        #endregion Members

        /// <summary>
        /// Copies the current single values into slot index of each typed list. The int, double,
        /// bool and string slots stay aligned by sharing one index.
        /// </summary>
        public void SetVariable(int index)
        {
            _listValueInt[index] = ValueInt;
            _listValueDouble[index] = Value;
            _listValueBool[index] = ValueBool;
            _listValueString[index] = ValueString;
        }

        /// <summary>
        /// This is the reverse of SetVariable: it loads slot index from each typed list into the
        /// current values, overwriting all four at once.
        /// </summary>
        public void GetVariable(int index)
        {
            ValueInt = _listValueInt[index];
            Value = _listValueDouble[index];
            ValueBool = _listValueBool[index];
            ValueString = _listValueString[index];
        }

        public ScanerParamModel() 
        {
        }

        public ScanerParamModel(ScanerParamModel spm)
        {
        }

        #region Porperties

        /// <summary>
        /// Наименование параметра
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// Тип значения параметра
        /// </summary>
        public CfgBelbeNor.EnumScanerParamType TypeValue
        {
            get;
            set;
        }
        /// <summary>
        /// Значение параметра int
        /// </summary>
        public int ValueInt
        {
            get { return _valueInt; }
            set { _valueInt = value; }
        }        
        /// <summary>
        /// Значение параметра double
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
            }
        }
        /// <summary>
        /// Значение параметра bool
        /// </summary>
        public bool ValueBool
        {
            get { return _valueBool; }
            set { _valueBool = value; }
        }  
        /// <summary>
        /// Значение параметра string
        /// </summary>
        public string ValueString
        {
            get { return _valueString; }
            set { _valueString = value; }
        }
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        /// <summary>
        /// ColorBackground is kept as a string, so any colour format is left to whoever reads it.
        /// </summary>
        string _colorBackground;
        /// <summary>
        /// Цвет контрола -> сожитие или смерть )))
        /// </summary>
        public string ColorBackground
        {
            get { return _colorBackground; }
            set { _colorBackground = value; }
        }


        /// <summary>
        /// Тип значения параметра (то же, что TypeValue)
        /// </summary>
        public CfgBelbeNor.EnumScanerParamType Type
        {
            get { return TypeValue; }
            set { TypeValue = value; }
        }
        /// <summary>
        /// Показывать колонку (то же, что Visible)
        /// </summary>
        public bool ShowColum
        {
            get { return Visible; }
            set { Visible = value; }
        }
        /// <summary>
        /// Колонки строк таблицы сканера
        /// </summary>
        public List<ScanerParamModel> ColumnForRowTableScaner { get; set; } = new List<ScanerParamModel>();
        /// <summary>
        /// Номер таблицы сканера (0 - ScanerTable, ... 7 - ScanerTable8), ее панель и режим "общая"
        /// </summary>
        public int ScanerTable { get; set; }
        public string NamePanel { get; set; }
        public bool IsCommon { get; set; }
        public bool IsUpdate { get; set; }
        public string NameColorRow { get; set; }
        public string ForegroundColorRow { get; set; }
        public string NameColorRow2 { get; set; }
        public string ForegroundColorRow2 { get; set; }
        /// <summary>
        /// Поле ввода параметра в форме: значение, выбор из списка, флажок или длинный текст
        /// </summary>
        public int InputId { get; set; }
        public string InputName { get; set; }
        public string InputValue { get; set; }
        public string InputValue1 { get; set; }
        public string InputValue2 { get; set; }
        public List<string> InputValues { get; set; }
        public string InputValuesName { get; set; }
        public bool InputTypeTextBox { get; set; }
        public bool InputTypeCheckBox { get; set; }
        public bool InputChecked { get; set; }
        public string InputLongText { get; set; }

        #endregion Porperties

        #region Serializable

        /// <summary>
        /// Deserialization constructor required by ISerializable, paired with GetObjectData below;
        /// the two must read and write the same entries.
        /// </summary>
        public ScanerParamModel(SerializationInfo info, StreamingContext context)
        {

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        #endregion Serializable
    }
}
