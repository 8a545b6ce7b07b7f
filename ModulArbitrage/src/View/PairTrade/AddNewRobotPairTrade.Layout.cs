/*
 * Builds the window for adding a pair-trade robot in code. It creates each control, attaches
 * handlers to selection, text, check and click events, and places everything in a tab control
 * docked above a bottom row of buttons. The first tab stacks the general settings as horizontal
 * label-and-input rows made by CreateLayoutRow, ending with a group box for the compress settings.
 * Each of the other six tabs hosts one user control. The fields stay null until
 * InitializeComponent runs, so handlers and other code must not touch them before that call.
 */
using System.Windows;
using System.Windows.Controls;
using ModulArbitrage.UserControl.PairTrade;
using ModulSolution.View.UC;
using StyleAndControls.Controls;

namespace ModulArbitrage.View.PairTrade
{
    /// <summary>
    /// Logica di interazione per AddNewRobotPairTrade.xaml
    /// </summary>
    public partial class AddNewRobotPairTrade : Window
    {
        /// <summary>
        /// Holds seven tabs in insertion order: the general panel (an unnamed TabItem with no
        /// field), then TbiLimInstr, TbiInstruments, TbiOrders2, TbiStopOrders, TbiRisk and
        /// TbiTime.
        /// </summary>
        internal TabControl BaseSetting;
        internal TextBlock TxblTypeClientCode;
        internal TextBlock TxblTypeClientCodeError;
        internal ComboBox CmbxTypeClientCode;
        internal TextBlock TxblTypeMarketClientCode;
        internal ComboBox CmbxTypeMarketClientCode;
        internal TextBlock TxblTypeRobot;
        internal ComboBox CmbxTypeRobot;
        internal TextBlock TxblTypeInstrument;
        internal TextBlock TxblTypeInstrumentError;
        internal ComboBox CmbxTypeInstrument;
        internal TextBlock TxblPosSize;
        internal TextBox TxbxPosSize;
        internal TextBlock TxblNameRobot;
        internal TextBoxFiltrName TxbxName;
        internal TextBlock TxblTypeClassCode;
        internal ComboBox CmbxTypeClassCode;
        internal TextBlock TxblTag;
        internal TextBox TxbxTag;
        internal TextBlock TxblTypeTimeframe;
        internal ComboBox CmbxTypeTimeframe;
        internal TextBlock TxblTimeframe;
        internal MyDitgitTexBox TxbxTimeframe;
        internal Button BtnSettingSizePos;
        internal TextBlock TxblPortfelName;
        internal TextBox TxbxPortfelName;
        internal GroupBox GpbxCompress;
        /// <summary>
        /// Serves as the header of GpbxCompress, so it is not part of GridCompress; Checked and
        /// Unchecked go to separate handlers.
        /// </summary>
        internal CheckBox ChbxIsCompress;
        internal Grid GridCompress;
        internal TextBlock TxblTypeTimeframeCompress;
        internal ComboBox CmbxTypeTimeframeCompress;
        internal TextBlock TxblTimeframeCompress;
        internal ComboBox CmbxTimeframeCompress;
        internal CheckBox ChbxIsUseDecompressCandleForTrade;
        internal TextBlock TxblIsUseDecompressCandleForTrade;
        internal TabItem TbiLimInstr;
        internal UcLimInstr2 UcLimitInstrument;
        internal TabItem TbiInstruments;
        internal UcRobotPairTradeInstruments UcRobotInstr;
        internal TabItem TbiOrders2;
        internal UcOrdersView OrdersView;
        internal TabItem TbiStopOrders;
        internal UcStopsView StopsView;
        internal TabItem TbiRisk;
        internal UcRisksView2 UcRisk;
        internal TabItem TbiTime;
        internal UcTimeTradeView UcTimeTrade;
        internal Button ButtonAccept;
        internal Button ButtonCancel;
        internal CheckBox ChbxNotCalculation;

