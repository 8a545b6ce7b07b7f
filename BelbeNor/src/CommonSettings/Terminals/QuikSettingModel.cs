/*
 * Holds a terminal's collection of DdeGlass items. The constructor leaves the collection null, and
 * XmlIgnore means XmlSerializer neither writes nor reads it.
 */
using System.Collections.ObjectModel;

namespace BelbeNor.CommonSettings.Terminals
{
    using System.Xml.Serialization;
    using BelbeNor.Table;

    public class QuikSettingModel : ViewModelBase
    {
        private ObservableCollection<DdeGlass> _ddeGalssCol;
        [XmlIgnore]
        public ObservableCollection<DdeGlass> DdeGalssCol
        {
            get { return _ddeGalssCol; }
            set 
            { 
                _ddeGalssCol = value; 
                OnPropertyChanged("DdeGalssCol"); 
            }
        }

        #region Конструкторы
        public QuikSettingModel()
            : base()
        {
        }
        #endregion Конструкторы
    }
}
