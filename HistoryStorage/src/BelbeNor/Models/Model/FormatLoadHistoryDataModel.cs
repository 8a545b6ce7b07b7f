/*
 * Holds a named load format as plain fields: a list of field-format strings, field and decimal
 * separator strings, date and time format strings, and the two ints IgnoreRowStratFile and
 * IgnoreRowEndFile. Every property only stores or returns its backing field and calls nothing
 * else.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace BelbeNor.Models.Model
{
    [Serializable]
    public class FormatLoadHistoryDataModel : ViewModelBase, ISerializable
    {
        #region private Fieled

         private String _name;
        /// <summary>
        /// The setter keeps the collection instance it is given rather than copying it, so changes
        /// made through the caller's reference appear here as well.
        /// </summary>
        private ObservableCollection<string> _fieldFormatList;
        private string _fieldSeparator;
        private string _decimalSeparator;
        private string _dateFormat;
        private string _timeFormat;
        /// <summary>
        /// The setters accept any int, zero and negative values included.
        /// </summary>
        private int _ignoreRowStratFile;
        private int _ignoreRowEndFile;
       

        #endregion
        #region public Prop

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                
            }
        }

        public ObservableCollection<string> FieldFormatList
        {
            get { return _fieldFormatList; }
            set
            {
                _fieldFormatList = value;
            }
        }

         public string FieldSeparator
        {
            get { return _fieldSeparator; }
            set
            {
                _fieldSeparator = value;
               
            }
        }

        public string DecimalSeparator
        {
            get { return _decimalSeparator; }
            set
            {
                _decimalSeparator = value;
                
            }
        }

        public string DateFormat
        {
            get { return _dateFormat; }
            set
            {
                _dateFormat = value;
              
            }
        }

        public string TimeFormat
        {
            get { return _timeFormat; }
            set
            {
                _timeFormat = value;
                
            }
        }

        public int IgnoreRowStratFile
        {
            get { return _ignoreRowStratFile; }
            set
            {
                _ignoreRowStratFile = value;
               
            }
        }
        public int IgnoreRowEndFile
        {
            get { return _ignoreRowEndFile; }
            set
            {
                _ignoreRowEndFile = value;
                
            }
        }
        #endregion

        #region ISerrialization

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
           
            
        }
        #endregion

        #region ctor
        /// <summary>
        /// Leaves every field at its default: Name, the separators, both formats and
        /// FieldFormatList are null until set, and both row counts are 0.
        /// </summary>
        public FormatLoadHistoryDataModel()
        {
            
        }

        public FormatLoadHistoryDataModel(SerializationInfo info, StreamingContext context)
        {
           
           

        }
        #endregion
    }
}
