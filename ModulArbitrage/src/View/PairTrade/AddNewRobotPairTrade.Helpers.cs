/*
 * Gives the pair-trade robot window a set of static one-line helpers that take their arguments as
 * object, cast each to a concrete WPF, model or view type, and then read or write one member or
 * call one method on it. They cover robot model fields, position-size flags, log fields, order and
 * stop settings, selector and text controls, event wiring, string joins and conversions. No helper
 * keeps state; all state lives in the objects passed in. A wrong runtime type throws
 * InvalidCastException at the cast, and a null target passes the cast but throws
 * NullReferenceException on member access.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Adapter;
using Adapter.Config;
using ModulSolution.Config;
using ModulSolution.Model;
using ModulSolution.View.UC;
using DralaTec;
using DralaTec.Data;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using BelbeNor.BaseClass;
using BelbeNor.CommonSettings;
using BelbeNor.Table;
using ModulArbitrage.UserControl.PairTrade;

#endregion

namespace ModulArbitrage.View.PairTrade
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobotPairTrade.xaml
    /// </summary>
    public partial class AddNewRobotPairTrade : Window
    {
        /// <summary>
        /// Hands the value straight to ConfigTermins.DeepClone and returns its result untouched, so
        /// what counts as a deep copy is decided entirely there.
        /// </summary>
        internal static object CloneConfigValue(object value)
        {
            return ConfigTermins.DeepClone(value);
        }

        /// <summary>
        /// The argument must be a BaseRobotModel; PortfelMoney comes back boxed as object, so a
        /// caller has to cast or unbox it again.
        /// </summary>
        internal static object GetPortfolioMoney(object robotModel)
        {
            return ((BaseRobotModel) robotModel).PortfelMoney;
        }

        /// <summary>
        /// The position-size readers from here down to ReadPercentsOfDeposit each cast to
        /// PositionSizeModel and return one flag or one amount; a mode flag and its amount are
        /// separate reads, so nothing here ties the two together.
        /// </summary>
        internal static bool ReadIsFixContract(object positionSize)
        {
            return ((PositionSizeModel) positionSize).IsFixContract;
        }

        internal static double ReadFixContract(object positionSize)
        {
            return ((PositionSizeModel) positionSize).FixContract;
        }

        /// <summary>
        /// string.Concat(object, object) turns null into an empty string and calls ToString on
        /// anything else, e.g. ("Lot: ", 5) gives "Lot: 5"; it behaves the same as
        /// ConcatTwoStrings.
        /// </summary>
        internal static object ConcatText(object first, object second)
        {
            return string.Concat(first, second);
        }

        internal static bool ReadIsFixSumm(object positionSize)
        {
            return ((PositionSizeModel) positionSize).IsFixSumm;
        }

        internal static double ReadFixSumm(object positionSize)
        {
            return ((PositionSizeModel) positionSize).FixSumm;
        }

        internal static bool ReadIsFromScript(object positionSize)
        {
            return ((PositionSizeModel) positionSize).IsFromScript;
        }

        internal static bool ReadIsPercentsOfDeposit(object positionSize)
        {
            return ((PositionSizeModel) positionSize).IsPercentsOfDeposit;
        }

        /// <summary>
        /// The stored double is returned as is, with no conversion or range check.
        /// </summary>
        internal static double ReadPercentsOfDeposit(object positionSize)
        {
            return ((PositionSizeModel) positionSize).PercentsOfDeposit;
        }

        /// <summary>
        /// Three-argument form of ConcatText with the same null handling, e.g. ("a", null, "b")
        /// gives "ab"; it matches ConcatThreeStrings.
        /// </summary>
        internal static object ConcatThreeText(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        /// <summary>
        /// In WPF a disabled element also makes its child elements report IsEnabled false, so
        /// disabling a panel disables everything inside it.
        /// </summary>
        internal static void SetElementEnabled(object element, bool isEnabled)
        {
            ((UIElement) element).IsEnabled = isEnabled;
        }

        /// <summary>
        /// Returns -1 when nothing is selected, so callers must handle -1 before using it as an
        /// index.
        /// </summary>
        internal static int GetSelectedIndex(object selector)
        {
            return ((Selector) selector).SelectedIndex;
        }

        /// <summary>
        /// ComboBox.IsReadOnly only blocks typing into an editable combo; it does not stop the user
        /// from picking an item in the drop-down.
        /// </summary>
        internal static void SetComboReadOnly(object comboBox, bool isReadOnly)
        {
            ((ComboBox) comboBox).IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// Both keys are cast to string, so they may be null but must not be another type; the
        /// security object is returned without a null check, so a failed lookup only surfaces
        /// later, e.g. inside GetMinStep.
        /// </summary>
        internal static object LookupSecurity(object allTerminals, object first, object second)
        {
            return ((AllTerminals) allTerminals).GetSecurity((string) first, (string) second);
        }

        /// <summary>
        /// Pairs with LookupSecurity: its result is cast to ISecurity, and a null security throws
        /// NullReferenceException here; the returned step can then go to ApplyMinStep.
        /// </summary>
        internal static double GetMinStep(object security)
        {
            return ((ISecurity) security).MinStep;
        }

        /// <summary>
        /// Forwards the step to UcStopsView.SetMinStep; the stops view must be a UcStopsView.
        /// </summary>
        internal static void ApplyMinStep(object stopsView, double minStep)
        {
            ((UcStopsView) stopsView).SetMinStep(minStep);
        }

        /// <summary>
        /// Event removal with -= drops a handler only if an equal delegate (same method and target)
        /// was added, e.g. through AddExportTemplateHandler; removing one never added does nothing.
        /// The handler must be a TemplateModel.ExportTemplate; a different delegate type with the
        /// same signature fails the cast.
        /// </summary>
        internal static void UnsubscribeExportTemplate(object templateModel, object handler)
        {
            ((TemplateModel) templateModel).OnExportTemplate -= (TemplateModel.ExportTemplate) handler;
        }

        /// <summary>
        /// Import counterpart of UnsubscribeExportTemplate, with the same matching rules for
        /// TemplateModel.ImportTemplate delegates.
        /// </summary>
        internal static void UnsubscribeImportTemplate(object templateModel, object handler)
        {
            ((TemplateModel) templateModel).OnImportTemplate -= (TemplateModel.ImportTemplate) handler;
        }

        /// <summary>
        /// FieldInfo.GetValue ignores target for a static field and returns value-type fields
        /// boxed.
        /// </summary>
        internal static object ReadFieldValue(object field, object target)
        {
            return ((FieldInfo) field).GetValue(target);
        }

        /// <summary>
        /// Reads the public field param, and the indicator must be a CreateInidicator, whereas the
        /// setters below require AbstractIndicators.
        /// </summary>
        internal static object GetIndicatorParam(object indicator)
        {
            return ((CreateInidicator) indicator).param;
        }

        /// <summary>
        /// Symbol, TypeInterval and NameForControl setters cast their value to string, so null is
        /// accepted and stored while any other type throws.
        /// </summary>
        internal static void SetIndicatorSymbol(object indicator, object symbol)
        {
            ((AbstractIndicators) indicator).Symbol = (string) symbol;
        }

        internal static void SetIndicatorInterval(object indicator, int interval)
        {
            ((AbstractIndicators) indicator).Interval = interval;
        }

        internal static void SetIndicatorTypeInterval(object indicator, object typeInterval)
        {
            ((AbstractIndicators) indicator).TypeInterval = (string) typeInterval;
        }

        /// <summary>
        /// MemberInfo.Name gives the bare member name without its declaring type, e.g. a field
        /// Period yields "Period".
        /// </summary>
        internal static object GetMemberName(object member)
        {
            return ((MemberInfo) member).Name;
        }

        internal static void SetIndicatorControlName(object indicator, object name)
        {
            ((AbstractIndicators) indicator).NameForControl = (string) name;
        }

        /// <summary>
        /// Calls GetPathDir on a StratetgyItem and returns its result as object.
        /// </summary>
        internal static object GetStrategyPathDir(object strategyItem)
        {
            return ((StratetgyItem) strategyItem).GetPathDir();
        }

        /// <summary>
        /// Passes the data object through unchanged and both keys as strings to
        /// XmlHistory.SetXmlDataTemplates.
        /// </summary>
        internal static void SaveTemplateData(object data, object first, object second)
        {
            XmlHistory.SetXmlDataTemplates(data, (string) first, (string) second);
        }

        /// <summary>
        /// Application.LoadComponent parses the XAML resource at the URI into the existing
        /// component object; the URI must be relative, and an absolute one is rejected.
        /// </summary>
        internal static void LoadComponentFromUri(object component, object uri)
        {
            Application.LoadComponent(component, (Uri) uri);
        }

        /// <summary>
        /// Event additions with += stack: adding the same handler twice makes it run twice per
        /// event, and each needs its own removal.
        /// </summary>
        internal static void AddSelectionChangedHandler(object selector, object handler)
        {
            ((Selector) selector).SelectionChanged += (SelectionChangedEventHandler) handler;
        }

        internal static void AddTextChangedHandler(object textBox, object handler)
        {
            ((TextBoxBase) textBox).TextChanged += (TextChangedEventHandler) handler;
        }

        internal static void AddClickHandler(object button, object handler)
        {
            ((ButtonBase) button).Click += (RoutedEventHandler) handler;
        }

        /// <summary>
        /// Checked and Unchecked are separate events, so a toggle needs both AddCheckedHandler and
        /// AddUncheckedHandler to see both directions; a three-state toggle's Indeterminate event
        /// is not wired by either.
        /// </summary>
        internal static void AddCheckedHandler(object toggleButton, object handler)
        {
            ((ToggleButton) toggleButton).Checked += (RoutedEventHandler) handler;
        }

        internal static void AddUncheckedHandler(object toggleButton, object handler)
        {
            ((ToggleButton) toggleButton).Unchecked += (RoutedEventHandler) handler;
        }

        /// <summary>
        /// Returns ScriptRobot as object; SetScriptRobot below requires a Script or null.
        /// </summary>
        internal static object GetScriptRobot(object robot)
        {
            return ((BaseRobotModel) robot).ScriptRobot;
        }

        internal static void SetScriptRobot(object robot, object script)
        {
            ((BaseRobotModel) robot).ScriptRobot = (Script) script;
        }

        /// <summary>
        /// Calls SetSettingDefault on the Script instance passed in.
        /// </summary>
        internal static void SetScriptSettingsDefault(object script)
        {
            ((Script) script).SetSettingDefault();
        }

        /// <summary>
        /// The returned value is meant for GetSettingsOwner, which casts it to MainSettingsModel.
        /// </summary>
        internal static object GetMainSettings(object allTerminals)
        {
            return ((AllTerminals) allTerminals).MainSettings;
        }

        internal static object GetSettingsOwner(object mainSettings)
        {
            return ((MainSettingsModel) mainSettings).Owner;
        }

        /// <summary>
        /// Owner must be a Window or null; an owned window stays above its owner and is minimized
        /// and closed with it, and null clears the link.
        /// </summary>
        internal static void SetOwnerWindow(object window, object owner)
        {
            ((Window) window).Owner = (Window) owner;
        }

        internal static object GetWindowTitle(object window)
        {
            return ((Window) window).Title;
        }

        internal static void SetWindowTitle(object window, object title)
        {
            ((Window) window).Title = (string) title;
        }

        /// <summary>
        /// Tag is returned as the raw object stored on the element, with no cast.
        /// </summary>
        internal static object GetElementTag(object element)
        {
            return ((FrameworkElement) element).Tag;
        }

        internal static object GetStrategyName(object strategyItem)
        {
            return ((StratetgyItem) strategyItem).NameStratetgy;
        }

        internal static object GetStrategyVersion(object strategyItem)
        {
            return ((StratetgyItem) strategyItem).Version;
        }

        /// <summary>
        /// Each call returns a new random Guid, so two calls never give the same value in practice.
        /// </summary>
        internal static Guid CreateGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// Guid equality compares all 128 bits by value.
        /// </summary>
        internal static bool GuidsEqual(Guid first, Guid second)
        {
            return first == second;
        }

        /// <summary>
        /// String == is an ordinal, case-sensitive comparison: "ab" and "AB" differ, two nulls are
        /// equal, and null differs from "".
        /// </summary>
        internal static bool StringsEqual(object first, object second)
        {
            return (string) first == (string) second;
        }

        internal static bool IsStringNotEqual(object first, object second)
        {
            return (string) first != (string) second;
        }

        /// <summary>
        /// True for null and "", but false for " " because whitespace is not treated as empty.
        /// </summary>
        internal static bool IsNullOrEmptyString(object value)
        {
            return string.IsNullOrEmpty((string) value);
        }

        /// <summary>
        /// A null array throws ArgumentNullException, while null elements inside it are joined as
        /// empty strings.
        /// </summary>
        internal static object ConcatStringArray(object parts)
        {
            return string.Concat((string[]) parts);
        }

        /// <summary>
        /// Takes an object[]; a string[] also passes the cast through array covariance, and each
        /// element is turned into text with ToString, null giving "".
        /// </summary>
        internal static object ConcatStrings(object parts)
        {
            return string.Concat((object[]) parts);
        }

        internal static object ConcatTwoStrings(object first, object second)
        {
            return string.Concat(first, second);
        }

        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        /// <summary>
        /// Four-part join with the same null-to-empty rule as the shorter ConcatTwoStrings and
        /// ConcatThreeStrings.
        /// </summary>
        internal static object ConcatFourStrings(object first, object second, object third, object fourth)
        {
            return string.Concat(first, second, third, fourth);
        }

        /// <summary>
        /// Convert.ToBoolean maps null to false, nonzero numbers to true, parses "True" or "false"
        /// in any case, and throws FormatException for other strings.
        /// </summary>
        internal static bool ConvertToBool(object value)
        {
            return Convert.ToBoolean(value);
        }

        /// <summary>
        /// Convert.ToInt32 maps null to 0, rounds doubles to the nearest even integer (2.5 gives 2,
        /// 3.5 gives 4) and throws OverflowException outside the int range; ConvertObjectToInt is
        /// the same call.
        /// </summary>
        internal static int ConvertToInt(object value)
        {
            return Convert.ToInt32(value);
        }

        internal static int ConvertObjectToInt(object value)
        {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Uses the non-generic ICollection, which both arrays and List&lt;T&gt; implement, unlike
        /// the typed count helpers below that need an exact list type.
        /// </summary>
        internal static int GetListCount(object list)
        {
            return ((ICollection) list).Count;
        }

        internal static int GetIntListCount(object list)
        {
            return ((List<int>) list).Count;
        }

        internal static int GetPersonalLogCount(object logs)
        {
            return ((List<PersonalLog>) logs).Count;
        }

        internal static int GetOpenTradesCount(object trades)
        {
            return ((List<TradesOpen>) trades).Count;
        }

        internal static int GetStatisticDealsCount(object deals)
        {
            return ((List<IStatisticDeal>) deals).Count;
        }

        /// <summary>
        /// List.Clear empties the list in place, so every other holder of the same list instance
        /// sees it empty too.
        /// </summary>
        internal static void ClearOpenTrades(object trades)
        {
            ((List<TradesOpen>) trades).Clear();
        }

        internal static void ClearPersonalLogs(object logs)
        {
            ((List<PersonalLog>) logs).Clear();
        }

        internal static void ClearStatisticDeals(object deals)
        {
            ((List<IStatisticDeal>) deals).Clear();
        }

        internal static void ClearPositions(object positions)
        {
            ((List<IPosition>) positions).Clear();
        }

        /// <summary>
        /// Once ItemsSource is set, the control's Items collection cannot be edited directly;
        /// setting it to null returns to direct item editing.
        /// </summary>
        internal static void SetItemsSource(object control, object source)
        {
            ((ItemsControl) control).ItemsSource = (IEnumerable) source;
        }

        /// <summary>
        /// The result is an ItemCollection, which is also a CollectionView, so it can be passed to
        /// GetItemAt, GetViewCount and ViewContains.
        /// </summary>
        internal static object GetItems(object control)
        {
            return ((ItemsControl) control).Items;
        }

        /// <summary>
        /// An index outside the current items throws ArgumentOutOfRangeException, e.g. index 3 on a
        /// three-item list.
        /// </summary>
        internal static object GetItemAt(object items, int index)
        {
            return ((ItemCollection) items)[index];
        }

        /// <summary>
        /// CollectionView.Count reflects the view, so items hidden by a filter are not counted.
        /// </summary>
        internal static int GetViewCount(object view)
        {
            return ((CollectionView) view).Count;
        }

        internal static bool ViewContains(object items, object item)
        {
            return ((ItemCollection) items).Contains(item);
        }

        /// <summary>
        /// Setting -1 clears the selection and raises SelectionChanged for handlers added via
        /// AddSelectionChangedHandler.
        /// </summary>
        internal static void SetSelectedIndex(object selector, int index)
        {
            ((Selector) selector).SelectedIndex = index;
        }

        internal static object GetSelectedItem(object selector)
        {
            return ((Selector) selector).SelectedItem;
        }

        internal static void SetSelectedItem(object selector, object item)
        {
            ((Selector) selector).SelectedItem = item;
        }

        /// <summary>
        /// SelectedValue follows the selector's SelectedValuePath; with no path set it is the
        /// selected item itself.
        /// </summary>
        internal static object GetSelectedValue(object selector)
        {
            return ((Selector) selector).SelectedValue;
        }

        internal static void SetSelectedValue(object selector, object value)
        {
            ((Selector) selector).SelectedValue = value;
        }

        internal static object GetTextBoxText(object textBox)
        {
            return ((TextBox) textBox).Text;
        }

        /// <summary>
        /// Setting Text from code also raises TextChanged, so handlers added via
        /// AddTextChangedHandler run for programmatic changes.
        /// </summary>
        internal static void SetTextBoxText(object textBox, object text)
        {
            ((TextBox) textBox).Text = (string) text;
        }

        /// <summary>
        /// Account and ClientCode come back as object; SetRobotAccount and SetRobotClientCode
        /// accept them only if they are strings or null.
        /// </summary>
        internal static object GetPairAccount(object pair)
        {
            return ((AccountsPair) pair).Account;
        }

        internal static object GetPairClientCode(object pair)
        {
            return ((AccountsPair) pair).ClientCode;
        }

        /// <summary>
        /// Returns the server time as a DateTime, a value SetPersonalLogDateTime can take directly.
        /// </summary>
        internal static DateTime GetTimeServer(object allTerminals)
        {
            return ((AllTerminals) allTerminals).TimeServer;
        }

        /// <summary>
        /// The message is cast to string before Raise_AddWriteToLog is called on AllTerminals.
        /// </summary>
        internal static void RaiseAddWriteToLog(object allTerminals, object message)
        {
            ((AllTerminals) allTerminals).Raise_AddWriteToLog((string) message);
        }

        internal static object GetParamName(object param)
        {
            return ((ParamOptimization) param).NameParam;
        }

        /// <summary>
        /// ValueString is read and written as a string; SetOptimizationBoolValue writes the
        /// separate ValueBool member.
        /// </summary>
        internal static object GetParamValueString(object param)
        {
            return ((ParamOptimization) param).ValueString;
        }

        internal static void SetOptimizationStringValue(object param, object value)
        {
            ((ParamOptimization) param).ValueString = (string) value;
        }

        internal static void SetOptimizationBoolValue(object param, bool value)
        {
            ((ParamOptimization) param).ValueBool = value;
        }

        /// <summary>
        /// GuidRobotItem is a Guid value, so results can be compared with GuidsEqual.
        /// </summary>
        internal static Guid GetRobotGuid(object robot)
        {
            return ((BaseRobotModel) robot).GuidRobotItem;
        }

        internal static void SetGuidRobotItem(object robot, Guid guid)
        {
            ((BaseRobotModel) robot).GuidRobotItem = guid;
        }

        internal static object GetRobotName(object robot)
        {
            return ((BaseRobotModel) robot).Name;
        }

        /// <summary>
        /// The robot setters from here on cast their value to string where the property is text,
        /// storing null as is and throwing for other types.
        /// </summary>
        internal static void SetRobotName(object robot, object name)
        {
            ((BaseRobotModel) robot).Name = (string) name;
        }

        internal static object GetNameScript(object robot)
        {
            return ((BaseRobotModel) robot).NameScript;
        }

        internal static void SetRobotScriptName(object robot, object name)
        {
            ((BaseRobotModel) robot).NameScript = (string) name;
        }

        internal static object GetRobotAccount(object robot)
        {
            return ((BaseRobotModel) robot).Account;
        }

        internal static void SetRobotAccount(object robot, object account)
        {
            ((BaseRobotModel) robot).Account = (string) account;
        }

        internal static object GetRobotClientCode(object robot)
        {
            return ((BaseRobotModel) robot).ClientCode;
        }

        internal static void SetRobotClientCode(object robot, object clientCode)
        {
            ((BaseRobotModel) robot).ClientCode = (string) clientCode;
        }

        internal static object GetRobotType(object robot)
        {
            return ((BaseRobotModel) robot).TypeRobot;
        }

        internal static void SetRobotType(object robot, object type)
        {
            ((BaseRobotModel) robot).TypeRobot = (string) type;
        }

        internal static void SetRobotTypeTorg(object robot, object typeTorg)
        {
            ((BaseRobotModel) robot).TypeTorg = (string) typeTorg;
        }

        internal static object GetRobotTag(object robot)
        {
            return ((BaseRobotModel) robot).Tag;
        }

        internal static void SetRobotTag(object robot, object tag)
        {
            ((BaseRobotModel) robot).Tag = (string) tag;
        }

        internal static object GetInstrument(object robot)
        {
            return ((BaseRobotModel) robot).Instrument;
        }

        internal static void SetInstrument(object robot, object instrument)
        {
            ((BaseRobotModel) robot).Instrument = (string) instrument;
        }

        internal static object GetRobotClassCode(object robot)
        {
            return ((BaseRobotModel) robot).TypeClassCode;
        }

        internal static void SetTypeClassCode(object robot, object classCode)
        {
            ((BaseRobotModel) robot).TypeClassCode = (string) classCode;
        }

        internal static object GetTypeMarket(object robot)
        {
            return ((BaseRobotModel) robot).TypeMarket;
        }

        internal static void SetTypeMarket(object robot, object market)
        {
            ((BaseRobotModel) robot).TypeMarket = (string) market;
        }

        internal static object GetPortfelName(object robot)
        {
            return ((BaseRobotModel) robot).PortfelName;
        }

        /// <summary>
        /// Timeframe holds only the number; its unit is kept apart as the string TypeTimeframe.
        /// </summary>
        internal static int GetTimeframe(object robot)
        {
            return ((BaseRobotModel) robot).Timeframe;
        }

        internal static void SetTimeframe(object robot, int timeframe)
        {
            ((BaseRobotModel) robot).Timeframe = timeframe;
        }

        internal static object GetTypeTimeframe(object robot)
        {
            return ((BaseRobotModel) robot).TypeTimeframe;
        }

        internal static void SetTypeTimeframe(object robot, object typeTimeframe)
        {
            ((BaseRobotModel) robot).TypeTimeframe = (string) typeTimeframe;
        }

        /// <summary>
        /// The compress-from timeframe is likewise split into an int and the string
        /// TypeTimeframeCompressFrom.
        /// </summary>
        internal static int GetTimeframeCompressFrom(object robot)
        {
            return ((BaseRobotModel) robot).TimeframeCompressFrom;
        }

        internal static void SetTimeframeCompressFrom(object robot, int timeframe)
        {
            ((BaseRobotModel) robot).TimeframeCompressFrom = timeframe;
        }

        internal static object GetTypeTimeframeCompressFrom(object robot)
        {
            return ((BaseRobotModel) robot).TypeTimeframeCompressFrom;
        }

        internal static void SetTypeTimeframeCompressFrom(object robot, object typeTimeframe)
        {
            ((BaseRobotModel) robot).TypeTimeframeCompressFrom = (string) typeTimeframe;
        }

        internal static bool GetIsUseCompressFromForm(object robot)
        {
            return ((BaseRobotModel) robot).IsUseCompressFromForm;
        }

        internal static void SetIsUseCompressFromForm(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsUseCompressFromForm = value;
        }

        internal static bool GetIsUseDecompressCandleForTrade(object robot)
        {
            return ((BaseRobotModel) robot).IsUseDecompressCandleForTrade;
        }

        internal static void SetIsUseDecompressCandleForTrade(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsUseDecompressCandleForTrade = value;
        }

        internal static bool GetIsNotCalculationScript(object robot)
        {
            return ((BaseRobotModel) robot).IsNotCalculationScript;
        }

        internal static void SetIsNotCalculationScript(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsNotCalculationScript = value;
        }

        internal static void SetIsCompressComplete(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsCompressComplete = value;
        }

        internal static void SetIsAcceptNewParamScript(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsAcceptNewParamScript = value;
        }

        internal static void SetFirstInitialization(object robot, bool value)
        {
            ((BaseRobotModel) robot).FirstInitialization = value;
        }

        internal static void SetIsHistoryLoad(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsHistoryLoad = value;
        }

        /// <summary>
        /// Writes the BaseRobotModel property spelled IsSubscibeQuote.
        /// </summary>
        internal static void SetIsSubscribeQuote(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsSubscibeQuote = value;
        }

        internal static void SetIsTickLoad(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsTickLoad = value;
        }

        internal static void SetIsInStorage(object robot, bool value)
        {
            ((BaseRobotModel) robot).IsInStorage = value;
        }

        /// <summary>
        /// The count and index setters in this stretch store the int or double given, with no range
        /// check.
        /// </summary>
        internal static void SetIndexBar(object robot, int index)
        {
            ((BaseRobotModel) robot).IndexBar = index;
        }

        internal static void SetCurPosition(object robot, double position)
        {
            ((BaseRobotModel) robot).CurPosition = position;
        }

        internal static void SetCountCommonLogs(object robot, int count)
        {
            ((BaseRobotModel) robot).CountCommonLogs = count;
        }

        internal static void SetCountPersonalLogs(object robot, int count)
        {
            ((BaseRobotModel) robot).CountPersonalLogs = count;
        }

        internal static void SetCountTradeList(object robot, int count)
        {
            ((BaseRobotModel) robot).CountTradeList = count;
        }

        internal static void SetCountDeals(object robot, int count)
        {
            ((BaseRobotModel) robot).CountDeals = count;
        }

        /// <summary>
        /// Both log raisers take a PersonalLog, the type the SetPersonalLog helpers fill; this one
        /// calls Raise_OnAddPersonalLog and the next Raise_AddCommonLog.
        /// </summary>
        internal static void RaiseAddPersonalLog(object robot, object log)
        {
            ((BaseRobotModel) robot).Raise_OnAddPersonalLog((PersonalLog) log);
        }

        internal static void RaiseAddCommonLog(object robot, object log)
        {
            ((BaseRobotModel) robot).Raise_AddCommonLog((PersonalLog) log);
        }

        internal static object GetPosSize(object robot)
        {
            return ((BaseRobotModel) robot).PosSize;
        }

        /// <summary>
        /// Requires a PositionSizeModel or null; SetIsFromScript then works on that same
        /// PositionSizeModel type.
        /// </summary>
        internal static void SetPositionSize(object robot, object positionSize)
        {
            ((BaseRobotModel) robot).PosSize = (PositionSizeModel) positionSize;
        }

        internal static void SetIsFromScript(object positionSize, bool value)
        {
            ((PositionSizeModel) positionSize).IsFromScript = value;
        }

        internal static object GetStatisticRobot(object robot)
        {
            return ((BaseRobotModel) robot).StatisticRobot;
        }

        /// <summary>
        /// The statistic must be a Statistic; the int is written to LastAnalizeCloseDeal.
        /// </summary>
        internal static void SetLastAnalyzeCloseDeal(object statistic, int value)
        {
            ((Statistic) statistic).LastAnalizeCloseDeal = value;
        }

        internal static object GetFinInfoBaseInstruments(object robot)
        {
            return ((BaseRobotModel) robot).FinInfoBaseInstruments;
        }

        /// <summary>
        /// Expects a FinInfoCollection and returns its FinInfo; SetInstrumentCandles needs a
        /// FinInfoInstrument and an ICandlesSeries.
        /// </summary>
        internal static object GetFinInfo(object collection)
        {
            return ((FinInfoCollection) collection).FinInfo;
        }

        internal static void SetInstrumentCandles(object finInfo, object candles)
        {
            ((FinInfoInstrument) finInfo).Candles = (ICandlesSeries) candles;
        }

        internal static object GetOrderOpenCloseType(object robot)
        {
            return ((BaseRobotModel) robot).OrderOpenCloseType;
        }

        internal static object GetStopOrdersForRobot(object robot)
        {
            return ((BaseRobotModel) robot).StopOrdersForRobot;
        }

        internal static object GetRiskRobotModel(object robot)
        {
            return ((BaseRobotModel) robot).RiskRobotModel;
        }

        internal static object GetTimeTradeModel(object robot)
        {
            return ((BaseRobotModel) robot).TimeTradeModel;
        }

        /// <summary>
        /// Open and close ManagmentOrders come from an OrderOpenCloseTypeModel; the three setters
        /// after them cast to ManagmentOrders.
        /// </summary>
        internal static object GetOpenManagementOrders(object orderOpenCloseType)
        {
            return ((OrderOpenCloseTypeModel) orderOpenCloseType).OpenManagmentOrders;
        }

        internal static object GetCloseManagementOrders(object orderOpenCloseType)
        {
            return ((OrderOpenCloseTypeModel) orderOpenCloseType).CloseManagmentOrders;
        }

        internal static void SetManagementOrderType(object orders, object orderType)
        {
            ((ManagmentOrders) orders).OrderType = (string) orderType;
        }

        internal static void SetIsPhysicalOrder(object orders, bool value)
        {
            ((ManagmentOrders) orders).IsPhysicalOrder = value;
        }

        internal static void SetIsLimitOrderOrder(object orders, bool value)
        {
            ((ManagmentOrders) orders).IsLimitOrderOrder = value;
        }

        internal static object GetTemplates(object orderOpenCloseType)
        {
            return ((OrderOpenCloseTypeModel) orderOpenCloseType).Templates;
        }

        internal static void AddExportTemplateHandler(object templateModel, object handler)
        {
            ((TemplateModel) templateModel).OnExportTemplate += (TemplateModel.ExportTemplate) handler;
        }

        internal static void AddImportTemplateHandler(object templateModel, object handler)
        {
            ((TemplateModel) templateModel).OnImportTemplate += (TemplateModel.ImportTemplate) handler;
        }

        /// <summary>
        /// Loading the orders view takes five inputs, with the module name cast to string, while
        /// saving takes only the OrderOpenCloseTypeModel.
        /// </summary>
        internal static void LoadOrdersViewSettings(object ordersView, object allTerminals, object strategyItem, object orderOpenCloseType, object stopOrders, object nameModul)
        {
            ((UcOrdersView) ordersView).LoadInitialSettings((AllTerminals) allTerminals, (StratetgyItem) strategyItem, (OrderOpenCloseTypeModel) orderOpenCloseType, (StopOrdersForRobotModel) stopOrders, (string) nameModul);
        }

        internal static void SaveOrdersViewSettings(object ordersView, object orderOpenCloseType)
        {
            ((UcOrdersView) ordersView).SaveInitialSettings((OrderOpenCloseTypeModel) orderOpenCloseType);
        }

        internal static void CollapseCopyDeals(object ordersView)
        {
            ((UcOrdersView) ordersView).SetCollapsedCopyDeals();
        }

        internal static void RefreshTypeCalcModuls(object stopsView)
        {
            ((UcStopsView) stopsView).SetTypeCalcModuls();
        }

        /// <summary>
        /// Loading the stops view reads both a StopOrdersForRobotModel and an
        /// OrderOpenCloseTypeModel; saving writes back only to the StopOrdersForRobotModel.
        /// </summary>
        internal static void LoadStopsViewSettings(object stopsView, object stopOrders, object orderOpenCloseType)
        {
            ((UcStopsView) stopsView).LoadInitialSettings((StopOrdersForRobotModel) stopOrders, (OrderOpenCloseTypeModel) orderOpenCloseType);
        }

        internal static void SaveStopsViewSettings(object stopsView, object stopOrders)
        {
            ((UcStopsView) stopsView).SaveInitialSettings((StopOrdersForRobotModel) stopOrders);
        }

        /// <summary>
        /// Loading risks needs the whole BaseRobotModel plus MainSettingsModel, while saving takes
        /// only a RiskRobotModel, the type GetRiskRobotModel returns.
        /// </summary>
        internal static void LoadRiskParams(object risksView, object robot, object mainSettings)
        {
            ((UcRisksView2) risksView).LoadParam((BaseRobotModel) robot, (MainSettingsModel) mainSettings);
        }

        internal static void SaveRiskParams(object risksView, object riskModel)
        {
            ((UcRisksView2) risksView).SaveParam((RiskRobotModel) riskModel);
        }

        internal static void LoadTimeTradeSettings(object timeTradeView, object timeTradeModel)
        {
            ((UcTimeTradeView) timeTradeView).LoadInitialSettings((TimeTradeModel) timeTradeModel);
        }

        internal static void SaveTimeTradeSettings(object timeTradeView, object timeTradeModel)
        {
            ((UcTimeTradeView) timeTradeView).SaveInitialSettings((TimeTradeModel) timeTradeModel);
        }

        /// <summary>
        /// Both instrument views load from the robot and AllTerminals and save back into the robot
        /// through SaveRobotParam.
        /// </summary>
        internal static void LoadInstrumentParams(object instrumentsView, object robot, object allTerminals)
        {
            ((UcRobotPairTradeInstruments) instrumentsView).LoadParam((BaseRobotModel) robot, (AllTerminals) allTerminals);
        }

        internal static void SaveInstrumentRobotParam(object instrumentsView, object robot)
        {
            ((UcRobotPairTradeInstruments) instrumentsView).SaveRobotParam((BaseRobotModel) robot);
        }

        internal static void LoadLimitInstrumentParams(object limitView, object robot, object allTerminals)
        {
            ((UcLimInstr2) limitView).LoadParam((BaseRobotModel) robot, (AllTerminals) allTerminals);
        }

        internal static void SaveLimitRobotParam(object limitView, object robot)
        {
            ((UcLimInstr2) limitView).SaveRobotParam((BaseRobotModel) robot);
        }

        /// <summary>
        /// Returns the result of GetDirectionLim on the UcLimInstr2 view as object.
        /// </summary>
        internal static object GetDirectionLimit(object limitView)
        {
            return ((UcLimInstr2) limitView).GetDirectionLim();
        }

        /// <summary>
        /// The SetPersonalLog helpers fill one PersonalLog field each; text values are cast to
        /// string, and NameStatetgy receives the strategy name.
        /// </summary>
        internal static void SetPersonalLogClientCode(object log, object clientCode)
        {
            ((PersonalLog) log).ClientCode = (string) clientCode;
        }

        internal static void SetPersonalLogDateTime(object log, DateTime time)
        {
            ((PersonalLog) log).DateTimeMessage = time;
        }

        internal static void SetPersonalLogStrategyName(object log, object name)
        {
            ((PersonalLog) log).NameStatetgy = (string) name;
        }

        internal static void SetPersonalLogRobotName(object log, object name)
        {
            ((PersonalLog) log).NameRobot = (string) name;
        }

        internal static void SetPersonalLogNumber(object log, int number)
        {
            ((PersonalLog) log).NumberMessage = number;
        }

        internal static void SetPersonalLogMessage(object log, object message)
        {
            ((PersonalLog) log).Message = (string) message;
        }
    }
}
