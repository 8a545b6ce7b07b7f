/*
 * Holds a single chart setting, whether the chart starts collapsed, whose setter stores the value
 * and then calls the inherited OnPropertyChanged.
 */
using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model
{
    [Serializable]
    public class MainChartSettingModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// The initializer runs before any constructor body, so every constructor starts with true.
        /// </summary>
        bool _isDefaultCollapse = true;

        public bool IsDefaultCollapse
        {
            get { return _isDefaultCollapse; }
            set { _isDefaultCollapse = value; OnPropertyChanged(); }
        }

        public MainChartSettingModel()
        {
        }

        public MainChartSettingModel(MainChartSettingModel setting)
        {
        }

        public MainChartSettingModel(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
