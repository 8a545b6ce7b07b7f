/*
 * Provides static helpers for the AddNewRobot window. Each helper takes its targets as object,
 * casts them to one concrete type (robot model, position-size model, stops view, indicator,
 * reflection member or WPF control) and does a single read, write, call, string operation or event
 * subscription. A wrong runtime type fails at the cast with InvalidCastException, and for most
 * helpers a null target fails at the member access with NullReferenceException. The helpers share
 * no state. Each is marked NoInlining, so the JIT keeps it as a separate call.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Adapter;
using Adapter.Config;
using ModulSolution.Config;
using ModulSolution.Model;
using ModulSolution.View.UC;
using DralaTec;
using DralaTec.Data;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Statistics;
using BelbeNor.BaseClass;
using BelbeNor.Table;

namespace ModulLevelCandle.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobot.xaml
    /// </summary>
    public partial class AddNewRobot : Window
    {
        /// <summary>
        /// Stores the Guid on the robot. The robot must be a BaseRobotModel at runtime or the cast
        /// throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRobotGuid(object robot, Guid guid)
        {
            ((BaseRobotModel)robot).GuidRobotItem = guid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetElementTag(object element)
        {
            // Tag holds whatever object was attached to the element and is null when nothing was
            // set, so callers must check and cast the result themselves.
            return ((FrameworkElement)element).Tag;
        }

        /// <summary>
        /// Hands off to the script's own SetSettingDefault. The argument must be a Script.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyDefaultSettings(object script)
        {
            ((Script)script).SetSettingDefault();
        }

        /// <summary>
        /// Writes the history-load flag straight through to the robot model with no checks at this
        /// level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHistoryLoad(object robot, bool value)
        {
            ((BaseRobotModel)robot).IsHistoryLoad = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSubscribeQuote(object robot, bool value)
        {
            ((BaseRobotModel)robot).IsSubscibeQuote = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTickLoad(object robot, bool value)
        {
            ((BaseRobotModel)robot).IsTickLoad = value;
        }

        /// <summary>
        /// The index is written as given: nothing here checks its range, so a negative value
        /// reaches the model unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIndexBar(object robot, int value)
        {
            ((BaseRobotModel)robot).IndexBar = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFirstInitialization(object robot, bool value)
        {
            ((BaseRobotModel)robot).FirstInitialization = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFinInfo(object collection)
        {
            // Returns the collection's FinInfo typed as object, so the caller has to cast it back.
            return ((FinInfoCollection)collection).FinInfo;
        }

        /// <summary>
        /// The candles cast targets the ICandlesSeries interface, so any implementing object is
        /// accepted. A null candles argument passes the cast and is stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFinInfoCandles(object instrument, object candles)
        {
            ((FinInfoInstrument)instrument).Candles = (ICandlesSeries)candles;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLastAnalyzeCloseDeal(object statistic, int value)
        {
            ((Statistic)statistic).LastAnalizeCloseDeal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetInStorage(object robot, bool value)
        {
            ((BaseRobotModel)robot).IsInStorage = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyTimeFrame(object robot)
        {
            // Reads the current timeframe, then writes it back clamped to at least 1. A stored 0
            // or -5 becomes 1, while 15 stays 15.
            SetTimeframe(robot, Math.Max(1, GetTimeframe(robot)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetRealStop(object accounts)
        {
            // Returns the account pair's real-stop flag as a plain bool.
            return ((AccountsPair)accounts).IsRealStop;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRealStopOnView(object view, bool value)
        {
            ((UcStopsView)view).SetRealStop(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CloneConfig(object config)
        {
            // Passes the object to ConfigTermins.DeepClone and returns the result untyped, so the
            // caller must cast it back to its config type.
            return ConfigTermins.DeepClone(config);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPortfolioMoney(object robot)
        {
            return ((BaseRobotModel)robot).PortfelMoney;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetFixContract(object model)
        {
            // FixContract, FixSumm and PercentsOfDeposit are read by three separate helpers from
            // the same PositionSizeModel type, and each returns a double.
            return ((PositionSizeModel)model).FixContract;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object argument)
        {
            // Because argument is typed object, the single-argument overload of string.Format is
            // chosen. Only {0} is filled: an array argument prints as one value, and a {1}
            // placeholder throws FormatException. A null format throws ArgumentNullException.
            return string.Format((string)format, argument);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetFixSumm(object model)
        {
            return ((PositionSizeModel)model).FixSumm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatText(object first, object second)
        {
            // string.Concat on objects converts each part with ToString and treats null as empty.
            // For example, "Lot: " and 5 give "Lot: 5", and "a" with null gives "a".
            return string.Concat(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetPercentsOfDeposit(object model)
        {
            return ((PositionSizeModel)model).PercentsOfDeposit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThreeText(object first, object second, object third)
        {
            // Same rules as ConcatText with three parts: "Sum ", 100 and " USD" give "Sum 100
            // USD".
            return string.Concat(first, second, third);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetElementEnabled(object element, bool value)
        {
            ((UIElement)element).IsEnabled = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSelectedIndex(object selector)
        {
            // SelectedIndex is -1 when nothing is selected, so callers must handle that value
            // before using it as an index.
            return ((Selector)selector).SelectedIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComboBoxReadOnly(object comboBox, bool value)
        {
            ((ComboBox)comboBox).IsReadOnly = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTerminalSecurity(object terminals, object firstKey, object secondKey)
        {
            // Both keys are cast to string, so a null key passes the cast but any non-string key
            // throws InvalidCastException.
            return ((AllTerminals)terminals).GetSecurity((string)firstKey, (string)secondKey);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetMinStep(object security)
        {
            // A null security throws NullReferenceException here rather than yielding a default
            // step.
            return ((ISecurity)security).MinStep;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStopsMinStep(object view, double step)
        {
            ((UcStopsView)view).SetMinStep(step);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTemplates(object model)
        {
            return ((OrderOpenCloseTypeModel)model).Templates;
        }

        /// <summary>
        /// The Remove and Add helpers for each template event take the handler as object. Detaching
        /// needs the same delegate that was attached, so removing before adding keeps one
        /// subscription per handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveExportTemplateHandler(object template, object handler)
        {
            ((TemplateModel)template).OnExportTemplate -= (TemplateModel.ExportTemplate)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveImportTemplateHandler(object template, object handler)
        {
            ((TemplateModel)template).OnImportTemplate -= (TemplateModel.ImportTemplate)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveApplyTemplateHandler(object template, object handler)
        {
            ((TemplateModel)template).OnApplayTemplate -= (TemplateModel.ApplayTemplate)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddExportTemplateHandler(object template, object handler)
        {
            ((TemplateModel)template).OnExportTemplate += (TemplateModel.ExportTemplate)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddImportTemplateHandler(object template, object handler)
        {
            ((TemplateModel)template).OnImportTemplate += (TemplateModel.ImportTemplate)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddApplyTemplateHandler(object template, object handler)
        {
            ((TemplateModel)template).OnApplayTemplate += (TemplateModel.ApplayTemplate)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFieldValue(object field, object target)
        {
            // For a static field the target is ignored and may be null. For an instance field it
            // must be an object of the declaring type.
            return ((FieldInfo)field).GetValue(target);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIndicatorParam(object creator)
        {
            // Reads the creator's public param field directly and returns it untyped.
            return ((CreateInidicator)creator).param;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIndicatorSymbol(object indicators, object symbol)
        {
            ((AbstractIndicators)indicators).Symbol = (string)symbol;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIndicatorInterval(object indicators, int interval)
        {
            ((AbstractIndicators)indicators).Interval = interval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIndicatorTypeInterval(object indicators, object typeInterval)
        {
            ((AbstractIndicators)indicators).TypeInterval = (string)typeInterval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMemberName(object member)
        {
            // Returns the member's declared name as reflection reports it. The result is a string,
            // so it fits the name setters below, which cast their argument to string.
            return ((MemberInfo)member).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIndicatorControlName(object indicators, object name)
        {
            ((AbstractIndicators)indicators).NameForControl = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOptimizationVariableName(object param, object name)
        {
            ((ParamOptimization)param).NameVariable = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStrategyPathDir(object item)
        {
            // Returns whatever GetPathDir yields for the strategy item, typed as object.
            return ((StratetgyItem)item).GetPathDir();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHistoryTemplatesXml(object target, object firstText, object secondText)
        {
            // Both text arguments are cast to string before the call, while target is passed
            // through untyped.
            XmlHistory.SetXmlDataTemplates(target, (string)firstText, (string)secondText);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadComponentFromUri(object component, object uri)
        {
            // Application.LoadComponent parses the XAML resource at the given Uri into the
            // component. The uri argument must be a Uri instance, not a string.
            Application.LoadComponent(component, (Uri)uri);
        }

        /// <summary>
        /// Each handler must be a delegate of the exact event type. A delegate of another type,
        /// even with the same signature, throws InvalidCastException at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddClosingHandler(object window, object handler)
        {
            ((Window)window).Closing += (CancelEventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddSelectionChangedHandler(object selector, object handler)
        {
            ((Selector)selector).SelectionChanged += (SelectionChangedEventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTextChangedHandler(object textBox, object handler)
        {
            ((TextBoxBase)textBox).TextChanged += (TextChangedEventHandler)handler;
        }

        /// <summary>
        /// Click takes a RoutedEventHandler, the same delegate type that Checked and Unchecked
        /// below use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object button, object handler)
        {
            ((ButtonBase)button).Click += (RoutedEventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddCheckedHandler(object toggle, object handler)
        {
            ((ToggleButton)toggle).Checked += (RoutedEventHandler)handler;
        }

        /// <summary>
        /// Unchecked is subscribed separately from Checked, so a toggle needs both calls to react
        /// to both states.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddUncheckedHandler(object toggle, object handler)
        {
            ((ToggleButton)toggle).Unchecked += (RoutedEventHandler)handler;
        }
    }
}
