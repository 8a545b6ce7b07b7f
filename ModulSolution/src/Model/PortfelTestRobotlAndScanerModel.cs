/*
 * Bundles a robot model, a scanner model and test settings into one object that can be saved. The
 * test settings are the strategy item, time frame, source, percent of initial capital and
 * portfolio flag. GetObjectData writes seven named values, and the special constructor reads them
 * back by the same keys, so both lists must change together. PeriodTest and IsSelectedScaner are
 * left out of that list and marked XmlIgnore, so neither survives a save and reload.
 */
using BelbeNor;
using System;
using System.Xml.Serialization;
using HistoryStorage.Model;
using DralaTec.Model;
using DralaTec.ScanerModel;
using System.Runtime.Serialization;

namespace ModulSolution.Model
{
    /// <summary>
    /// Runtime formatters need this attribute alongside ISerializable before they will accept the
    /// type at all.
    /// </summary>
    [Serializable()]
    public class PortfelTestRobotlAndScanerModel : ViewModelBase, ISerializable
    {
        public PortfelTestRobotlAndScanerModel()
        {
        }


        /// <summary>
        /// GetValue throws SerializationException if any of the seven keys is missing from the
        /// stream. The ViewModelBase part of the object gets no values from it.
        /// </summary>
        public PortfelTestRobotlAndScanerModel(SerializationInfo info, StreamingContext context)
        {
            this.IsPortfelTest = (bool)info.GetValue("IsPortfelTest", typeof(bool));
            this.Brm = (BaseRobotModel)info.GetValue("Brm", typeof(BaseRobotModel));
            this.Bsm = (BaseScanerModel)info.GetValue("Bsm", typeof(BaseScanerModel));
            this.Source = (string)info.GetValue("Source", typeof(string));
            this.StratetgyItem = (StratetgyItem)info.GetValue("StratetgyItem", typeof(StratetgyItem));
            this.TimeFrame = (string)info.GetValue("TimeFrame", typeof(string));
            this.PercentOfInitCapital = (double)info.GetValue("PercentOfInitCapital", typeof(double));
        }

        public bool IsPortfelTest { get; set; }

        [XmlIgnore]
        public PeriodTestModel PeriodTest { get; set; }

        public BaseRobotModel Brm { get; set; }

        public BaseScanerModel Bsm { get; set; }

        private StratetgyItem _stratetgyItem;

        public StratetgyItem StratetgyItem
        {
            get { return _stratetgyItem; }
            set { _stratetgyItem = value; }
        }

        private string _timeFrame;

        public string TimeFrame
        {
            get { return _timeFrame; }
            set { _timeFrame = value; }
        }

        private double _percentOfInitCapital;

        public double PercentOfInitCapital
        {
            get { return _percentOfInitCapital; }
            set { _percentOfInitCapital = value; }
        }

        private string _source;

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        private bool _isSelectedScaner;

        [XmlIgnore]
        public bool IsSelectedScaner
        {
            get { return _isSelectedScaner; }
            set { _isSelectedScaner = value; }
        }

        /// <summary>
        /// Writes only the members declared here; nothing from ViewModelBase is added, and no base
        /// GetObjectData is called.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IsPortfelTest", this.IsPortfelTest, typeof(bool));
            info.AddValue("Brm", this.Brm, typeof(BaseRobotModel));
            info.AddValue("Bsm", this.Bsm, typeof(BaseScanerModel));
            info.AddValue("Source", this.Source, typeof(string));
            info.AddValue("StratetgyItem", this.StratetgyItem, typeof(StratetgyItem));
            info.AddValue("TimeFrame", this.TimeFrame, typeof(string));
            info.AddValue("PercentOfInitCapital", this.PercentOfInitCapital, typeof(double));
        }
    }
}
