/*
 * Describes one configurable parameter: its name, description, group tag, the kind of input
 * control that edits it, a current value in one of several typed slots, an optimization range, and
 * optional lists of allowed values. Overloaded constructors each pick a control kind and fill only
 * the slots that kind uses. A copy constructor clones a parameter. Binary serialization and XML
 * serialization both round-trip it, but neither keeps the runtime-only Source or FinInfo. Some
 * setters raise change notification through the base class, while the value slots and lists are
 * assigned silently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using DralaTec.Model.Interfaces;
using BelbeNor;

namespace DralaTec.Model
{
    /// <summary>
    /// Marked serializable and implementing ISerializable, so binary serialization goes through
    /// GetObjectData and the matching SerializationInfo constructor rather than copying fields
    /// automatically.
    /// </summary>
    [Serializable]
    public class ParamOptimization : ViewModelBase, ISerializable
    {
        #region  
        /// <summary>
        /// These four flags are reached only through the private _isDtgd* properties below, whose
        /// setters store the value and do nothing else.
        /// </summary>
        private bool _dtgdString;
        private bool _dtgdDouble;
        private bool _dtgdInt;
        private bool _dtgdBool;
        private bool _isOptimization;
        private bool _isVisibleAccount;
        /// <summary>
        /// Typed value slots: a parameter normally uses only the slot that matches its TypeControl,
        /// and the others keep their defaults.
        /// </summary>
        private double _value;
        private int _valueInt;
        private bool _valueBool;
        private string _valueString;
        private DateTime _valueDateTime;
        /// <summary>
        /// Runtime item source for list controls; it is never written to either serialized form.
        /// </summary>
        private IEnumerable _source;
        private string _methodName;

        #endregion
        
        #region 

        /// <summary>
        /// Set to true only by the constructor that takes a List&lt;string&gt;, and to false by the
        /// checkbox constructors.
        /// </summary>
        private bool _isStirng;

        /// <summary>
        /// XmlIgnore keeps this flag out of XML output.
        /// </summary>
        [XmlIgnore]
        private bool _isDtgdString
        {
            get { return _dtgdString; }
            set
            {
                _dtgdString = value;
            }
        }

        /// <summary>
        /// Lists of allowed values, one per value type; a parameter that has no list keeps null
        /// here.
        /// </summary>
        private List<string> _listString;
        private List<double> _listDouble;
        private List<int> _listInt;
        private List<bool> _listBool;

        #endregion

        /// <summary>
        /// Raises change notification, so a bound view updates when this is toggled; constructors
        /// that set a numeric range start it as false.
        /// </summary>
        public bool IsOptimization
        {
            get { return _isOptimization; }
            set
            {
                _isOptimization = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Set to true by the list constructors, and by the enumerable-type constructor unless its
        /// caller passes false.
        /// </summary>
        public bool IsVisibleAccount
        {
            get { return _isVisibleAccount; }
            set
            {
                _isVisibleAccount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// XmlIgnore, and GetObjectData never writes it, so after deserialization it is null; the
        /// copy constructor passes the same instance along.
        /// </summary>
        [XmlIgnore]
        public IFinInfoInstrument FinInfo
        {
            get { return _finIfno; }
            set
            {
                _finIfno = value;
                OnPropertyChanged();
            }
        }

        #region 

        /// <summary>
        /// The optimization range (start, end, step) is stored as given, with no check on order or
        /// on the sign of the step.
        /// </summary>
        private double _startStep;
        private double _endStep;
        private double _stepOptimization;
        private string _nameParam;
        private string _description;
        private string _typeControl;
        private string _tagGroup;
        private string _nameVariable;
        private int _timeFrame;
        private string _typeTimeFrame;
        private IFinInfoInstrument _finIfno;

        [XmlIgnore]
        private bool _isDtgdDouble
        {
            get { return _dtgdDouble; }
            set
            {
                _dtgdDouble = value;
            }
        }

        #endregion

        #region 

        [XmlIgnore]
        private bool _isDtgdInt
        {
            get { return _dtgdInt; }
            set
            {
                _dtgdInt = value;
            }
        }
        #endregion

        #region 
        [XmlIgnore]
        private bool _isDtgdBool
        {
            get { return _dtgdBool; }
            set
            {
                _dtgdBool = value;
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Returns null regardless of the object's state.
        /// </summary>
        public string GetTypeDtgdForScaner()
        {
            return null;
        }
        internal void SetTypeForScaner(ParamOptimization script)
        {
        }
        public void SetTypeDtgdForScaner(string type)
        {
        }

        /// <summary>
        /// Unlike most properties here, the list setters raise no change notification, and
        /// assigning one replaces the reference rather than copying the items.
        /// </summary>
        public List<bool> ListBool
        {
            get { return _listBool; }
            set
            {
                _listBool = value;
            }
        }
        public List<int> ListInt
        {
            get { return _listInt; }
            set { _listInt = value;}
        }
        public List<double> ListDouble
        {
            get { return _listDouble; }
            set { _listDouble = value;}
        }
        public List<string> ListString
        {
            get { return _listString; }
            set { _listString = value;}
        }

        /// <summary>
        /// Raises change notification when set.
        /// </summary>
        public bool IsStirng
        {
            get { return _isStirng; }
            set
            {
                _isStirng = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// No change notification is raised, so a view bound to ValueBool is not told when code
        /// changes it.
        /// </summary>
        public bool ValueBool
        {
            get { return _valueBool; }
            set
            {
                _valueBool = value;
            }
        }

        /// <summary>
        /// Filled by the enumerable-type constructor with a name matching the chosen kind; it is
        /// null for any other kind.
        /// </summary>
        public string MethodName
        {
            get { return _methodName; }
            set { _methodName = value;;}
        }

        /// <summary>
        /// For TimeSpan controls this holds an absolute moment, not a duration.
        /// </summary>
        public DateTime ValueDateTime
        {
            get { return _valueDateTime; }
            set { _valueDateTime = value;}
        }

        /// <summary>
        /// XmlIgnore, and the copy and deserialization constructors both reset it to null, so any
        /// caller that needs it must assign it again after cloning or loading.
        /// </summary>
        [XmlIgnore]
        public IEnumerable Source
        {
            get { return _source; }
            set
            {
                _source = value;
            }
        }

        public string ValueString
        {
            get { return _valueString; }
            set { _valueString = value; }
        }

        /// <summary>
        /// The numeric value of a TextBox parameter; it raises change notification, unlike
        /// ValueInt, ValueString and ValueBool.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged();
            }
        }

        public int ValueInt
        {
            get { return _valueInt; }
            set { _valueInt = value; }
        }
      


        /// <summary>
        /// Lower bound of the optimization range.
        /// </summary>
        public double StartStep
        {
            get { return _startStep; }
            set
            {
                _startStep = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Upper bound of the optimization range.
        /// </summary>
        public double EndStep
        {
            get { return _endStep; }
            set
            {
                _endStep = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Increment used across the optimization range.
        /// </summary>
        public double StepOptimization
        {
            get { return _stepOptimization; }
            set
            {
                _stepOptimization = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each constructor except the parameterless one sets this name.
        /// </summary>
        public string NameParam
        {
            get { return _nameParam; }
            set
            {
                _nameParam = value;
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Kept as a string; the constructors write either an EnumTypeControl name or the name of a
        /// Script.EnumTypeGetIEnumerable value.
        /// </summary>
        public string TypeControl
        {
            get { return _typeControl; }
            set
            {
                _typeControl = value;
                OnPropertyChanged();
            }
        }

        public string TagGroup
        {
            get { return _tagGroup; }
            set
            {
                _tagGroup = value;
                OnPropertyChanged();
            }
        }

        public string NameVariable
        {
            get { return _nameVariable; }
            set
            {
                _nameVariable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// TimeFrame and TypeTimeFrame are set by no constructor other than the copy and
        /// deserialization ones; they keep whatever the caller assigns.
        /// </summary>
        public int TimeFrame
        {
            get { return _timeFrame; }
            set
            {
                _timeFrame = value;
                OnPropertyChanged();
            }
        }

        public string TypeTimeFrame
        {
            get { return _typeTimeFrame; }
            set
            {
                _typeTimeFrame = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region BuilDer
   

        /// <summary>
        /// A parameterless constructor is required by XmlSerializer; it leaves every field at its
        /// default, so TypeControl and NameParam are null.
        /// </summary>
        public ParamOptimization(){}
        /// <summary>
        /// Copies every property except Source through the public setters, so the properties that
        /// notify raise change notification during the copy.
        /// </summary>
        public ParamOptimization(ParamOptimization param)
        {
            NameParam = param.NameParam;
            Description = param.Description;
            TypeControl = param.TypeControl;

            IsOptimization = param.IsOptimization;
            IsVisibleAccount = param.IsVisibleAccount;
            // FinInfo is shared by reference, not cloned.
            FinInfo = param.FinInfo;
            TagGroup = param.TagGroup;
            NameVariable = param.NameVariable;
            IsStirng = param.IsStirng;

            StartStep = param.StartStep;
            EndStep = param.EndStep;
            StepOptimization = param.StepOptimization;

            ValueString = param.ValueString;
            Value = param.Value;
            ValueInt = param.ValueInt;
            ValueBool = param.ValueBool;
            ValueDateTime = param.ValueDateTime; 
            TimeFrame = param.TimeFrame;
            TypeTimeFrame = param.TypeTimeFrame;
            // Source is runtime data and is not carried into the copy.
            Source = null;
            MethodName = param.MethodName;

            // A non-null list is assigned by reference, so the copy and the original share one
            // list instance and adding to one shows in the other; a null list leaves the copy's
            // list null.
            if (param.ListBool != null) ListBool = param.ListBool;
            if (param.ListInt != null) ListInt = param.ListInt;
            if (param.ListString != null) ListString = param.ListString;
            if (param.ListDouble != null) ListDouble = param.ListDouble;
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Reads back every key that GetObjectData writes; if the stored data lacks any of these
        /// names, SerializationInfo throws a SerializationException.
        /// </summary>
        public ParamOptimization(SerializationInfo info, StreamingContext context)
        {
            NameParam = info.GetString("NameParam");
            Description = info.GetString("Description");
            TypeControl = info.GetString("TypeControl");

            IsOptimization = info.GetBoolean("IsOptimization");
            IsVisibleAccount = info.GetBoolean("IsVisibleAccount");
            TagGroup = info.GetString("TagGroup");
            NameVariable = info.GetString("NameVariable");
            IsStirng = info.GetBoolean("IsStirng");
            MethodName = info.GetString("MethodName");

            StartStep = info.GetDouble("StartStep");
            EndStep = info.GetDouble("EndStep");
            StepOptimization = info.GetDouble("StepOptimization");

            ValueString = (string) info.GetValue("ValueString", typeof (string));
            Value = info.GetDouble("Value");
            ValueInt = info.GetInt32("ValueInt");
            ValueBool = info.GetBoolean("ValueBool");
            ValueDateTime = (DateTime) info.GetValue("ValueDateTime", typeof (DateTime));
            TimeFrame = info.GetInt32("TimeFrame");
            TypeTimeFrame = info.GetString("TypeTimeFrame");
            // A list entry equal to the "null" marker string means no list was saved, and the
            // property is left at its default of null.
            if (info.GetString("ListBool") != "null")
                ListBool = (List<bool>) info.GetValue("ListBool", typeof (List<bool>));
            if (info.GetString("ListInt") != "null")
                ListInt = (List<int>) info.GetValue("ListInt", typeof (List<int>));
            if (info.GetString("ListString") != "null")
                ListString = (List<string>) info.GetValue("ListString", typeof (List<string>));
            if (info.GetString("ListDouble") != "null")
                ListDouble = (List<double>) info.GetValue("ListDouble", typeof (List<double>));

            // Source is not serialized, so it always starts as null after loading.
            Source = null;
        }
        /// <summary>
        /// Writes each property under its own name; Source and FinInfo are left out.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("NameParam", NameParam);
            info.AddValue("Description", Description);
            info.AddValue("TypeControl", TypeControl);
            info.AddValue("IsOptimization", IsOptimization);
            info.AddValue("IsVisibleAccount", IsVisibleAccount);
            info.AddValue("TagGroup", TagGroup);
            info.AddValue("NameVariable", NameVariable);
            info.AddValue("IsStirng", IsStirng);
            info.AddValue("MethodName", MethodName);
            info.AddValue("StartStep", StartStep);
            info.AddValue("EndStep", EndStep);
            info.AddValue("StepOptimization", StepOptimization);
            info.AddValue("ValueString", ValueString);
            info.AddValue("Value", Value);
            info.AddValue("ValueInt", ValueInt);
            info.AddValue("ValueBool", ValueBool);
            info.AddValue("ValueDateTime", ValueDateTime);
            info.AddValue("TimeFrame", TimeFrame);
            info.AddValue("TypeTimeFrame", TypeTimeFrame);

            // A null list is stored as the string "null" so that every key is present; the
            // deserialization constructor compares against this same marker.
            if (ListBool == null) info.AddValue("ListBool", "null");
            else info.AddValue("ListBool", ListBool);
            if (ListInt == null) info.AddValue("ListInt", "null");
            else info.AddValue("ListInt", ListInt);
            if (ListString == null) info.AddValue("ListString", "null");
            else info.AddValue("ListString", ListString);
            if (ListDouble == null) info.AddValue("ListDouble", "null");
            else info.AddValue("ListDouble", ListDouble);
        }
        #endregion

        #region Cann't Look

        /// <summary>
        /// Names of the control kinds; the constructors write these same strings into TypeControl.
        /// </summary>
        public enum EnumTypeControl
        {
            Combobox,
            Checkbox,
            TextBox,
            TimeFrame,
            TimeSpan,
            Path,
            List,
            DataGrid
        }

        /// <summary>
        /// Builds a Checkbox parameter: the value lives in ValueBool, and IsStirng is cleared.
        /// </summary>
        public ParamOptimization(bool valBool, string nameParam, string description = "",string tag = "")
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "Checkbox";
            ValueBool = valBool;
            IsStirng = false;
            TagGroup = tag;
        }

        /// <summary>
        /// Builds a TextBox parameter holding a double Value and an optimization range, with
        /// optimization initially switched off.
        /// </summary>
        public ParamOptimization(double value, double startStep, double endStep, double stepOptimization, string nameParam, string description = "", string tagGroup = "")
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "TextBox";
            TagGroup = tagGroup;

            IsOptimization = false;
            Value = value;
            StartStep = startStep;
            EndStep = endStep;
            StepOptimization = stepOptimization;
        
        }

        /// <summary>
        /// Builds a DataGrid parameter that carries only its name and description.
        /// </summary>
        public ParamOptimization(string nameParam, string description = "")
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "DataGrid";
        }

        /// <summary>
        /// Builds a Path parameter whose value is kept in ValueString.
        /// </summary>
        public ParamOptimization(string valueString, string nameParam, bool controlPath, string description = "", string tag = "")
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "Path";
            ValueString = valueString;
            TagGroup = tag;
        }

        /// <summary>
        /// Converts the TimeSpan into an absolute time at construction.
        /// </summary>
        public ParamOptimization(TimeSpan valueTime, string nameParam, string description = "",string tag = "")
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "TimeSpan";
            // For example, a value of 00:05:00 created at 10:00 stores 10:05 of the same day.
            ValueDateTime = DateTime.Now + valueTime;
            TagGroup = tag;
        }

        /// <summary>
        /// TypeControl becomes the enum value's name, and three of the values also get a matching
        /// MethodName.
        /// </summary>
        public ParamOptimization(Script.EnumTypeGetIEnumerable typeGetIEnumerable, string nameParam, string description = "", string tag = "",bool visibleAccount = true)
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = typeGetIEnumerable.ToString();
            // Only Securities, Firms and ClassesCode set MethodName; any other value leaves it
            // null.
            if (typeGetIEnumerable == Script.EnumTypeGetIEnumerable.Securities) MethodName = "GetSecurities";
            if (typeGetIEnumerable == Script.EnumTypeGetIEnumerable.Firms) MethodName = "GetFirms";
            if (typeGetIEnumerable == Script.EnumTypeGetIEnumerable.ClassesCode) MethodName = "GetClassesCode";
            TagGroup = tag;
            IsVisibleAccount = visibleAccount;
        }

        /// <summary>
        /// Builds a List parameter whose items come from the given runtime source, which is not
        /// serialized; ValueString holds the selection.
        /// </summary>
        public ParamOptimization(string valueString, IEnumerable source,string nameParam, string description = "",string tag = "")
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "List";
            ValueString = valueString;
            Source = source;
            TagGroup = tag;
            IsVisibleAccount = true;
        }

        /// <summary>
        /// Builds a List parameter backed by strings rather than by a runtime source.
        /// </summary>
        public ParamOptimization(string valueString, List<string> list,string nameParam, string description, string tag)
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "List";
            ValueString = valueString;
          
            TagGroup = tag;
            IsVisibleAccount = true;
            // The items are copied into a new list, so later changes to the caller's list do not
            // reach this parameter; a null list leaves ListString null and IsStirng false.
            if (list != null)
            {
                IsStirng = true;
                ListString = new List<string>();
                foreach (var l in list)
                {
                    ListString.Add(l);
                }
            }
        }

        /// <summary>
        /// Same as the plain numeric constructor, plus a list of allowed doubles.
        /// </summary>
        public ParamOptimization(double value, double startStep, double endStep, double stepOptimization, List<double> list, string nameParam,string description, string tagGroup)
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "TextBox";
            TagGroup = tagGroup;

            IsOptimization = false;
            Value = value;
            StartStep = startStep;
            EndStep = endStep;
            StepOptimization = stepOptimization;

            // The caller's list is copied item by item rather than shared; null leaves ListDouble
            // null.
            if (list != null)
            {
                ListDouble = new List<double>();
                foreach (var l in list)
                {
                    ListDouble.Add(l);
                }
            }
        }

        /// <summary>
        /// Same numeric setup, with allowed values given as integers.
        /// </summary>
        public ParamOptimization(double value, double startStep, double endStep, double stepOptimization, List<int> list, string nameParam, string description, string tag)
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "TextBox";
            TagGroup = tag;
            IsOptimization = false;
            Value = value;
            StartStep = startStep;
            EndStep = endStep;
            StepOptimization = stepOptimization;

            // The caller's list is copied item by item; null leaves ListInt null.
            if (list != null)
            {
                ListInt = new List<int>();
                foreach (var l in list)
                {
                    ListInt.Add(l);
                }
            }
        }

        /// <summary>
        /// Builds a Checkbox parameter with a list of booleans.
        /// </summary>
        public ParamOptimization(bool valBool, List<bool> list, string nameParam, string description, string tag)
        {
            NameParam = nameParam;
            Description = description;
            TypeControl = "Checkbox";
            ValueBool = valBool;
            IsStirng = false;
            // Unlike the string, double and int overloads, this stores the caller's list by
            // reference without copying it.
            ListBool = list;
            TagGroup = tag;
        }
        #endregion
    }
}
