/*
 * Groups the scanner's chart settings: up to four panes of line settings, plus auto-update and
 * log-refresh flags and a visible point count. Each setter replaces the stored value and raises
 * OnPropertyChanged. Replacing a whole collection notifies bindings through this class, while
 * adding or removing lines is reported by the ObservableCollection itself. The parameterless
 * constructor creates no collections, so each LinesSetting property stays null until it is
 * assigned; callers must assign a collection before adding lines to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using DralaTec.Model;
using BelbeNor;

namespace DralaTec.ScanerModel
{
    [Serializable]
    public class ChartSettingScanerModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// линии первой панели
        /// </summary>
        private ObservableCollection<ChartLineSettingScanerModel> _linesSetting1;
        /// <summary>
        /// линии второй панели
        /// </summary>
        private ObservableCollection<ChartLineSettingScanerModel> _linesSetting2;
        /// <summary>
        /// линии 3 панели
        /// </summary>
        private ObservableCollection<ChartLineSettingScanerModel> _linesSetting3;
        /// <summary>
        /// линии 4 панели
        /// </summary>
        private ObservableCollection<ChartLineSettingScanerModel> _linesSetting4;
        private bool _isAutoUpdate;
        private bool _isRefreshLogs;
        private int _visiblePoint;

        
        
        
        /// <summary>
        /// Reassigning the collection raises PropertyChanged for this property; edits to an
        /// individual line are reported by that ChartLineSettingScanerModel, not by this class.
        /// </summary>
        public ObservableCollection<ChartLineSettingScanerModel> LinesSetting1
        {
            get { return _linesSetting1; }
            set
            {
                _linesSetting1 = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ChartLineSettingScanerModel> LinesSetting2
        {
            get { return _linesSetting2; }
            set
            {
                _linesSetting2 = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ChartLineSettingScanerModel> LinesSetting3
        {
            get { return _linesSetting3; }
            set
            {
                _linesSetting3 = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ChartLineSettingScanerModel> LinesSetting4
        {
            get { return _linesSetting4; }
            set
            {
                _linesSetting4 = value;
                OnPropertyChanged();
            }
        }

        public bool IsAutoUpdate
        {
            get { return _isAutoUpdate; }
            set
            {
                _isAutoUpdate = value;
                OnPropertyChanged();
            }
        }
        public bool IsRefreshLogs
        {
            get { return _isRefreshLogs; }
            set
            {
                _isRefreshLogs = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// No range check is made here, so zero or negative values are stored and reported as
        /// given.
        /// </summary>
        public int VisiblePoint
        {
            get { return _visiblePoint; }
            set
            {
                _visiblePoint = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Leaves all four line collections null and all flags false.
        /// </summary>
        public ChartSettingScanerModel()
        {
        }
        public ChartSettingScanerModel(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }
    }
}
