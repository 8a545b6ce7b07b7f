/*
 * Carries settings and limits for a script container and serialises them through ISerializable: an
 * end date, an account binding, a robot count, contract and money limits, an optimisation flag,
 * and the script's name and source. Each numeric value has a string twin for text input; writing
 * the string parses it into the number, but writing the number never updates the string. DateEnd
 * and DateEndString update each other through their setters, and equality checks end the loop. The
 * string twins are not serialised, so after loading only DateEndString can be rebuilt, and only by
 * a date setter.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DralaTec.Model
{
    [Serializable]
    public class ContainerInfoModel: ISerializable
    {
        private DateTime _dateEnd;
        public DateTime DateEnd
        {
            get { return _dateEnd; }
            set
            {
                // In the ru-RU culture the default text is the date, a space, then the time, so
                // splitting on spaces and rejoining the first two pieces gives date and time.
                if (_dateEnd != value)
                {
                    string[] stringSeparator1 = new[] { " " };
                    string[] dstr = value.ToString(new CultureInfo("ru-RU")).Split(stringSeparator1, StringSplitOptions.None);
                    DateEndString = dstr[0] + " " + dstr[1];
                }
                // This assignment comes after the string is set. The string setter parses the text
                // and calls this setter again; that call still sees the old field, rebuilds the
                // same string and stops at the string setter's equality check. This outer line
                // then runs last, so the exact value given wins over the parsed one, which can
                // lose fractions of a second.
                _dateEnd = value;
            }
        }

        private string _dateEndString;
        public string DateEndString
        {
            get { return _dateEndString; }
            set
            {
                if (_dateEndString != value)
                {
                    // Stored before parsing so that the nested DateEnd call, which rebuilds the
                    // same string, finds it equal and goes no deeper.
                    _dateEndString = value;
                    DateTime tempDT;
                    // Parses with the current culture rather than ru-RU; on failure the text is
                    // kept but DateEnd is left unchanged.
                    if (DateTime.TryParse(_dateEndString, out tempDT))
                        DateEnd = tempDT;
                }
            }
        }

        private DateTime _dateEndMessage;
        public DateTime DateEndMessage
        {
            get { return _dateEndMessage; }
            set
            {
                if (_dateEndMessage != value)
                {
                    string[] stringSeparator1 = new[] { " " };
                    string[] dstr = value.ToString(new CultureInfo("ru-RU")).Split(stringSeparator1, StringSplitOptions.None);
                    DateEndString = dstr[0] + " " + dstr[1];
                }
                _dateEndMessage = value;
            }
        }

        private string _bindingToAccount;
        public string BindingToAccount
        {
            get { return _bindingToAccount; }
            set
            {
                _bindingToAccount = value;
            }
        }

        private int _robotsCount;
        public int RobotsCount
        {
            get { return _robotsCount; }
            set
            {
                _robotsCount = value;
            }
        }

        private string _robotsCountString;
        public string RobotsCountString
        {
            get { return _robotsCountString; }
            set
            {
                if (_robotsCountString != value)
                {
                    int result;
                    // Text that fails to parse is dropped entirely: the getter keeps returning the
                    // last valid text and RobotsCount stays as it was.
                    if (int.TryParse(value, out result))
                    {
                        _robotsCountString = value;
                        RobotsCount = result;
                    }
                }
            }
        }


        private int _limitContracts;
        public int LimitContracts
        {
            get { return _limitContracts; }
            set
            {
                _limitContracts = value;
            }
        }

        private string _limitContractsString;
        public string LimitContractsString
        {
            get { return _limitContractsString; }
            set
            {
                if (_limitContractsString != value)
                {
                    _limitContractsString = value;
                    int result = 0;
                    // The text is stored even when parsing fails, and TryParse then leaves result
                    // at 0, so "abc" sets LimitContracts to 0.
                    int.TryParse(value, out result);
                    LimitContracts = result;
                }
            }
        }

        private double _limitMoney;
        public double LimitMoney
        {
            get { return _limitMoney; }
            set
            {
                _limitMoney = value;
            }
        }

        private string _limitMoneyString;
        public string LimitMoneyString
        {
            get { return _limitMoneyString; }
            set
            {
                if (_limitMoneyString != value)
                {
                    _limitMoneyString = value;
                    double result = 0;
                    // Invalid text sets LimitMoney to 0, and the decimal and group separators
                    // accepted follow the current culture.
                    double.TryParse(value, out result);
                    LimitMoney = result;
                }
            }
        }

        private bool _notOptimization;
        public bool NotOptimization
        {
            get { return _notOptimization; }
            set
            {
                _notOptimization = value;
            }
        }

        private string _scriptSource;
        public string ScriptSource
        {
            get { return _scriptSource; }
            set
            {
                _scriptSource = value;
            }
        }

        private string _nameScript;
        public string NameScript
        {
            get { return _nameScript; }
            set
            {
                _nameScript = value;
            }
        }

        public ContainerInfoModel()
        {
        }

        /// <summary>
        /// Restores the nine values by the keys written in GetObjectData. The two dates go through
        /// their setters, which rebuild DateEndString, and the other string twins stay null.
        /// </summary>
        protected ContainerInfoModel(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            DateEnd = (DateTime)info.GetValue("DateEnd", typeof(DateTime));
            DateEndMessage = (DateTime)info.GetValue("DateEndMessage", typeof(DateTime));
            BindingToAccount = (string)info.GetValue("BindingToAccount", typeof(string));
            RobotsCount = (int)info.GetValue("RobotsCount", typeof(int));
            LimitContracts = (int)info.GetValue("LimitContracts", typeof(int));
            LimitMoney = (double)info.GetValue("LimitMoney", typeof(double));
            NotOptimization = (bool)info.GetValue("NotOptimization", typeof(bool));
            ScriptSource = (string)info.GetValue("ScriptSource", typeof(string));
            NameScript = (string)info.GetValue("NameScript", typeof(string));
        }

        /// <summary>
        /// Writes the numeric values, not their string twins; any key added here must also be read
        /// back in the protected constructor under the same name and type.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("DateEnd", DateEnd);
            info.AddValue("DateEndMessage", DateEndMessage);
            info.AddValue("BindingToAccount", BindingToAccount);
            info.AddValue("RobotsCount", RobotsCount);
            info.AddValue("LimitContracts", LimitContracts);
            info.AddValue("LimitMoney", LimitMoney);
            info.AddValue("NotOptimization", NotOptimization);
            info.AddValue("ScriptSource", ScriptSource);
            info.AddValue("NameScript", NameScript);
        }
    }
}
