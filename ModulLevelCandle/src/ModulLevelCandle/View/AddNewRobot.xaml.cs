/*
 * Builds the dialog that creates or edits a trading robot. The constructor takes the robot model,
 * the terminals, a strategy item and a reserve script. It fills each selector from terminal lists
 * and configuration, then preselects the robot's stored values. When the robot's item GUID is
 * empty, the robot is treated as new: it gets three default close-position time rows and an
 * add-style title; otherwise it gets an edit-style title. Several steps write defaults back into
 * the model (timeframe, class code, position size), so the model and the form agree before
 * parameters and the template are applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StyleAndControls.Controls;
using BelbeNor.Config;
using DralaTec.Model; using DralaTec.Model.ModelsForRobots; 
using Adapter.Config;
using HistoryStorage;
using ModulSolution.Model;
using ModulSolution.View.UC;
using Adapter;
using DralaTec;
using BelbeNor.Table;

namespace ModulLevelCandle.View
{
    public partial class AddNewRobot : Window
    {
        /// <summary>
        /// The robot being edited. It is the same object as the constructor's robot argument, so
        /// defaults written through either name change the caller's model.
        /// </summary>
        private BaseRobotModel robotModel;

        /// <summary>
        /// Terminal collection that supplies client-code pairs, class codes and security codes to
        /// the selectors, plus the main settings used for the owner window and the compression
        /// switch.
        /// </summary>
        private AllTerminals terminals;

        /// <summary>
        /// Strategy item whose name and version are put into the window title.
        /// </summary>
        private ModulSolution.Model.StratetgyItem strategyItem;

        Script ReservedScript;

        /// <summary>
        /// Script read from the robot model at construction, before any form values are filled in.
        /// </summary>
        Script RobotScript;

        private string ClientCodeKey = "";

        string InstrumentKey = "";

        PositionSizeModel PositionSizeSettings;

        private BaseRobotModel _primaryValuesRobotBeforSetsRobot;

        /// <summary>
        /// Named controls of the window; the constructor fills them only after InitializeComponent
        /// has run.
        /// </summary>
        internal TabControl BaseSetting;
        internal TextBlock TxblTypeClientCode;
        internal TextBlock TxblTypeClientCodeError;
        internal ComboBox CmbxTypeClientCode;
        internal TextBlock TxblTypeRobot;
        internal ComboBox CmbxTypeRobot;
        internal TextBlock TxblTypeTorg;
        internal ComboBox CmbxTypeTorg;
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
        internal CheckBox ChbxIsCompress;
        internal Grid GridCompress;
        internal TextBlock TxblTypeTimeframeCompress;
        internal ComboBox CmbxTypeTimeframeCompress;
        internal TextBlock TxblTimeframeCompress;
        internal ComboBox CmbxTimeframeCompress;
        internal CheckBox ChbxIsUseDecompressCandleForTrade;
        internal TextBlock TxblIsUseDecompressCandleForTrade;
        internal TabItem TbiRobot;
        internal UserControls.UcRobotParam UcrobotParam;
        internal TabItem TbiPatterns;
        internal UserControls.UcRobotParamPatternList UcrobotParamPatternList;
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

        public AddNewRobot(BaseRobotModel robot, AllTerminals absAbsTerminal, ModulSolution.Model.StratetgyItem stratetgyItem, Script reservScript)
        {
            // Must come first: the control fields used below are not assigned until the layout is
            // loaded.
            this.InitializeComponent();
            RobotScript = (Script)GetScriptRobot(robot);
            ReservedScript = reservScript;
            // The owner is the window taken from the terminals' main settings; a WPF owned window
            // stays above its owner.
            Owner = (Window)GetSettingsOwner(GetMainSettings(absAbsTerminal));
            strategyItem = stratetgyItem;
            this.terminals = absAbsTerminal;
            this.robotModel = robot;

            // An empty GUID marks a robot without an item id. That branch builds an add-style
            // title and seeds default time rows, while the else branch builds an edit-style title.
            if (GetGuidRobotItem(robotModel) == System.Guid.Empty)
            {
                // The Title set by the layout is kept as a prefix, followed by localized pieces
                // around the strategy name and version.
                Title = string.Concat(new object[]
                {
                    Title,
                    LocalizedStrings.Messages.GetString(764),
                    GetStrategyName(stratetgyItem),
                    LocalizedStrings.Messages.GetString(772),
                    GetStrategyVersion(stratetgyItem),
                    LocalizedStrings.Messages.GetString(780)
                });

                // Three close-position rows are appended, at 14:00, 18:45 and 23:45. Each is
                // created with IsUse false, marked to close the position, with TimeBeforeEnd 15
                // and all seven weekdays enabled.
                List<DralaTec.Model.ModelsForRobots.TimeOpenPozModel> rowsFor1400 = ((DralaTec.Model.ModelsForRobots.TimeTradeModel)GetTimeTradeModel(robot)).TimeOpenPozModelslist;
                var closeAt1400 = new DralaTec.Model.ModelsForRobots.TimeOpenPozModel();
                SetIsUse(closeAt1400, false);
                SetIsClosePoz(closeAt1400, true);
                SetTimeBeforeEnd(closeAt1400, 15);
                SetTypeAction(closeAt1400, BelbeNor.Config.CfgBelbeNor.TypeTimeActionClose);
                // Only the time of day is set; the date part is January 1 of year 1, and start and
                // end are the same instant.
                SetTimeStart(closeAt1400, new DateTime(1, 1, 1, 14, 00, 00));
                SetTimeEnd(closeAt1400, new DateTime(1, 1, 1, 14, 00, 00));
                SetIsTorgFriday(closeAt1400, true);
                SetIsTorgMonday(closeAt1400, true);
                SetIsTorgSaturday(closeAt1400, true);
                SetIsTorgSunday(closeAt1400, true);
                SetIsTorgThursday(closeAt1400, true);
                SetIsTorgTuesday(closeAt1400, true);
                SetIsTorgWednesday(closeAt1400, true);
                rowsFor1400.Add(closeAt1400);

                List<DralaTec.Model.ModelsForRobots.TimeOpenPozModel> rowsFor1845 = ((DralaTec.Model.ModelsForRobots.TimeTradeModel)GetTimeTradeModel(robot)).TimeOpenPozModelslist;
                var closeAt1845 = new DralaTec.Model.ModelsForRobots.TimeOpenPozModel();
                SetIsUse(closeAt1845, false);
                SetIsClosePoz(closeAt1845, true);
                SetTimeBeforeEnd(closeAt1845, 15);
                SetTypeAction(closeAt1845, BelbeNor.Config.CfgBelbeNor.TypeTimeActionClose);
                SetTimeStart(closeAt1845, new DateTime(1, 1, 1, 18, 45, 00));
                SetTimeEnd(closeAt1845, new DateTime(1, 1, 1, 18, 45, 00));
                SetIsTorgFriday(closeAt1845, true);
                SetIsTorgMonday(closeAt1845, true);
                SetIsTorgSaturday(closeAt1845, true);
                SetIsTorgSunday(closeAt1845, true);
                SetIsTorgThursday(closeAt1845, true);
                SetIsTorgTuesday(closeAt1845, true);
                SetIsTorgWednesday(closeAt1845, true);
                rowsFor1845.Add(closeAt1845);

                List<DralaTec.Model.ModelsForRobots.TimeOpenPozModel> rowsFor2345 = ((DralaTec.Model.ModelsForRobots.TimeTradeModel)GetTimeTradeModel(robot)).TimeOpenPozModelslist;
                var closeAt2345 = new DralaTec.Model.ModelsForRobots.TimeOpenPozModel();
                SetIsUse(closeAt2345, false);
                SetIsClosePoz(closeAt2345, true);
                SetTimeBeforeEnd(closeAt2345, 15);
                SetTypeAction(closeAt2345, BelbeNor.Config.CfgBelbeNor.TypeTimeActionClose);
                SetTimeStart(closeAt2345, new DateTime(1, 1, 1, 23, 45, 00));
                SetTimeEnd(closeAt2345, new DateTime(1, 1, 1, 23, 45, 00));
                SetIsTorgFriday(closeAt2345, true);
                SetIsTorgMonday(closeAt2345, true);
                SetIsTorgSaturday(closeAt2345, true);
                SetIsTorgSunday(closeAt2345, true);
                SetIsTorgThursday(closeAt2345, true);
                SetIsTorgTuesday(closeAt2345, true);
                SetIsTorgWednesday(closeAt2345, true);
                rowsFor2345.Add(closeAt2345);

                // ApplyTradeDays runs on every row in the list, both pre-existing rows and the
                // three just added; Count is read again on each pass.
                for (int i = 0; i < ((DralaTec.Model.ModelsForRobots.TimeTradeModel)GetTimeTradeModel(robot)).TimeOpenPozModelslist.Count; i++)
                {
                    ApplyTradeDays(((DralaTec.Model.ModelsForRobots.TimeTradeModel)GetTimeTradeModel(robot)).TimeOpenPozModelslist[i]);
                }
            }
            else
            {
                // The edit title does not keep the layout's Title prefix and starts with its own
                // localized text.
                Title = string.Concat(new object[]
                {
                    LocalizedStrings.Messages.GetString(786),
                    GetStrategyName(stratetgyItem),
                    LocalizedStrings.Messages.GetString(772),
                    GetStrategyVersion(stratetgyItem),
                    LocalizedStrings.Messages.GetString(780)
                });
            }

            // Index 0 is the fallback. The loop then picks the first pair whose account and client
            // code both equal the robot's; with no match, index 0 stays selected.
            CmbxTypeClientCode.ItemsSource = terminals.GetPairClienCodesAccount();
            CmbxTypeClientCode.SelectedIndex = 0;
            for (int i = 0; i < CmbxTypeClientCode.Items.Count; i++)
            {
                var ss = CmbxTypeClientCode.Items.GetItemAt(i) as BelbeNor.Table.AccountsPair;
                if (ss != null && (string)GetAccount(ss) == (string)GetRobotAccount(robotModel)
                    && (string)GetAccountClientCode(ss) == (string)GetRobotClientCode(robotModel))
                {
                    CmbxTypeClientCode.SelectedIndex = i;
                    break;
                }
            }

            // With no pairs from the terminals, a single pair holding only the robot's client code
            // is bound, so that code is still shown and selected.
            if (CmbxTypeClientCode.Items.Count == 0)
            {
                List<BelbeNor.Table.AccountsPair> listAccs = new List<AccountsPair>();
                var pair = new BelbeNor.Table.AccountsPair();
                SetAccountClientCode(pair, (string)GetRobotClientCode(robotModel));
                listAccs.Add(pair);
                CmbxTypeClientCode.ItemsSource = listAccs;
                CmbxTypeClientCode.SelectedIndex = 0;
            }

            CmbxTypeRobot.ItemsSource = ConfigTermins.TypeRobot;
            CmbxTypeRobot.SelectedIndex = 0;
            // Selection falls back to the first entry and is replaced by the stored type when the
            // robot has one. The same pattern repeats for timeframe type and trade type.
            if (GetTypeRobot(robotModel) != null)
            {
                CmbxTypeRobot.SelectedValue = GetTypeRobot(robotModel);
            }

            CmbxTypeTimeframe.ItemsSource = CfgBelbeNor.TypeTimeFrame;
            // Index 2 is the default timeframe type. The code assumes CfgBelbeNor.TypeTimeFrame
            // has at least three entries.
            CmbxTypeTimeframe.SelectedIndex = 2;
            if (GetTypeTimeframe(robotModel) != null)
            {
                CmbxTypeTimeframe.SelectedValue = GetTypeTimeframe(robotModel);
            }

            // A timeframe of 0 is written back to the model as 1 before display, so the box shows
            // 1 instead of 0.
            if (GetTimeframe(robotModel) == 0)
            {
                SetTimeframe(robotModel, 1);
            }
            TxbxTimeframe.Text = GetTimeframe(robotModel).ToString();

            CmbxTypeTorg.ItemsSource = ConfigTermins.TypeTorg;
            CmbxTypeTorg.SelectedIndex = 0;
            if (GetTypeTorg(robotModel) != null)
            {
                CmbxTypeTorg.SelectedValue = GetTypeTorg(robotModel);
            }

            // The box starts with the stored name. If that name equals the generated one, it is
            // cleared. The generated name is the instrument, a localized separator, the timeframe
            // (for example 5), another separator and the timeframe type, plus a suffix when
            // compression is on.
            TxbxName.Text = (string)GetRobotName(robot);
            if (!string.IsNullOrEmpty((string)GetRobotName(robotModel)))
            {
                string autoName = string.Concat(new object[]
                {
                    GetInstrument(robotModel),
                    LocalizedStrings.Messages.GetString(822),
                    GetTimeframe(robotModel),
                    LocalizedStrings.Messages.GetString(828),
                    GetTypeTimeframe(robotModel)
                });
                if (GetIsUseCompressFromForm(robotModel))
                {
                    autoName = autoName + LocalizedStrings.Messages.GetString(834);
                }
                if (autoName == (string)GetRobotName(robot))
                {
                    TxbxName.Text = "";
                }
            }

            CmbxTypeClassCode.ItemsSource = terminals.GetClasscodeList();
            CmbxTypeClassCode.SelectedIndex = 0;
            // The robot's class code is selected only when the list contains it. If the robot has
            // no class code, the selected entry's text is written back to the model.
            if (GetRobotClassCode(robot) != null && CmbxTypeClassCode.Items.Contains(GetClassCode(robot)))
            {
                CmbxTypeClassCode.SelectedValue = GetClassCode(robot);
            }
            if (CmbxTypeClassCode.SelectedItem != null && string.IsNullOrEmpty((string)GetClassCode(robot)))
            {
                SetClassCode(robot, CmbxTypeClassCode.SelectedItem.ToString());
            }

            // Instruments are filtered by the robot's class code when that code is in the
            // class-code list; otherwise the unfiltered list is used. A null result leaves the
            // instrument selector unbound.
            IList<string> listInstruments = null;
            if (!string.IsNullOrEmpty((string)GetClassCode(robotModel)) && CmbxTypeClassCode.Items.Contains(GetClassCode(robot)))
            {
                listInstruments = terminals.GetSeccodeList((string)GetClassCode(robotModel));
            }
            else
            {
                listInstruments = terminals.GetSeccodeList();
            }
            if (listInstruments != null)
            {
                // Sorted with the default string ordering. The stored instrument is selected only
                // if present; otherwise the first sorted entry stays selected.
                CmbxTypeInstrument.ItemsSource = listInstruments.OrderBy(x => x);
                CmbxTypeInstrument.SelectedIndex = 0;
                if (GetInstrument(robotModel) != null && CmbxTypeInstrument.Items.Contains(GetInstrument(robotModel)))
                {
                    CmbxTypeInstrument.SelectedValue = GetInstrument(robotModel);
                }
            }

            ChbxIsCompress.IsChecked = GetIsUseCompressFromForm(robotModel);
            // An empty compression timeframe type leaves that selector as it is, while the other
            // compression values are assigned directly from the model.
            if (!string.IsNullOrEmpty((string)GetTypeTimeframeCompress(robotModel)))
            {
                CmbxTypeTimeframeCompress.SelectedItem = GetTypeTimeframeCompress(robotModel);
            }
            CmbxTimeframeCompress.SelectedItem = GetTimeframeCompress(robotModel);
            ChbxIsUseDecompressCandleForTrade.IsChecked = GetIsUseDecompressCandleForTrade(robotModel);
            ChbxNotCalculation.IsChecked = GetIsNotCalculation(robotModel);
            TxbxTag.Text = (string)GetTag(robotModel);

            // A size model with none of the four modes set is made fixed at 1 with the localized
            // name, so the form always has a mode to show.
            if (!IsPositionByPercent(GetPositionSize(robotModel))
                && !IsPositionByMoney(GetPositionSize(robotModel))
                && !IsPositionByRisk(GetPositionSize(robotModel))
                && !IsPositionFixed(GetPositionSize(robotModel)))
            {
                SetIsPositionFixed(GetPositionSize(robotModel), true);
                SetFixedPosition(GetPositionSize(robotModel), 1d);
                SetPositionSizeName(GetPositionSize(robotModel), LocalizedStrings.Messages.GetString(374));
            }
            // A maximum below CfgBelbeNor.MyEpsilon, such as 0, is raised to 1,000,000.
            if (GetMaxPositionSize(GetPositionSize(robotModel)) < CfgBelbeNor.MyEpsilon)
            {
                SetMaxPositionSize(GetPositionSize(robotModel), 1000000);
            }

            TxbxPortfelName.Text = (string)GetPortfelName(robotModel);
            // Parameters and the template are applied after every selector is filled, using the
            // model as adjusted above.
            ApplyRobotParams(robot);
            SetTemplateRobot(robotModel);
            // The compression group is made visible only when the setting is enabled; otherwise
            // its visibility stays as the layout set it.
            if (IsSettingEnabled(GetCompressSetting(GetMainSettings(absAbsTerminal))))
            {
                GpbxCompress.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }

}
