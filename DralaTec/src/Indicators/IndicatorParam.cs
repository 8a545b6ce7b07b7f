using System;
using System.Collections.Generic;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Описание параметра индикатора на боковой панели: имя параметра, подпись и подсказка
    /// </summary>
    public class DescriptorParamSideGUI
    {
        public DescriptorParamSideGUI(string name, string caption, string description)
        {
            Name = name;
            Caption = caption;
            Description = description;
        }

        public string Name { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Параметр индикатора: имя, вид значения, значение и допустимые пределы
    /// </summary>
    public class IndicatorParam
    {
        public enum ValueType
        {
            Integer,
            Double,
            Bool,
            Combobox,
        }

        public IndicatorParam(string name, ValueType type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; set; }

        public ValueType Type { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// Editing is allowed unless this is set to false.
        /// </summary>
        public bool EnabledChangeValue { get; set; } = true;

        public string EditorParam { get; set; }

        public VectorSystem<ListItemParametrsCombobox> ListItem { get; set; }

        /// <summary>
        /// The limits are only stored here. Nothing in this class checks Value against them.
        /// </summary>
        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public double Increment { get; set; }
    }

    /// <summary>
    /// Элемент списка значений параметра
    /// </summary>
    public class ListItemParametrsCombobox
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Список значений параметра, построенный по перечислению
    /// </summary>
    public class VectorSystem<T> : List<T> where T : ListItemParametrsCombobox, new()
    {
        /// <summary>
        /// enumType must be an enum type, otherwise Enum.GetValues throws.
        /// </summary>
        public VectorSystem(Type enumType)
        {
            // Items follow Enum.GetValues order. Each Name is the member name and each Value is
            // the boxed enum value.
            foreach (var value in Enum.GetValues(enumType))
                Add(new T { Name = value.ToString(), Value = value });
        }
    }

    /// <summary>
    /// Элемент панели параметров, к которому привязаны параметры индикатора
    /// </summary>
    public class GUIparam
    {
        public enum TypeValue
        {
            Default,
            OnParamChange,
        }

        public GUIparam(string name, TypeValue type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }

        public TypeValue Type { get; set; }

        /// <summary>
        /// The list is created once and cannot be replaced. Change it in place.
        /// </summary>
        public List<IndicatorParam> Params { get; } = new List<IndicatorParam>();

        public void Invoke(params IndicatorParam[] param)
        {
            // Parameters are appended on every call, so calling twice adds the same parameters
            // twice.
            Params.AddRange(param);
        }
    }
}
