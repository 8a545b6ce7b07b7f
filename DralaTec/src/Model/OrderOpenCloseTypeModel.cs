/*
 * Holds the settings that govern opening and closing a position, grouping nested setting models
 * (templates, order management for open and close, commission, glass, chart, candle timing, common
 * robot settings) with a few plain values. The parameterless constructor creates every nested
 * model, so the copy constructor and Copy can call each nested model's own Copy without first
 * creating it. Copy transfers the nested settings and some plain values, but restamps the
 * activation time with the current time instead of copying it. The ISerializable members write and
 * read no values.
 */
using System;
using System.Runtime.Serialization;
using DralaTec.Model.ModelsForRobots;
using BelbeNor;
using BelbeNor.CommonSettings.Storages;

namespace DralaTec.Model
{
    /// <summary>
    /// Класс хранит настройки для открытия закрытия позиции. Передается в Решение.
    /// </summary>
    [Serializable]
    public class OrderOpenCloseTypeModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Stamped with local DateTime.Now at construction and again on every Copy.
        /// </summary>
        private DateTime _lastTimeActivationDeactioan;

        public DateTime LastTimeActivationDeactioan
        {
            get
            {
                return _lastTimeActivationDeactioan;
            }
            set
            {
                _lastTimeActivationDeactioan = value;
            }
        }

        private int _TimeChekcActivationDeaction;

        public int TimeChekcActivationDeaction
        {
            get
            {
                return _TimeChekcActivationDeaction;
            }
            set
            {
                _TimeChekcActivationDeaction = value;
            }
        }


        private TemplateModel _templates;

        public TemplateModel Templates
        {
            get
            {
                return _templates;
            }
            set
            {
                _templates = value;
            }
        }

        private ComissionCommonModel _comissionCommon;
   
        /// <summary>
        /// Общие настройки комиссии для стакана.
        /// </summary>
        public ComissionCommonModel ComissionCommon
        {
            get { return _comissionCommon; }
            set { _comissionCommon = value; }
        }

        private ManagmentOrders _openManagmentOrders;

        /// <summary>
        /// Контроллирует управлением заявкой на открытие позиции. - если заявка уже выставлялась.
        /// </summary>
        public ManagmentOrders OpenManagmentOrders
        {
            get { return _openManagmentOrders; }
            set { _openManagmentOrders = value; }
        }

        private ManagmentOrders _closeManagmentOrders;

        /// <summary>
        /// Контроллирует управлением заявкой на закрытие позиции. - если заявка уже выставлялась.
        /// </summary>
        public ManagmentOrders CloseManagmentOrders
        {
            get { return _closeManagmentOrders; }
            set { _closeManagmentOrders = value; }
        }

        private TimeCloseBeforeCandleModel _timeCloseBeforeCandle;
        /// <summary>
        /// Закрывать позицию до закрытия свечи.
        /// </summary>
        public TimeCloseBeforeCandleModel TimeCloseBeforeCandle
        {
            get { return _timeCloseBeforeCandle; }
            set { _timeCloseBeforeCandle = value; }
        }

        private ChartServiseModel _chartService;
        public ChartServiseModel ChartService
        {
            get { return _chartService; }
            set { _chartService = value; }
        }

        private GlassSettingModel _glassSetting;
        /// <summary>
        /// Интерфейс для стакана. Привязывает параметры выставленной заявки к состоянию стакана.
        /// </summary>
        public GlassSettingModel GlassSetting
        {
            get { return _glassSetting; }
            set { _glassSetting = value; }
        }

        private CommonSettingRobotModel _commonSetting;

        public CommonSettingRobotModel CommonSetting
        {
            get { return _commonSetting; }
            set
            {
                _commonSetting = value;

            }
        }

        /// <summary>
        /// Закрыть позицию через заданное число баров после открытия
        /// </summary>
        public bool CloseTimePozAfterOpen { get; set; }
        public double CloseTimePozAfterOpenValue { get; set; }
        public int CloseTimePozAfterOpenValueMin { get; set; }

        /// <summary>
        /// Как сохраняются серии данных робота
        /// </summary>
        public TypeSaveData SaveSeriesData { get; set; }

        /// <summary>
        /// Adds nothing to info, so serializing through ISerializable stores none of this object's
        /// values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }

        /// <summary>
        /// Every nested model is created here so none starts null. Copy and the copy constructor
        /// rely on this when they call Copy on each nested model.
        /// </summary>
        public OrderOpenCloseTypeModel()
        {
            this.ChartService = new ChartServiseModel();
            this.CloseManagmentOrders = new ManagmentOrders();
            this.OpenManagmentOrders = new ManagmentOrders();
            this.ComissionCommon = new ComissionCommonModel();
            this.CommonSetting = new CommonSettingRobotModel();
            this.Templates = new TemplateModel();
            this.TimeCloseBeforeCandle = new TimeCloseBeforeCandleModel();
            this.GlassSetting = new GlassSettingModel();
            // Local time, not UTC.
            this.LastTimeActivationDeactioan = DateTime.Now;
        }

        public OrderOpenCloseTypeModel(OrderOpenCloseTypeModel order)
            : this()
        {
            // The chained this() runs first and creates the nested models, so this call finds them
            // in place.
            this.Copy(order);
        }

        /// <summary>
        /// Copies nested settings through each nested model's own Copy, so this instance keeps its
        /// own nested objects instead of sharing the source's.
        /// </summary>
        public void Copy(OrderOpenCloseTypeModel order)
        {
            // Any exception is caught and dropped, and steps done before it stay applied. A null
            // order throws on the first line, so nothing changes. A failure inside, say, the
            // CommonSetting copy leaves the templates, both order managers and the glass settings
            // already copied while the rest keep their old values.
            try
            {
                this.Templates.Copy(order.Templates);
                this.CloseManagmentOrders.Copy(order.CloseManagmentOrders);
                this.OpenManagmentOrders.Copy(order.OpenManagmentOrders);
                this.GlassSetting.Copy(order.GlassSetting);
                this.CommonSetting.Copy(order.CommonSetting);
                this.ComissionCommon.Copy(order.ComissionCommon);
                this.ChartService.Copy(order.ChartService);
                this.GlassSetting.Copy(order.GlassSetting);
                this.TimeCloseBeforeCandle.Copy(order.TimeCloseBeforeCandle);
                // The plain fields are copied by assignment after all nested copies succeed, so an
                // earlier exception skips them.
                this.TimeChekcActivationDeaction = order.TimeChekcActivationDeaction;
                this.SaveSeriesData = order.SaveSeriesData;
                // The source's activation time is not carried over. The copy is stamped with the
                // moment it was made.
                this.LastTimeActivationDeactioan = DateTime.Now;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Ignores info, so a deserialized instance gets the same defaults as the parameterless
        /// constructor.
        /// </summary>
        public OrderOpenCloseTypeModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : this()
        {
        }
    }
}
