/*
 * Pairs a symbol with its class code as two independent strings, each setter raising
 * OnPropertyChanged so bound views refresh. It is marked serializable and has the public
 * parameterless constructor that XML serialization needs; nothing here checks that the two values
 * belong together or are set at all.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;

namespace HistoryStorage.Model
{
    /// <summary>
    /// Symbol
    /// </summary>
    [Serializable]
    public class DownLoaderSymbolModel : ViewModelBase, ISerializable
    {
        private string _symbol;
        private string _classCode;
        #region Properties
   
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; OnPropertyChanged(); }
        }

        public string ClassCode
        {
            get { return _classCode; }
            set { _classCode = value; OnPropertyChanged(); }
        }


        #endregion

        public DownLoaderSymbolModel()
        {
        }

        public DownLoaderSymbolModel(SerializationInfo info, StreamingContext context)
        {
        }

        #region public method

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }


        #endregion
    }
}
