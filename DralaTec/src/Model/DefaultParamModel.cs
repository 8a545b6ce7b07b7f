/*
 * Groups a robot's default settings: display and calculation flags, type strings, a working
 * timeframe and a second timeframe to compress from, plus six nested models for position size,
 * order open/close type, stop orders, risk, trading time and chart setup. It is a plain class
 * rather than a ViewModelBase, and its setters only store values. The empty constructor leaves
 * flags false, integers zero, and every string and nested model null, so callers must fill the
 * nested models before reading through them.
 */
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;

namespace DralaTec.Model
{
    public class DefaultParamModel
    {
        /// <summary>
        /// Booleans default to false, so a freshly built model has glass view, the no-calculation
        /// flag, pretrade emulation and compress-from all switched off.
        /// </summary>
        private bool _isGlassView;
        private bool _isNotCalculationScript;
        private string _typeLotnost;
        private string _typeRobot;
        private string _typeTorg;
        private bool _isPretradeEmulatorOnSourceData;
        private string _tag;
        private string _typeTimeframe;
        /// <summary>
        /// Timeframe pairs with TypeTimeframe, and nothing here validates the number, so zero or
        /// negative values pass through unchanged.
        /// </summary>
        private int _timeframe;
        private bool _isUseCompressFromForm;
        /// <summary>
        /// The compress-from type and value are kept apart from TypeTimeframe and Timeframe, and
        /// the class never copies one pair into the other.
        /// </summary>
        private string _typeTimeframeCompressFrom;
        private int _timeframeCompressFrom;

        /// <summary>
        /// The nested models have no default instance, so each getter returns null until its setter
        /// has been called.
        /// </summary>
        private PositionSizeModel _posSize;

        private OrderOpenCloseTypeModel _orderOpenCloseType;

        private StopOrdersForRobotModel _stopOrdersForRobot;

        private RiskRobotModel _riskRobotModel;

        private TimeTradeModel _timeTradeModel;

        private MainChartSettingModel _mainSettingChart;



        public bool IsGlassView
        {
            get { return _isGlassView; }

            set { _isGlassView = value; }

        }

        public bool IsNotCalculationScript
        {
            get { return _isNotCalculationScript; }

            set { _isNotCalculationScript = value; }

        }

        public string TypeLotnost
        {
            get { return _typeLotnost; }

            set { _typeLotnost = value; }

        }

        public string TypeRobot
        {
            get { return _typeRobot; }

            set { _typeRobot = value; }

        }

        public string TypeTorg
        {
            get { return _typeTorg; }

            set { _typeTorg = value; }

        }

        public bool IsPretradeEmulatorOnSourceData
        {
            get { return _isPretradeEmulatorOnSourceData; }

            set { _isPretradeEmulatorOnSourceData = value; }
        }

        public string Tag
        {
            get { return _tag; }

            set { _tag = value; }
        }

        public string TypeTimeframe
        {
            get { return _typeTimeframe; }

            set { _typeTimeframe = value; }
        }

        public int Timeframe
        {
            get { return _timeframe; }

            set { _timeframe = value; }
        }

        public bool IsUseCompressFromForm
        {
            get { return _isUseCompressFromForm; }

            set { _isUseCompressFromForm = value; }
        }

        public string TypeTimeframeCompressFrom
        {
            get { return _typeTimeframeCompressFrom; }

            set { _typeTimeframeCompressFrom = value; }
        }

        public int TimeframeCompressFrom
        {
            get { return _timeframeCompressFrom; }

            set { _timeframeCompressFrom = value; }
        }

        public StopOrdersForRobotModel StopOrdersForRobot
        {
            get { return _stopOrdersForRobot; }

            set { _stopOrdersForRobot = value; }
        }

        public OrderOpenCloseTypeModel OrderOpenCloseType
        {
            get { return _orderOpenCloseType; }

            set { _orderOpenCloseType = value; }
        }

        public PositionSizeModel PosSize
        {
            get { return _posSize; }
            set { _posSize = value; }
        }

        public RiskRobotModel RiskRobotModel
        {
            get { return _riskRobotModel; }

            set { _riskRobotModel = value; }

        }

        public TimeTradeModel TimeTradeModel
        {
            get { return _timeTradeModel; }

            set { _timeTradeModel = value; }

        }

        public MainChartSettingModel MainSettingChart
        {
            get { return _mainSettingChart; }

            set { _mainSettingChart = value; }

        }


        public DefaultParamModel(){}
    }
}
