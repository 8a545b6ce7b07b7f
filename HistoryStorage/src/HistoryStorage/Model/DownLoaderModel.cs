/*
 * Groups the download sources of one exchange and tracks how many of them are set to download
 * automatically. CountSource is a stored value, not worked out on read: UpdateCountSource must be
 * called after DlSource or any source's IsAutoDownLoad changes, and the setter then notifies bound
 * views. Terminal and CountSource are left out of XML, so after reading they are null and 0 until
 * set again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;
using Adapter;
using BelbeNor;

namespace HistoryStorage.Model
{
    [Serializable]
    public class DownLoaderModel : ViewModelBase, ISerializable
    {
        private string _exchangeName;
        private int _countSource;
        private ObservableCollection<DownLoaderSourceModel> _dlSource;


        #region Properties

        /// <summary>
        /// Runtime-only connection, not written to XML.
        /// </summary>
        [XmlIgnore]
        public AbstractTerminal Terminal { get; set; }


        [XmlIgnore]
        public int CountSource
        {
            get { return _countSource; }
            set { _countSource = value; OnPropertyChanged(); }
        }




        public string ExchangeName
        {
            get { return _exchangeName; }
            set { _exchangeName = value; OnPropertyChanged(); }
        }

        public ObservableCollection<DownLoaderSourceModel> DlSource
        {
            get { return _dlSource; }
            set { _dlSource = value; OnPropertyChanged(); }
        }
        #endregion

        public DownLoaderModel()
        {
        }

        public DownLoaderModel(SerializationInfo info, StreamingContext context)
        {
        }

        #region public method

        /// <summary>
        /// Example: three sources flagged true, false, true give CountSource 2. DlSource must not
        /// be null, because Count on a null source throws ArgumentNullException.
        /// </summary>
        public void UpdateCountSource()
        {
            CountSource = DlSource.Count(x => x.IsAutoDownLoad);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
        #endregion
    }   

}
