#region Using

using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Adapter;
using Adapter.Config;
using ModulSolution.Config;
using ModulSolution.Model;
using ModulSolution.View.UC;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.Table;

#endregion

namespace ModulArbitrage.View.PairTrade
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobotPairTrade.xaml
    /// </summary>
    public partial class AddNewRobotPairTrade : Window
    {
        /// <summary>
        /// Every helper takes object and casts inside, so a wrong argument type throws
        /// InvalidCastException at the call rather than failing at compile time.
        /// </summary>
        internal static object CloneConfigValue(object value)
        {
            return ConfigTermins.DeepClone(value);
        }

        internal static object GetPortfolioMoney(object robotModel)
        {
            return ((BaseRobotModel) robotModel).PortfelMoney;
        }

        internal static bool ReadIsFixContract(object positionSize)
        {
            return ((PositionSizeModel) positionSize).IsFixContract;
        }

        internal static double ReadFixContract(object positionSize)
        {
            return ((PositionSizeModel) positionSize).FixContract;
        }

        /// <summary>
        /// string.Concat treats a null argument as an empty string, so a missing part drops out of
        /// the text instead of throwing.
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

        internal static double ReadPercentsOfDeposit(object positionSize)
        {
            return ((PositionSizeModel) positionSize).PercentsOfDeposit;
        }

        /// <summary>
        /// Same null rule as the two-part form: each null argument adds nothing to the result.
        /// </summary>
        internal static object ConcatThreeText(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        internal static void SetElementEnabled(object element, bool isEnabled)
        {
            ((UIElement) element).IsEnabled = isEnabled;
        }

        /// <summary>
        /// Returns -1 when nothing is selected, so callers must check for that before using it as
        /// an index.
        /// </summary>
        internal static int GetSelectedIndex(object selector)
        {
            return ((Selector) selector).SelectedIndex;
        }

        /// <summary>
        /// In WPF this flag only changes behaviour when the ComboBox is editable.
        /// </summary>
        internal static void SetComboReadOnly(object comboBox, bool isReadOnly)
        {
            ((ComboBox) comboBox).IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// The string casts let a null key through, so what happens on a null key is up to
        /// GetSecurity.
        /// </summary>
        internal static object LookupSecurity(object allTerminals, object first, object second)
        {
            return ((AllTerminals) allTerminals).GetSecurity((string) first, (string) second);
        }

        internal static double GetMinStep(object security)
        {
            return ((ISecurity) security).MinStep;
        }

        internal static void ApplyMinStep(object stopsView, double minStep)
        {
            ((UcStopsView) stopsView).SetMinStep(minStep);
        }

        /// <summary>
        /// Removing a handler that was never added does nothing, so calling this twice is harmless.
        /// </summary>
        internal static void UnsubscribeExportTemplate(object templateModel, object handler)
        {
            ((TemplateModel) templateModel).OnExportTemplate -= (TemplateModel.ExportTemplate) handler;
        }

        internal static void UnsubscribeImportTemplate(object templateModel, object handler)
        {
            ((TemplateModel) templateModel).OnImportTemplate -= (TemplateModel.ImportTemplate) handler;
        }

        /// <summary>
        /// For a static field the target is ignored and may be null; for an instance field it must
        /// be an object of the declaring type.
        /// </summary>
        internal static object ReadFieldValue(object field, object target)
        {
            return ((FieldInfo) field).GetValue(target);
        }

        internal static object GetIndicatorParam(object indicator)
        {
            return ((CreateInidicator) indicator).param;
        }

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

        internal static object GetMemberName(object member)
        {
            return ((MemberInfo) member).Name;
        }

        internal static void SetIndicatorControlName(object indicator, object name)
        {
            ((AbstractIndicators) indicator).NameForControl = (string) name;
        }

        internal static object GetStrategyPathDir(object strategyItem)
        {
            return ((StratetgyItem) strategyItem).GetPathDir();
        }

        internal static void SaveTemplateData(object data, object first, object second)
        {
            XmlHistory.SetXmlDataTemplates(data, (string) first, (string) second);
        }

        /// <summary>
        /// Loads the window layout into the given component, so it must run before the named
        /// controls are used.
        /// </summary>
        internal static void LoadComponentFromUri(object component, object uri)
        {
            Application.LoadComponent(component, (Uri) uri);
        }

        /// <summary>
        /// Adding handlers is not deduplicated: each repeated call makes the handler run one more
        /// time per event.
        /// </summary>
        internal static void AddSelectionChangedHandler(object selector, object handler)
        {
            ((Selector) selector).SelectionChanged += (SelectionChangedEventHandler) handler;
        }

        /// <summary>
        /// TextChanged fires on each edit, including text set from code, so the handler also runs
        /// while fields are being filled in.
        /// </summary>
        internal static void AddTextChangedHandler(object textBox, object handler)
        {
            ((TextBoxBase) textBox).TextChanged += (TextChangedEventHandler) handler;
        }

        internal static void AddClickHandler(object button, object handler)
        {
            ((ButtonBase) button).Click += (RoutedEventHandler) handler;
        }

        /// <summary>
        /// Checked and Unchecked are separate events, so both must be hooked to follow every
        /// toggle.
        /// </summary>
        internal static void AddCheckedHandler(object toggleButton, object handler)
        {
            ((ToggleButton) toggleButton).Checked += (RoutedEventHandler) handler;
        }

        internal static void AddUncheckedHandler(object toggleButton, object handler)
        {
            ((ToggleButton) toggleButton).Unchecked += (RoutedEventHandler) handler;
        }
    }
}
