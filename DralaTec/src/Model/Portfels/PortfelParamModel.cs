/*
 * Two bindable settings models with hand-written serialization. PortfelParamModel describes one
 * editable parameter: a value held as bool, int, double or string, plus its name, description,
 * group tag and the kind of editor control to use. PortfelRiskmodel holds eight daily settings and
 * three running counters. Every property setter except Source's stores the value and then calls
 * OnPropertyChanged, inherited from ViewModelBase. Both types implement ISerializable: they write
 * named entries in GetObjectData and read the same names back in a constructor taking
 * SerializationInfo and StreamingContext, so those two places must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;

namespace DralaTec.Model.Portfels
{
    /// <summary>
    /// Which value property carries meaning depends on the constructor used. TypeControl is null
    /// whenever that constructor does not set it: the single-value, checkbox and optimisation-range
    /// constructors all leave it null.
    /// </summary>
    [Serializable]
    class PortfelParamModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Each single-value constructor fills one value slot and leaves NameParam, Description,
        /// TagGroup and TypeControl null. The other numeric and bool slots stay at zero or false.
        /// </summary>
        public PortfelParamModel(bool valBool)
        {
            ValueBool = valBool;
        }

        public PortfelParamModel(int val)
        {
            ValueInt = val;
        }

        public PortfelParamModel(double val)
        {
            Value = val;
        }

        public PortfelParamModel(string val)
        {
            ValueString = val;
        }

        /// <summary>
        /// Nothing in these bool constructors sets TypeControl, not even to Checkbox, so it stays
        /// null.
        /// </summary>
        public PortfelParamModel(bool valBool, string nameParam)
        {
            ValueBool = valBool;
            NameParam = nameParam;
        }

        public PortfelParamModel(bool valBool, string nameParam, string description)
        {
            ValueBool = valBool;
            NameParam = nameParam;
            Description = description;
        }

        /// <summary>
        /// Отобразить чекбокс
        /// </summary>
        /// <param name="valBool">значение по умолчанию</param>
        /// <param name="nameParam">Имя параметра</param>
        /// <param name="description">Описание параметра</param>
        /// <param name="tag">Параметр для фильтрации для тегов (нужно использовать только при последовательной оптимизации)</param>
        public PortfelParamModel(bool valBool, string nameParam, string description, string tag)
        {
            ValueBool = valBool;
            NameParam = nameParam;
            Description = description;
            TagGroup = tag;
        }

        /// <summary>
        /// НЕ ИСПОЛЬЗОВАТЬ
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startStep"></param>
        /// <param name="endStep"></param>
        /// <param name="stepOptimization"></param>
        /// <param name="nameParam"></param>
        public PortfelParamModel(double value, double startStep, double endStep, double stepOptimization, string nameParam)
        {
            // The range is stored exactly as given. Nothing checks that StartStep is not above
            // EndStep or that StepOptimization is positive, and Value is not forced to lie between
            // them.
            Value = value;
            StartStep = startStep;
            EndStep = endStep;
            StepOptimization = stepOptimization;
            NameParam = nameParam;
        }
        /// <summary>
        /// НЕ ИСПОЛЬЗОВАТЬ
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startStep"></param>
        /// <param name="endStep"></param>
        /// <param name="stepOptimization"></param>
        /// <param name="nameParam"></param>
        /// <param name="description"></param>
        public PortfelParamModel(double value, double startStep, double endStep, double stepOptimization, string nameParam, string description)
        {
            Value = value;
            StartStep = startStep;
            EndStep = endStep;
            StepOptimization = stepOptimization;
            NameParam = nameParam;
            Description = description;
        }
        /// <summary>
        /// НЕ ИСПОЛЬЗОВАТЬ
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startStep"></param>
        /// <param name="endStep"></param>
        /// <param name="stepOptimization"></param>
        /// <param name="nameParam"></param>
        /// <param name="description"></param>
        /// <param name="tagGroup"></param>
        public PortfelParamModel(double value, double startStep, double endStep, double stepOptimization, string nameParam, string description, string tagGroup)
        {
            Value = value;
            StartStep = startStep;
            EndStep = endStep;
            StepOptimization = stepOptimization;
            NameParam = nameParam;
            Description = description;
            TagGroup = tagGroup;
        }

        /// <summary>
        /// The editor choice comes from a flag. For example, controlPath = true gives TypeControl
        /// "Path" and false gives "TextBox"; both literals are the same text as the EnumTypeControl
        /// member names.
        /// </summary>
        public PortfelParamModel(string valueString, string nameParam, bool controlPath)
        {
            ValueString = valueString;
            NameParam = nameParam;
            TypeControl = controlPath ? "Path" : "TextBox";
        }

        public PortfelParamModel(string valueString, string nameParam, string description, bool controlPath)
        {
            ValueString = valueString;
            NameParam = nameParam;
            Description = description;
            TypeControl = controlPath ? "Path" : "TextBox";
        }

        /// <summary>
        /// This is the string form with every descriptive field set: name, description, tag, and
        /// the Path or TextBox choice.
        /// </summary>
        public PortfelParamModel(string valueString, string nameParam, string description, string tag,
            bool controlPath)
        {
            ValueString = valueString;
            NameParam = nameParam;
            Description = description;
            TagGroup = tag;
            TypeControl = controlPath ? "Path" : "TextBox";
        }

        /// <summary>
        /// The list and its default come from Script.GetIEnumerable. MethodName keeps the enum
        /// member's name as text, which is the only record of where the list came from.
        /// </summary>
        public PortfelParamModel(Script.EnumTypeGetIEnumerable typeGetIEnumerable, string nameParam)
        {
            Source = Script.GetIEnumerable(typeGetIEnumerable);
            MethodName = typeGetIEnumerable.ToString();
            // OfType<object> drops null items, so ValueString becomes the ToString of the first
            // non-null element. An empty or all-null sequence makes First throw
            // InvalidOperationException, and a null Source makes OfType throw
            // ArgumentNullException.
            ValueString = Source.OfType<object>().First().ToString();
            NameParam = nameParam;
            TypeControl = EnumTypeControl.Combobox.ToString();
        }

        /// <summary>
        /// These are the same steps as the two-argument enum constructor, with Description added
        /// here and Description plus TagGroup in the next overload.
        /// </summary>
        public PortfelParamModel(Script.EnumTypeGetIEnumerable typeGetIEnumerable, string nameParam, string description)
        {
            Source = Script.GetIEnumerable(typeGetIEnumerable);
            MethodName = typeGetIEnumerable.ToString();
            ValueString = Source.OfType<object>().First().ToString();
            NameParam = nameParam;
            Description = description;
            TypeControl = EnumTypeControl.Combobox.ToString();
        }

        public PortfelParamModel(Script.EnumTypeGetIEnumerable typeGetIEnumerable, string nameParam, string description,
            string tag)
        {
            Source = Script.GetIEnumerable(typeGetIEnumerable);
            MethodName = typeGetIEnumerable.ToString();
            ValueString = Source.OfType<object>().First().ToString();
            NameParam = nameParam;
            Description = description;
            TagGroup = tag;
            TypeControl = EnumTypeControl.Combobox.ToString();
        }

        /// <summary>
        /// The caller supplies both the list and the starting selection. valueString is not checked
        /// against source, and MethodName stays null, unlike in the enum-based constructors.
        /// </summary>
        public PortfelParamModel(string valueString, IEnumerable source, string nameParam)
        {
            Source = source;
            ValueString = valueString;
            NameParam = nameParam;
            TypeControl = EnumTypeControl.Combobox.ToString();
        }

        public PortfelParamModel(string valueString, IEnumerable source, string nameParam, string description)
        {
            Source = source;
            ValueString = valueString;
            NameParam = nameParam;
            Description = description;
            TypeControl = EnumTypeControl.Combobox.ToString();
        }

        public PortfelParamModel(string valueString, IEnumerable source, string nameParam, string description,
            string tag)
        {
            Source = source;
            ValueString = valueString;
            NameParam = nameParam;
            Description = description;
            TagGroup = tag;
            TypeControl = EnumTypeControl.Combobox.ToString();
        }

        /// <summary>
        /// The text-like fields are typed object, but each is assigned only through a string-typed
        /// setter (and _source only through the IEnumerable setter). The casts in the getters
        /// therefore return the stored reference or null and cannot fail.
        /// </summary>
        private double _value;
        private int _valueInt;
        private bool _valueBool;
        private object _valueString;
        private object _source;
        private object _methodName;
        private bool _isStirng;
        private double _startStep;
        private double _endStep;
        private double _stepOptimization;
        private object _nameParam;
        private object _description;
        private object _typeControl;
        private object _tagGroup;
        private object _nameVariable;

        public bool IsStirng
        {
            get { return _isStirng; }
            set
            {
                _isStirng = value;
                OnPropertyChanged("ValueString");
            }
        }
        public bool ValueBool
        {
            get { return _valueBool; }
            set
            {
                _valueBool = value;
                OnPropertyChanged("ValueBool");
            }
        }
        /// <summary>
        /// Only the enum-based constructors fill this. GetObjectData does not write it, and the
        /// deserialization constructor sets it to null.
        /// </summary>
        public string MethodName
        {
            get { return (string)_methodName; }
            set
            {
                _methodName = value;
                OnPropertyChanged("MethodName");
            }
        }
        /// <summary>
        /// Source is excluded from XML by XmlIgnore and is not written by GetObjectData, so a
        /// restored instance has a null Source. Its setter also raises no change notification, so a
        /// view bound to it will not see a replacement list.
        /// </summary>
        [XmlIgnore]
        public IEnumerable Source
        {
            get { return (IEnumerable)_source; }
            set { _source = value; }
        }

        public string ValueString
        {
            get { return (string)_valueString; }
            set
            {
                _valueString = value;
                OnPropertyChanged("ValueString");
            }
        }
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        public int ValueInt
        {
            get { return _valueInt; }
            set
            {
                _valueInt = value;
                OnPropertyChanged("ValueInt");
            }
        }

        public double StartStep
        {
            get { return _startStep; }
            set
            {
                _startStep = value;
                OnPropertyChanged("StartStep");
            }
        }
        public double EndStep
        {
            get { return _endStep; }
            set
            {
                _endStep = value;
                OnPropertyChanged("EndStep");
            }
        }
        public double StepOptimization
        {
            get { return _stepOptimization; }
            set
            {
                _stepOptimization = value;
                OnPropertyChanged("StepOptimization");
            }
        }
        public string NameParam
        {
            get { return (string)_nameParam; }
            set
            {
                _nameParam = value;
                OnPropertyChanged("NameParam");
            }
        }
        public string Description
        {
            get { return (string)_description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }
        public string TypeControl
        {
            get { return (string)_typeControl; }
            set
            {
                _typeControl = value;
                OnPropertyChanged("TypeControl");
            }
        }
        public string TagGroup
        {
            get { return (string)_tagGroup; }
            set
            {
                _tagGroup = value;
                OnPropertyChanged("TagGroup");
            }
        }
        public string NameVariable
        {
            get { return (string)_nameVariable; }
            set
            {
                _nameVariable = value;
                OnPropertyChanged("NameVariable");
            }
        }

        /// <summary>
        /// Leaves every member at its default: numbers are zero, flags are false, and the strings,
        /// Source and TypeControl are null.
        /// </summary>
        public PortfelParamModel()
        {
        }

        // Deserialization constructor.
        public PortfelParamModel(SerializationInfo info, StreamingContext context)
        {
            // Runs through the property setters, so a change notification fires for each restored
            // value during construction. MethodName and Source are not among the saved entries, so
            // both stay null.
            MethodName = null;
            // Each Get call finds its entry by name and throws SerializationException if that name
            // was never written. Any key added to or renamed in GetObjectData must be mirrored
            // here. A string that was saved as null comes back as null.
            Value = info.GetDouble("Value");
            ValueBool = info.GetBoolean("ValueBool");
            ValueInt = info.GetInt32("ValueInt");
            ValueString = info.GetString("ValueString");
            StartStep = info.GetDouble("StartStep");
            EndStep = info.GetDouble("EndStep");
            StepOptimization = info.GetDouble("StepOptimization");
            NameParam = info.GetString("NameParam");
            Description = info.GetString("Description");
            TypeControl = info.GetString("TypeControl");
            TagGroup = info.GetString("TagGroup");
            NameVariable = info.GetString("NameVariable");
            IsStirng = info.GetBoolean("IsStirng");
        }

        // Custom serialization method.
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes thirteen named entries, the same thirteen that the deserialization
            // constructor reads. Source and MethodName are left out, so a round trip keeps the
            // values and labels but not the combobox list.
            info.AddValue("Value", Value);
            info.AddValue("ValueBool", ValueBool);
            info.AddValue("ValueInt", ValueInt);
            info.AddValue("ValueString", ValueString);
            info.AddValue("StartStep", StartStep);
            info.AddValue("EndStep", EndStep);
            info.AddValue("StepOptimization", StepOptimization);
            info.AddValue("NameParam", NameParam);
            info.AddValue("Description", Description);
            info.AddValue("TypeControl", TypeControl);
            // NameVariable is written before TagGroup, while the reader takes them in the opposite
            // order. This does no harm because entries are looked up by key, not by position.
            info.AddValue("NameVariable", NameVariable);
            info.AddValue("TagGroup", TagGroup);
            info.AddValue("IsStirng", IsStirng);
        }


        /// <summary>
        /// TypeControl stores these names as strings. The constructors produce Combobox through
        /// ToString and Path or TextBox through matching literals. Checkbox, DateTime and None are
        /// never assigned within this class.
        /// </summary>
        public enum EnumTypeControl
        {
            Combobox
            , Checkbox
            , TextBox
            , DateTime
            , Path
            , None
        }
    }
    /// <summary>
    /// Eight settings values pass through GetObjectData and the deserialization constructor. Any
    /// new persisted property must be added to both, or it will silently reset to zero, false or
    /// null after a round trip.
    /// </summary>
    [Serializable]
    public class PortfelRiskmodel : ViewModelBase, ISerializable
    {
        private double _startSum;
        private double _drowDawnDay;
        private string _typeDrowDawn;
        private double _profitDay;
        private bool _isStopRobots;
        private string _typeProfit;
        private int _maxCountDealDay;
        private int _maxCountLossDealDay;

        public double StartSum
        {
            get { return _startSum; }
            set
            {
                _startSum = value;
                OnPropertyChanged("StartSum");
            }
        }

        public double DrowDawnDay
        {
            get { return _drowDawnDay; }
            set
            {
                _drowDawnDay = value;
                OnPropertyChanged("DrowDawnDay");
            }
        }

        public string TypeDrowDawn
        {
            get { return _typeDrowDawn; }
            set
            {
                _typeDrowDawn = value;
                OnPropertyChanged("TypeDrowDawn");
            }
        }
        public double ProfitDay
        {
            get { return _profitDay; }
            set
            {
                _profitDay = value;
                OnPropertyChanged("ProfitDay");
            }
        }
        public bool IsStopRobots
        {
            get { return _isStopRobots; }
            set
            {
                _isStopRobots = value;
                OnPropertyChanged("IsStopRobots");
            }
        }
        public string TypeProfit
        {
            get { return _typeProfit; }
            set
            {
                _typeProfit = value;
                OnPropertyChanged("TypeProfit");
            }
        }
        public int MaxCountDealDay
        {
            get { return _maxCountDealDay; }
            set
            {
                _maxCountDealDay = value;
                OnPropertyChanged("MaxCountDealDay");
            }
        }
        public int MaxCountLossDealDay
        {
            get { return _maxCountLossDealDay; }
            set
            {
                _maxCountLossDealDay = value;
                OnPropertyChanged("MaxCountLossDealDay");
            }
        }
        //Обнуляемые
        private double _profitLossCur;
        private int _maxCountDealDayCur;
        private int _maxCountLossDealDayCur;
        /// <summary>
        /// None of the three Cur values is written by GetObjectData or set by either constructor.
        /// Every instance, new or deserialized, therefore starts them at zero, and only outside
        /// code changes them.
        /// </summary>
        public double ProfitLossCur
        {
            get { return _profitLossCur; }
            set
            {
                _profitLossCur = value;
                OnPropertyChanged("ProfitLossCur");
            }
        }
        public int MaxCountDealDayCur
        {
            get { return _maxCountDealDayCur; }
            set
            {
                _maxCountDealDayCur = value;
                OnPropertyChanged("MaxCountDealDayCur");
            }
        }
        public int MaxCountLossDealDayCur
        {
            get { return _maxCountLossDealDayCur; }
            set
            {
                _maxCountLossDealDayCur = value;
                OnPropertyChanged("MaxCountLossDealDayCur");
            }
        }

        // Custom serialization method.
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys here must match the ones read in the deserialization constructor; a key
            // that is read but not written makes that constructor throw SerializationException.
            // Write order is irrelevant because lookup is by name.
            info.AddValue("StartSum", StartSum);
            info.AddValue("DrowDawnDay", DrowDawnDay);
            info.AddValue("TypeDrowDawn", TypeDrowDawn);
            info.AddValue("ProfitDay", ProfitDay);
            info.AddValue("IsStopRobots", IsStopRobots);
            info.AddValue("TypeProfit", TypeProfit);
            info.AddValue("MaxCountDealDay", MaxCountDealDay);
            info.AddValue("MaxCountLossDealDay", MaxCountLossDealDay);
        }
        public PortfelRiskmodel()
        {
            // These zeros and false are the field defaults already. Assigning them through the
            // setters also raises a change notification for each property while the object is
            // being built.
            StartSum = 0;
            ProfitDay = 0;
            IsStopRobots = false;
            // Enum.GetNames returns the EnumTYPROfit names sorted by their underlying values, and
            // the first of them becomes the starting TypeProfit. FirstOrDefault yields null if the
            // enum has no members.
            TypeProfit = Enum.GetNames(typeof(EnumTYPROfit)).FirstOrDefault();
            MaxCountDealDay = 0;
            MaxCountLossDealDay = 0;
            DrowDawnDay = 0;
            // TypeDrowDawn is seeded from the same EnumTYPROfit name list as TypeProfit, so both
            // start with identical text.
            TypeDrowDawn = Enum.GetNames(typeof(EnumTYPROfit)).FirstOrDefault();
        }

        // Deserialization constructor.
        public PortfelRiskmodel(SerializationInfo info, StreamingContext context)
        {
            // Reads back exactly the eight keys written by GetObjectData. Because this constructor
            // does not call the parameterless one, TypeProfit and TypeDrowDawn take whatever was
            // saved, even null, instead of the first enum name.
            StartSum = info.GetDouble("StartSum");
            DrowDawnDay = info.GetDouble("DrowDawnDay");
            TypeDrowDawn = info.GetString("TypeDrowDawn");
            ProfitDay = info.GetDouble("ProfitDay");
            IsStopRobots = info.GetBoolean("IsStopRobots");
            TypeProfit = info.GetString("TypeProfit");
            MaxCountDealDay = info.GetInt32("MaxCountDealDay");
            MaxCountLossDealDay = info.GetInt32("MaxCountLossDealDay");
        }
    }
}
