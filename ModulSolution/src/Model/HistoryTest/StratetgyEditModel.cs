/*
 * Holds editable metadata for one strategy as ten independent get/set properties, with no
 * validation, events or logic linking them.
 */
namespace ModulSolution.Model.HistoryTest
{
    using System;

    /// <summary>
    /// Until assigned, string properties are null and DateRelease is default(DateTime), which is
    /// DateTime.MinValue.
    /// </summary>
    public class StratetgyEditModel
    {
        private string _description;
        private string _code;
        private string _cheme;
        private DateTime _dateRelease;
        /// <summary>
        /// Unlike the release date, the change date is kept as a string, so no date format is
        /// enforced and any comparison of it is textual.
        /// </summary>
        private string _dateChange;
        private string _version;
        private string _author;
        private string _descriptionText;
        private string _change;
        private string _name;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        public string Cheme
        {
            get
            {
                return _cheme;
            }
            set
            {
                _cheme = value;
            }
        }

        /// <summary>
        /// The setter stores any value as given, including DateTime.MinValue.
        /// </summary>
        public DateTime DateRelease
        {
            get
            {
                return _dateRelease;
            }
            set
            {
                _dateRelease = value;
            }
        }

        public string DateChange
        {
            get
            {
                return _dateChange;
            }
            set
            {
                _dateChange = value;
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        public string Author
        {
            get
            {
                return _author;
            }
            set
            {
                _author = value;
            }
        }

        /// <summary>
        /// Description and DescriptionText are separate fields; setting one does not change the
        /// other.
        /// </summary>
        public string DescriptionText
        {
            get
            {
                return _descriptionText;
            }
            set
            {
                _descriptionText = value;
            }
        }

        public string Change
        {
            get
            {
                return _change;
            }
            set
            {
                _change = value;
            }
        }

        /// <summary>
        /// Name is independent of Code; each keeps whatever was last assigned.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
    }
}
