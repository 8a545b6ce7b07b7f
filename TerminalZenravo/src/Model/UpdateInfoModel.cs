/*
 * Describes one server-listed update: version string, release date, description, reference, update
 * category and importance rating. UpdateLogic matches Verson against "1.0" or "2.0", keeps the
 * newest DateUpdate, and groups entries by TypeUpdate.
 */
using System;

namespace TerminalZenravo.Model
{
    public class UpdateInfoModel
    {
        

        private string _version;
        public string Verson
        {
            get { return _version; }
            set { _version = value; }
        }

        private DateTime _dateUpdate;
        public DateTime DateUpdate
        {
            get { return _dateUpdate; }
            set { _dateUpdate = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _reference;
        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        private string _typeUpdate;
        public string TypeUpdate
        {
            get { return _typeUpdate; }
            set { _typeUpdate = value; }
        }

        /// <summary>
        /// Важность: Важно, Критично
        /// </summary>
        public string Rating { get; set; }

        
    }
}