        /// <summary>
        ///     Builds the window layout and wires the control events
        /// </summary>
        public void InitializeComponent()
        {
            // General settings
            TxblTypeClientCode = new TextBlock();
            TxblTypeClientCodeError = new TextBlock();
            CmbxTypeClientCode = new ComboBox();
            CmbxTypeClientCode.SelectionChanged += OnAccountSelectionChanged;

            TxblTypeMarketClientCode = new TextBlock();
            CmbxTypeMarketClientCode = new ComboBox();

            TxblTypeRobot = new TextBlock();
            CmbxTypeRobot = new ComboBox();

            TxblTypeInstrument = new TextBlock();
            TxblTypeInstrumentError = new TextBlock();
            CmbxTypeInstrument = new ComboBox();
            CmbxTypeInstrument.SelectionChanged += OnInstrumentChanged;

            TxblPosSize = new TextBlock();
            TxbxPosSize = new TextBox();

            TxblNameRobot = new TextBlock();
            TxbxName = new TextBoxFiltrName();

            TxblTypeClassCode = new TextBlock();
            CmbxTypeClassCode = new ComboBox();
            CmbxTypeClassCode.SelectionChanged += OnClassCodeChanged;

            TxblTag = new TextBlock();
            TxbxTag = new TextBox();

            TxblTypeTimeframe = new TextBlock();
            CmbxTypeTimeframe = new ComboBox();
            CmbxTypeTimeframe.SelectionChanged += OnTimeframeTypeChanged;

            TxblTimeframe = new TextBlock();
            TxbxTimeframe = new MyDitgitTexBox();
            TxbxTimeframe.TextChanged += OnTimeframeTextChanged;

            BtnSettingSizePos = new Button();
            BtnSettingSizePos.Click += OnPositionSizeClick;

            TxblPortfelName = new TextBlock();
            TxbxPortfelName = new TextBox();

            // Timeframe Compress
            GpbxCompress = new GroupBox();
            ChbxIsCompress = new CheckBox();
            ChbxIsCompress.Checked += OnCompressChecked;
            ChbxIsCompress.Unchecked += OnCompressUnchecked;
            GridCompress = new Grid();

            TxblTypeTimeframeCompress = new TextBlock();
            CmbxTypeTimeframeCompress = new ComboBox();
            CmbxTypeTimeframeCompress.SelectionChanged += OnCompressTimeframeTypeChanged;

            TxblTimeframeCompress = new TextBlock();
            CmbxTimeframeCompress = new ComboBox();

            ChbxIsUseDecompressCandleForTrade = new CheckBox();
            TxblIsUseDecompressCandleForTrade = new TextBlock();

            var compressPanel = new StackPanel();
            compressPanel.Children.Add(CreateLayoutRow(TxblTypeTimeframeCompress, CmbxTypeTimeframeCompress));
            compressPanel.Children.Add(CreateLayoutRow(TxblTimeframeCompress, CmbxTimeframeCompress));
            compressPanel.Children.Add(CreateLayoutRow(ChbxIsUseDecompressCandleForTrade,
                TxblIsUseDecompressCandleForTrade));
            GridCompress.Children.Add(compressPanel);

            GpbxCompress.Header = ChbxIsCompress;
            GpbxCompress.Content = GridCompress;

            var generalPanel = new StackPanel();
            generalPanel.Children.Add(CreateLayoutRow(TxblTypeClientCode, TxblTypeClientCodeError, CmbxTypeClientCode));
            generalPanel.Children.Add(CreateLayoutRow(TxblTypeMarketClientCode, CmbxTypeMarketClientCode));
            generalPanel.Children.Add(CreateLayoutRow(TxblTypeRobot, CmbxTypeRobot));
            generalPanel.Children.Add(CreateLayoutRow(TxblTypeInstrument, TxblTypeInstrumentError, CmbxTypeInstrument));
            generalPanel.Children.Add(CreateLayoutRow(TxblPosSize, TxbxPosSize));
            generalPanel.Children.Add(CreateLayoutRow(TxblNameRobot, TxbxName));
            generalPanel.Children.Add(CreateLayoutRow(TxblTypeClassCode, CmbxTypeClassCode));
            generalPanel.Children.Add(CreateLayoutRow(TxblTag, TxbxTag));
            generalPanel.Children.Add(CreateLayoutRow(TxblTypeTimeframe, CmbxTypeTimeframe));
            generalPanel.Children.Add(CreateLayoutRow(TxblTimeframe, TxbxTimeframe));
            generalPanel.Children.Add(CreateLayoutRow(BtnSettingSizePos));
            generalPanel.Children.Add(CreateLayoutRow(TxblPortfelName, TxbxPortfelName));
            generalPanel.Children.Add(GpbxCompress);

            // Tabs
            UcLimitInstrument = new UcLimInstr2();
            TbiLimInstr = new TabItem { Content = UcLimitInstrument };

            UcRobotInstr = new UcRobotPairTradeInstruments();
            TbiInstruments = new TabItem { Content = UcRobotInstr };

            OrdersView = new UcOrdersView();
            TbiOrders2 = new TabItem { Content = OrdersView };

            StopsView = new UcStopsView();
            TbiStopOrders = new TabItem { Content = StopsView };

            UcRisk = new UcRisksView2();
            TbiRisk = new TabItem { Content = UcRisk };

            UcTimeTrade = new UcTimeTradeView();
            TbiTime = new TabItem { Content = UcTimeTrade };

            BaseSetting = new TabControl();
            BaseSetting.Items.Add(new TabItem { Content = generalPanel });
            BaseSetting.Items.Add(TbiLimInstr);
            BaseSetting.Items.Add(TbiInstruments);
            BaseSetting.Items.Add(TbiOrders2);
            BaseSetting.Items.Add(TbiStopOrders);
            BaseSetting.Items.Add(TbiRisk);
            BaseSetting.Items.Add(TbiTime);

            // Buttons
            ButtonAccept = new Button();
            ButtonAccept.Click += OnSaveClicked;

            ButtonCancel = new Button();
            ButtonCancel.Click += OnOkClick;

            ChbxNotCalculation = new CheckBox();

            var buttonsPanel = CreateLayoutRow(ButtonAccept, ButtonCancel, ChbxNotCalculation);

            var root = new DockPanel();
            DockPanel.SetDock(buttonsPanel, Dock.Bottom);
            root.Children.Add(buttonsPanel);
            root.Children.Add(BaseSetting);

            Content = root;
        }

        /// <summary>
        /// Returns a horizontal StackPanel holding the given elements in argument order, so the
        /// first argument appears leftmost; with no arguments the row is empty.
        /// </summary>
        private static StackPanel CreateLayoutRow(params UIElement[] elements)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (var element in elements)
            {
                // A WPF element can have only one logical parent, so an element passed here must
                // not already be placed in another panel.
                row.Children.Add(element);
            }

            return row;
        }
    }
}
