/*
 * Holds the state of one instrument view: a current instrument, a collection of instruments from
 * script sources, and a list of current positions. Replacing FinInfo, ColFinInfoFromScript or
 * Positions calls OnPropertyChanged from the base class; setting IsUpdateInstrument does not.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using DralaTec.Model;
using DralaTec.Model.Interfaces;
using BelbeNor;

namespace DralaTec.Data
{
    public class FinInfoCollection : ViewModelBase
    {
        #region Properties
        private bool _isUpdateInstrument = true;

        /// <summary>
        /// XmlSerializer skips this flag, so a deserialized object keeps the initializer's true.
        /// </summary>
        [XmlIgnore]
        public bool IsUpdateInstrument
        {
            get { return _isUpdateInstrument; }
            set { _isUpdateInstrument = value; }
        }

        /// <summary>
        /// Initialized so FinInfo is not null on a new instance unless a caller assigns null.
        /// </summary>
        private FinInfoInstrument _finInfo = new FinInfoInstrument();
        public FinInfoInstrument FinInfo
        {
            get { return _finInfo; }
            set { _finInfo = value; OnPropertyChanged(); }
        }
        #endregion

        #region Properties
        #region ObservableCollection<FinInfoInstrument> FinInfoFromScript

        /// <summary>Список скриптовых источников данных.</summary>
        private ObservableCollection<FinInfoInstrument> _colFinInfoFromScript = new ObservableCollection<FinInfoInstrument>();

        /// <summary>Список скриптовых источников данных.</summary>
        public ObservableCollection<FinInfoInstrument> ColFinInfoFromScript
        {
            get { return _colFinInfoFromScript; }
            // Only replacing the whole collection notifies here; item changes come through the
            // collection's own CollectionChanged.
            set { _colFinInfoFromScript = value; OnPropertyChanged(); }
        }
        #endregion
        #endregion

        #region Properties
        #region List<IPosition> Positions

        /// <summary>Список текущих позиций.</summary>
        private List<IPosition> _positions = new List<IPosition>();

        /// <summary>Список текущих позиций.</summary>
        public List<IPosition> Positions
        {
            get { return _positions; }
            // List raises no change events, so only replacing the list notifies.
            set { _positions = value; OnPropertyChanged(); }
        }
        #endregion
        #endregion
    }
}
