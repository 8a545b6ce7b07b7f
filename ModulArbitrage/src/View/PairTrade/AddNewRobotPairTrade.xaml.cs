/*
 * Sets up a window for creating or editing a pair-trade robot by copying a robot model's settings
 * into the form's controls. The constructor fills combo boxes from the terminals' lists of account
 * pairs, class codes and instruments. It then selects the entries that match the model, and falls
 * back to a fixed default index when nothing matches. Along the way it writes defaults back into
 * the model (timeframe type, timeframe, market type, script flags), so the model is changed before
 * the user edits anything. Last, it passes the model to embedded controls for stops, orders, risk,
 * trade time and instruments, and attaches template export and import handlers.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using Adapter.Config;
using DralaTec;
using BelbeNor.Config;
using BelbeNor.Table;
using ModulSolution.Model;
using DralaTec.Model;
using static DralaTec.Model.ModelsForRobots.TemplateModel;

#endregion

namespace ModulArbitrage.View.PairTrade
{
    public partial class AddNewRobotPairTrade : Window
    {
        /// <summary>
        /// The robot being added or edited; the constructor both reads it and writes defaults into
        /// it.
        /// </summary>
        private BaseRobotModel robotModel;

        private AllTerminals terminals;

        /// <summary>
        /// Supplies the strategy name and version for the title and is passed on to the orders
        /// view.
        /// </summary>
        private StratetgyItem strategyItem;
        
        private Script reservedScript;

        private string clientCode = String.Empty;

        private string pendingText = String.Empty;

        private PositionSizeModel positionSize;

        private bool isUpdating;

        public AddNewRobotPairTrade(BaseRobotModel robot, AllTerminals absAbsTerminal, StratetgyItem stratetgyItem, Script reservScript)
        {
            InitializeComponent();
            // The fields are not assigned yet, so this call works on the constructor argument
            // directly.
            GetScriptRobot(robot);
            reservedScript = reservScript;
            // The owner window comes from the main settings held by the terminals object.
            SetOwnerWindow(this, GetSettingsOwner(GetMainSettings(absAbsTerminal)));
            strategyItem = stratetgyItem;
            terminals = absAbsTerminal;
            robotModel = robot;

            // An empty robot Guid takes the first title form, which keeps the current window title
            // and appends the strategy name and version. Otherwise the title is rebuilt from a
            // different leading string. Both forms end with the same trailing string.
            if (GuidsEqual(GetRobotGuid(robotModel), Guid.Empty))
            {
                SetWindowTitle(this, ConcatStringArray(new string[]
                {
                    (string)GetWindowTitle(this),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(3342),
                    (string)GetStrategyName(stratetgyItem),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(3350),
                    (string)GetStrategyVersion(stratetgyItem),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(3358)
                }));
            }
            else
            {
                SetWindowTitle(this, ConcatStringArray(new string[]
                {
                    StringLookup.ResourceStrings.pZ0Ujplrmx(3364),
                    (string)GetStrategyName(stratetgyItem),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(3350),
                    (string)GetStrategyVersion(stratetgyItem),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(3358)
                }));
            }

            SetItemsSource(CmbxTypeClientCode, terminals.GetPairClienCodesAccount());
            // Index 0 stays selected when no pair matches, for example for a new robot whose
            // account is still empty.
            SetSelectedIndex(CmbxTypeClientCode, 0);
            // счётчик для отслеживания выбранного элемента в комбобоксе 
            // проверка чтобы при редактировании робота код клиента был уже выбран из существующих
            for (var i = 0; i < GetViewCount(GetItems(CmbxTypeClientCode)); i++)
            {
                var accountspair = GetItemAt(GetItems(CmbxTypeClientCode), i) as AccountsPair;
                if (accountspair == null) continue;

                // Both the account and the client code must match; the break keeps the first
                // matching pair.
                if (StringsEqual(GetPairAccount(accountspair), GetRobotAccount(robotModel)) &&
                    StringsEqual(GetPairClientCode(accountspair), GetRobotClientCode(robotModel)))
                {
                    SetSelectedIndex(CmbxTypeClientCode, i);
                    break;
                }
            }

            // Start empty, so the market combo stays at index 0 when the parameters don't supply
            // these values.
            var marketAccount = "";
            var marketClientCode = "";

            // If a parameter name occurs more than once, the last matching value wins.
            foreach (var param in robotModel.ParamOptimizationsRobot)
            {
                if (StringsEqual(GetParamName(param), StringLookup.ResourceStrings.pZ0Ujplrmx(3400)))
                    marketClientCode = (string)GetParamValueString(param);

                if (StringsEqual(GetParamName(param), StringLookup.ResourceStrings.pZ0Ujplrmx(3436)))
                    marketAccount = (string)GetParamValueString(param);
            }

            SetItemsSource(CmbxTypeMarketClientCode, terminals.GetPairClienCodesAccount());
            SetSelectedIndex(CmbxTypeMarketClientCode, 0);
            for (var i = 0; i < GetViewCount(GetItems(CmbxTypeMarketClientCode)); i++)
            {
                var accountspair = GetItemAt(GetItems(CmbxTypeMarketClientCode), i) as AccountsPair;
                if (accountspair == null) continue;

                if (StringsEqual(GetPairAccount(accountspair), marketAccount) &&
                    StringsEqual(GetPairClientCode(accountspair), marketClientCode))
                {
                    SetSelectedIndex(CmbxTypeMarketClientCode, i);
                    break;
                }
            }

            SetItemsSource(CmbxTypeRobot, ConfigTermins.TypeRobot);
            SetSelectedIndex(CmbxTypeRobot, 0);
            // The type is selected by value only when the model has one; otherwise index 0
            // remains.
            if (GetRobotType(robotModel) != null)
                SetSelectedValue(CmbxTypeRobot, GetRobotType(robotModel));

            // This sets the model's timeframe type before the check below reads it, so the combo
            // selects this value rather than any earlier one.
            SetTypeTimeframe(robotModel, CfgBelbeNor.TypeTimeFrameNotUse);

            SetItemsSource(CmbxTypeTimeframe, CfgBelbeNor.TypeTimeFrame);
            // Index 2 is the default when the model's value is missing or not in the list.
            SetSelectedIndex(CmbxTypeTimeframe, 2);
            if (GetTypeTimeframe(robotModel) != null)
                SetSelectedValue(CmbxTypeTimeframe, GetTypeTimeframe(robotModel));

            //если в роботе не задан таймфрейм, задаём его
            if (GetTimeframe(robotModel) == 0)
                SetTimeframe(robotModel, 1);

            SetTextBoxText(TxbxTimeframe, GetTimeframe(robotModel).ToString());
            SetTextBoxText(TxbxName, GetRobotName(robot));

            // For a named robot, the generated default name is rebuilt from the third parameter's
            // value and the tenth parameter's string list. If the current name equals it, the name
            // box is cleared so only a user-chosen name is shown.
            if (!IsNullOrEmptyString(GetRobotName(robotModel)))
            {
                var defaultName = (string)GetParamValueString(robotModel.ParamOptimizationsRobot[2]);
                var groupParams = "";

                // The first item is taken as is and later items are joined with a separator, so a
                // list ["a","b"] becomes "a", separator, "b" with no leading separator.
                for (var indexParam = 0; indexParam < GetListCount(robotModel.ParamOptimizationsRobot[9].ListString); indexParam++)
                {
                    if (IsNullOrEmptyString(groupParams))
                        groupParams = robotModel.ParamOptimizationsRobot[9].ListString[indexParam];
                    else
                        groupParams = (string)ConcatThreeStrings(groupParams, StringLookup.ResourceStrings.pZ0Ujplrmx(3466),
                            robotModel.ParamOptimizationsRobot[9].ListString[indexParam]);
                }

                // An empty group list gives the prefixed form; otherwise the group text is
                // appended to the value between two strings.
                if (IsNullOrEmptyString(groupParams))
                    defaultName = (string)ConcatTwoStrings(StringLookup.ResourceStrings.pZ0Ujplrmx(3472), defaultName);
                else
                    defaultName = (string)ConcatFourStrings(defaultName, StringLookup.ResourceStrings.pZ0Ujplrmx(3492),
                        groupParams, StringLookup.ResourceStrings.pZ0Ujplrmx(3358));

                if (StringsEqual(defaultName, GetRobotName(robot)))
                    SetTextBoxText(TxbxName, "");
            }

            SetItemsSource(CmbxTypeClassCode, terminals.GetClasscodeList());
            SetSelectedIndex(CmbxTypeClassCode, 0);
            // The model's market type is selected only if the class code list actually contains
            // it.
            if (GetRobotClassCode(robot) != null && ViewContains(GetItems(CmbxTypeClassCode), GetTypeMarket(robot)))
                SetSelectedValue(CmbxTypeClassCode, GetTypeMarket(robot));

            // A model without a market type receives the default selected class code, so the
            // instrument lookup below can filter by it.
            if (GetSelectedItem(CmbxTypeClassCode) != null && IsNullOrEmptyString(GetTypeMarket(robot)))
                SetTypeMarket(robot, GetSelectedItem(CmbxTypeClassCode).ToString());

            IList<string> seccodeList;
            // Instruments are filtered by market type only when that type is in the class code
            // list; otherwise the unfiltered list is used.
            if (!IsNullOrEmptyString(GetTypeMarket(robotModel)) && ViewContains(GetItems(CmbxTypeClassCode), GetTypeMarket(robot)))
                seccodeList = terminals.GetSeccodeList((string)GetTypeMarket(robotModel));
            else
                seccodeList = terminals.GetSeccodeList();

            // A null list leaves the instrument combo unfilled.
            if (seccodeList != null)
            {
                // The instrument list is sorted before binding, so index 0 is the first code in
                // sort order.
                SetItemsSource(CmbxTypeInstrument, seccodeList.OrderBy(s => s));
                SetSelectedIndex(CmbxTypeInstrument, 0);
                if (GetInstrument(robotModel) != null && ViewContains(GetItems(CmbxTypeInstrument), GetInstrument(robotModel)))
                    SetSelectedValue(CmbxTypeInstrument, GetInstrument(robotModel));
            }

            ChbxIsCompress.IsChecked = GetIsUseCompressFromForm(robotModel);
            if (!IsNullOrEmptyString(GetTypeTimeframeCompressFrom(robotModel)))
                SetSelectedItem(CmbxTypeTimeframeCompress, GetTypeTimeframeCompressFrom(robotModel));
            SetSelectedItem(CmbxTimeframeCompress, GetTimeframeCompressFrom(robotModel));
            ChbxIsUseDecompressCandleForTrade.IsChecked = GetIsUseDecompressCandleForTrade(robotModel);

            // The flag is forced to true before the checkbox reads it, so the box is always
            // checked when the window opens.
            SetIsNotCalculationScript(robotModel, true);
            ChbxNotCalculation.IsChecked = GetIsNotCalculationScript(robotModel);

            SetTextBoxText(TxbxTag, GetRobotTag(robotModel));
            // Marks the robot's position size as taken from the script.
            SetIsFromScript(GetPosSize(robotModel), true);
            SetTextBoxText(TxbxPortfelName, GetPortfelName(robotModel));

            // Calculation modules are refreshed first, so the stop settings load into a current
            // list.
            RefreshTypeCalcModuls(StopsView);
            LoadStopsViewSettings(StopsView, GetStopOrdersForRobot(robotModel), GetOrderOpenCloseType(robotModel));
            LoadOrdersViewSettings(OrdersView, terminals, strategyItem, GetOrderOpenCloseType(robotModel),
                GetStopOrdersForRobot(robotModel), "");
            // The copy-deals part of the orders view is hidden in this window.
            CollapseCopyDeals(OrdersView);
            LoadRiskParams(UcRisk, robotModel, GetMainSettings(terminals));
            LoadTimeTradeSettings(UcTimeTrade, GetTimeTradeModel(robotModel));
            RefreshPositionSizeText();
            LoadInstrumentParams(UcRobotInstr, robotModel, terminals);
            LoadLimitInstrumentParams(UcLimitInstrument, robotModel, terminals);

            // Both handlers attach to the templates object for the model's order open/close type.
            // Export builds a robot from the template, and import calls OnTemplateImported. Each
            // new window adds its own pair of handlers.
            AddExportTemplateHandler(GetTemplates(GetOrderOpenCloseType(robotModel)), new ExportTemplate(BuildRobotFromTemplate));
            AddImportTemplateHandler(GetTemplates(GetOrderOpenCloseType(robotModel)), new ImportTemplate(OnTemplateImported));
        }
    }
}
