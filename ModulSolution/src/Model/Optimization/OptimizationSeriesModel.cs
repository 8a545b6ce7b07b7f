/*
 * Holds a named optimization series and its collection of series settings, and supports .NET
 * runtime serialization through ISerializable: a formatter calls GetObjectData to write an
 * instance and the SerializationInfo/StreamingContext constructor to rebuild one.
 */
namespace ModulSolution.Model.Optimization
{
    using System;
    using BelbeNor;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    using DralaTec.Model;

    [Serializable]
    public class OptimizationSeriesModel : ViewModelBase, ISerializable
    {
        private string _name;

        /// <summary>
        /// ObservableCollection raises CollectionChanged when settings are added or removed, so
        /// bound views can follow the list.
        /// </summary>
        private ObservableCollection<OptimizationSeriesSettingModel> _settings;

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
            }
        }

        public ObservableCollection<OptimizationSeriesSettingModel> Settings
        {
            get
            {
                return this._settings;
            }

            set
            {
            }
        }

        public OptimizationSeriesModel(SerializationInfo info, StreamingContext context)
        {
        }

        public OptimizationSeriesModel()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
