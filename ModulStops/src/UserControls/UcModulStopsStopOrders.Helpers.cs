// The control's .xaml is not part of the source: its fields are declared here and its tree is
// built in code, element by element in the order of the connection ids that Connect takes.
// Beside them stand the small accessors that the other pieces call.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DralaTec.Model;
using ModulStops.Models;
using StyleAndControls.Controls;

namespace ModulStops.UserControls
{
    public partial class UcModulStopsStopOrders
    {
        /// <summary>
        /// Connect assigns each field when LoadComponentFromUri creates the element with the
        /// matching id; until then every field is null.
        /// </summary>
        internal TabItem TbiStopLimit;
        internal Grid GridStopLimit;
        internal ComboBox CmbxSlTypeCalculation;
        internal TextBlock TxblSlTypeCalculation;
        internal ComboBox CmbxSlTypePrice;
        internal TextBlock TxblSlTypePrice;
        internal TextBlock TxblSlOtstup;
        internal MyDitgitTexBox TxbxSlOtstup;
        internal TextBlock TxblSlOtstupV;
        internal ComboBox CmbxSlOtstupType;
        internal TextBlock TxblSlOtstupFromEnterMoney;
        internal MyDitgitTexBox TxbxSlOtstupFromEnterMoney;
        internal ComboBox CmbxSlTypeSpred;
        internal MyDitgitTexBox TxbxSlSpred;
        internal TextBlock TxblSlSpredV;
        internal TextBlock TxblSlSpred;
        internal TextBlock TxblSlSpredMarket;
        internal CheckBox ChbxSlSpredMarket;
        internal ComboBox CmbxSlBreakevenType;
        internal MyDitgitTexBox TxbxSlBreakeven;
        internal TextBlock TxblSlBreakevenV;
        internal TextBlock TxblSlBreakeven;
        internal TextBlock TxblSlBreakevenOtstup;
        internal MyDitgitTexBox TxbxSlBreakevenOtstup;
        internal CheckBox ChbxSlIsUseTrellingStop;
        internal TextBlock TxblSlIsUseTrallingStop;
        internal MyDitgitTexBox TxbxSlActivation;
        internal TextBlock TxblSlActivationV;
        internal TextBlock TxblSlActivation;
        internal ComboBox CmbxSlpActivationType;
        internal ComboBox CmbxSlStepType;
        internal MyDitgitTexBox TxbxSlStep;
        internal TextBlock TxblSlStepV;
        internal TextBlock TxblSlStep;
        internal MyDitgitTexBox TxbxSlOtstupMinMax;
        internal TextBlock TxblSlOtstupMinMaxV;
        internal TextBlock TxblSlOtstupMinMax;
        internal ComboBox CmbxSlOtstupMinMaxType;
        internal TabItem TbiProfit;
        internal Grid GridProfit;
        internal ComboBox CmbxLimitTypeCalculation;
        internal TextBlock TxblLimitTypeCalculation;
        internal ComboBox CmbxLimitTypePriceStrartCalculation;
        internal TextBlock TxblLimitTypePriceStrartCalculation;
        internal ComboBox CmbxLimitPriceType;
        internal MyDitgitTexBox TxbxLimitPrice;
        internal TextBlock TxblLimitPriceV;
        internal TextBlock TxblLimitPrice;
        internal TextBlock TxblLimitFromEnterMoney;
        internal MyDitgitTexBox TxbxLimitFromEnterMoney;
        internal TabItem TbiTrallingProfit;
        internal Grid GridTrallingProfit;
        internal ComboBox CmbxTpTypeCalculation;
        internal TextBlock TxblTpTypeCalculation;
        internal ComboBox CmbxTpTypePrice;
        internal TextBlock TxblTpTypePrice;
        internal TextBlock TxblIsActivationTpAtOnce;
        internal CheckBox ChbxTpIsActivationTpAtOnce;
        internal ComboBox CmbxTpActivationPriceType;
        internal MyDitgitTexBox TxbxTpActivationPrice;
        internal TextBlock TxblTpActivationPriceV;
        internal TextBlock TxblTpActivationPrice;
        internal TextBlock TxblTpActivationFromEnterMoney;
        internal MyDitgitTexBox TxbxTpActivationFromEnterMoney;
        internal ComboBox CmbxTpOtstupFromMinMaxType;
        internal MyDitgitTexBox TxbxTpOtstupFromMinMaxType;
        internal TextBlock TxblTpOtstupFromMinMaxV;
        internal TextBlock TxblTpOtstupFromMinMax;
        internal ComboBox CmbxTpSpredType;
        internal MyDitgitTexBox TxbxTpSpred;
        internal TextBlock TxblTpSpredV;
        internal TextBlock TxblTpSpred;
        internal TextBlock TxblTpSperdIsMarketOrder;
        internal CheckBox ChbxTpSperdIsMarketOrder;
        internal TabItem TbiAdd;
        internal Grid GridAdd;
        internal CheckBox ChbxCloseTimePozAfterOpen;
        internal TextBlock TxblCloseTimePozAfterOpen1;
        internal MyDitgitTexBox TxbxCloseTimePozAfterOpen;
        internal TextBlock TxblCloseTimePozAfterOpen2;
        internal TabItem TbiStopManyLevel;
        internal Grid GridStopManyLevel;
        internal ComboBox CmbxCalcVolPozOnLevel;
        internal MyDitgitTexBox TxbxLevel1;
        internal MyDitgitTexBox TxbxLevel2;
        internal MyDitgitTexBox TxbxLevel3;
        internal MyDitgitTexBox TxbxLevel4;
        internal MyDitgitTexBox TxbxLevel5;
        internal MyDitgitTexBox TxbxLevel6;
        internal MyDitgitTexBox TxbxLevel7;
        internal MyDitgitTexBox TxbxLevel8;
        internal MyDitgitTexBox TxbxLevel9;
        internal MyDitgitTexBox TxbxLevel10;
        internal TabItem TbiLevel1;
        internal UcManyLevelStop UcLevel1;
        internal TabItem TbiLevel2;
        internal UcManyLevelStop UcLevel2;
        internal TabItem TbiLevel3;
        internal UcManyLevelStop UcLevel3;
        internal TabItem TbiLevel4;
        internal UcManyLevelStop UcLevel4;
        internal TabItem TbiLevel5;
        internal UcManyLevelStop UcLevel5;
        internal TabItem TbiLevel6;
        internal UcManyLevelStop UcLevel6;
        internal TabItem TbiLevel7;
        internal UcManyLevelStop UcLevel7;
        internal TabItem TbiLevel8;
        internal UcManyLevelStop UcLevel8;
        internal TabItem TbiLevel9;
        internal UcManyLevelStop UcLevel9;
        internal TabItem TbiLevel10;
        internal UcManyLevelStop UcLevel10;
        internal TextBlock TxblTypeStopOrder;
        internal ComboBox CmbxTypeStop;
        internal TextBlock TxblIsVirtualStop;
        internal CheckBox ChbxIsRealStop;
        internal TextBlock TxbxMinStep;
        internal TextBlock TxbxPrioriry;
        internal ComboBox CmbxPriority;
        internal TextBlock TxblTypeStopOrderSend;
        internal ComboBox CmbxTypeStopSend;
        internal TextBlock TxbxCountLevel;
        internal ComboBox CmbxCountLevel;
        internal TextBlock TxblHandleStop;
        internal CheckBox ChbxHandleStop;
        /// <summary>
        /// Connect sets this only for an id it has no case for, and the build loop passes only ids
        /// 1 to Elements.Length.
        /// </summary>
        private bool contentLoaded;

        /// <summary>Element type and caption for each connection id (1 is the first).</summary>
        private static readonly (Type Type, string Text)[] Elements =
        {
            (typeof(TabItem), "Стоп-лосс"),
            (typeof(Grid), null),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Расчёт"),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Цена начала расчёта"),
            (typeof(TextBlock), "Отступ"),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(ComboBox), null),
            (typeof(TextBlock), ""),
            (typeof(MyDitgitTexBox), null),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Спред"),
            (typeof(TextBlock), "Рыночный"),
            (typeof(CheckBox), null),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Безубыток"),
            (typeof(TextBlock), "Отступ безубытка"),
            (typeof(MyDitgitTexBox), null),
            (typeof(CheckBox), null),
            (typeof(TextBlock), "Трейлинг-стоп"),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Активация"),
            (typeof(ComboBox), null),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Шаг"),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Отступ от макс./мин."),
            (typeof(ComboBox), null),
            (typeof(TabItem), "Тейк-профит"),
            (typeof(Grid), null),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Расчёт"),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Цена начала расчёта"),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Цена"),
            (typeof(TextBlock), ""),
            (typeof(MyDitgitTexBox), null),
            (typeof(TabItem), "Трейлинг-профит"),
            (typeof(Grid), null),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Расчёт"),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Цена начала расчёта"),
            (typeof(TextBlock), "Активировать сразу"),
            (typeof(CheckBox), null),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Цена активации"),
            (typeof(TextBlock), ""),
            (typeof(MyDitgitTexBox), null),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Отступ от макс./мин."),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Спред"),
            (typeof(TextBlock), "Рыночный"),
            (typeof(CheckBox), null),
            (typeof(TabItem), "Дополнительно"),
            (typeof(Grid), null),
            (typeof(CheckBox), null),
            (typeof(TextBlock), "Закрыть позицию через"),
            (typeof(MyDitgitTexBox), null),
            (typeof(TextBlock), "сек."),
            (typeof(TabItem), "Уровни"),
            (typeof(Grid), null),
            (typeof(ComboBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(MyDitgitTexBox), null),
            (typeof(TabItem), "Уровень 1"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 2"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 3"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 4"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 5"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 6"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 7"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 8"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 9"),
            (typeof(UcManyLevelStop), null),
            (typeof(TabItem), "Уровень 10"),
            (typeof(UcManyLevelStop), null),
            (typeof(TextBlock), "Тип стопа"),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Реальный стоп"),
            (typeof(CheckBox), null),
            (typeof(TextBlock), ""),
            (typeof(TextBlock), "Приоритет"),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Выставление"),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Уровней"),
            (typeof(ComboBox), null),
            (typeof(TextBlock), "Ручной перенос"),
            (typeof(CheckBox), null),
        };

        /// <summary>
        /// Builds the control's tree: tabs in a tab control, each tab's grid holding the elements
        /// that follow it, the common settings (from TxblTypeStopOrder on) in a panel on top.
        /// </summary>
        internal static void LoadComponentFromUri(object component, object uri)
        {
            // Throws InvalidCastException for any component other than this control.
            var control = (UcModulStopsStopOrders)component;
            var root = new DockPanel();
            var top = new WrapPanel();
            var tabs = new TabControl();
            // The top panel is docked and added first. The tab control, added last, fills the
            // remaining space because a DockPanel's last child fills by default, so the order of
            // these two Adds matters.
            DockPanel.SetDock(top, Dock.Top);
            root.Children.Add(top);
            root.Children.Add(tabs);
            // tab is the latest TabItem and current is the panel that takes the next elements. A
            // null current means the next element becomes the tab's content.
            TabItem tab = null;
            Panel current = null;
            // Ids start at 1 so they equal Connect's case numbers. Elements[id - 1] must have the
            // type that Connect casts to, or the cast throws InvalidCastException. Inserting an
            // entry shifts every later id, so the array and Connect's cases change together.
            for (int id = 1; id <= Elements.Length; id++)
            {
                // Every listed type needs a public parameterless constructor and must derive from
                // FrameworkElement, or creation or the cast fails.
                var element = (FrameworkElement)Activator.CreateInstance(Elements[id - 1].Type);
                element.Margin = new Thickness(2);
                if (element is TextBlock text)
                {
                    // Every TextBlock entry carries a string. Null captions belong only to entries
                    // that are not TextBlocks or TabItems, and "" gives an empty block that still
                    // takes its place in the wrap order.
                    text.Text = Elements[id - 1].Text;
                    text.VerticalAlignment = VerticalAlignment.Center;
                }
                if (element is ComboBox) element.MinWidth = 110;
                // The two checks do not exclude each other, and this one covers any entry type
                // derived from TextBox.
                if (element is TextBox) element.MinWidth = 60;
                ((System.Windows.Markup.IComponentConnector)control).Connect(id, element);

                // Connect has already stored the element in its field, so the TxblTypeStopOrder
                // comparison below can match. With Connect moved after placement, that element
                // would reach a null panel and throw. Once the top panel is current, every later
                // element joins it unless it is a TabItem.
                if (element is TabItem item)
                {
                    item.Header = Elements[id - 1].Text;
                    tabs.Items.Add(item);
                    tab = item;
                    // Clearing the panel makes the next element the new tab's content instead of
                    // joining the previous tab's panel.
                    current = null;
                }
                else if (element == control.TxblTypeStopOrder || current == top)
                    (current = top).Children.Add(element);
                else if (tab != null && tab.Content == null)
                {
                    // Only a Grid gets an inner panel. After non-Grid content such as a
                    // UcManyLevelStop, current stays null, so the next entry must be a TabItem or
                    // TxblTypeStopOrder, or the final branch throws NullReferenceException.
                    tab.Content = element;
                    // With MaxHeight 260 the vertical WrapPanel starts a new column once its items
                    // fill that height, so a long tab grows sideways.
                    if (element is Grid grid)
                        grid.Children.Add(current = new WrapPanel { Orientation = Orientation.Vertical, MaxHeight = 260 });
                }
                else
                    current.Children.Add(element);
            }
            // The tree is attached only after every element has been created and connected.
            control.Content = root;
        }

        private static class Language
        {
            public static string Str(int key) => StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(key);
        }

        private static class StrTempOrders
        {
            public const string TmpRub = "руб.";
            public const string TmpPoints = "пунктов";
        }

        /// <summary>The trailing profit's market-order choice follows the real-stop check box.</summary>
        private void MySetTrIsUseAdjustFunc(bool isRealStop) => SetTpSperdIsMarketOrderLocked(isRealStop);

        private static void LoadLevelSetting(UcManyLevelStop control, LevelModel level) => control.LoadSetting(level);

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        private static object GetSelectedItem(Selector selector) => selector.SelectedItem;
        private static void SetSelectedIndex(Selector selector, int index) => selector.SelectedIndex = index;
        private static void SetItemsSource(ItemsControl control, System.Collections.IEnumerable items) => control.ItemsSource = items;
        private static void SetElementVisibility(UIElement element, Visibility visibility) => element.Visibility = visibility;
        private static void SetElementEnabled(UIElement element, bool isEnabled) => element.IsEnabled = isEnabled;
        private static void SetTabIsSelected(TabItem tab, bool isSelected) => tab.IsSelected = isSelected;
        private static string GetTextBoxText(TextBox box) => box.Text;
        /// <summary>
        /// Uses the current culture: null gives 0, while "" or "abc" throws FormatException.
        /// </summary>
        private static double ParseDouble(string text) => Convert.ToDouble(text);
        /// <summary>
        /// Math.Round rounds halves to even by default: RoundDouble(0.125, 2) gives 0.12.
        /// </summary>
        private static double RoundDouble(double value, int digits) => Math.Round(value, digits);
        private static double AbsDouble(double value) => Math.Abs(value);
        /// <summary>
        /// Halves go to the even integer: 2.5 gives 2 and 3.5 gives 4. In an unchecked context a
        /// value beyond the int range casts to an unspecified result.
        /// </summary>
        private static int RoundToInt(double value) => (int)Math.Round(value);
        /// <summary>
        /// The value must fit a 16-bit integer, -32768 to 32767, or Convert.ToInt16 throws
        /// OverflowException; the result is then widened to int. Null gives 0.
        /// </summary>
        private static int ToInt16Value(object value) => Convert.ToInt16(value);
        /// <summary>
        /// A null check state converts to false.
        /// </summary>
        private static bool ConvertToBool(bool? value) => Convert.ToBoolean(value);
        /// <summary>
        /// String == is ordinal and case-sensitive, and two nulls compare equal.
        /// </summary>
        private static bool AreStringsEqual(string first, string second) => first == second;
        private static bool AreStringsDifferent(string first, string second) => first != second;

        private static string GetParamName(ParamOptimization param) => param.NameParam;
        private static int GetParamValueInt(ParamOptimization param) => param.ValueInt;
        private static string GetParamValueString(ParamOptimization param) => param.ValueString;

        private static bool GetHandeMoveStop(StopOrdersForRobotModel s) => s.IsHandeMoveStop;
        private static string GetStopLimitType(StopOrdersForRobotModel s) => s.TypeStopLimit;
        private static bool GetIsRealStop(StopOrdersForRobotModel s) => s.IsRealStop;
        private static string GetPriority(StopOrdersForRobotModel s) => s.Priority;
        private static string GetSlPriceStartCalcType(StopOrdersForRobotModel s) => s.SlTypePriceStrartCalculation;
        private static string GetSlCalcType(StopOrdersForRobotModel s) => s.SlTypeCalculation;
        private static string GetSlSpreadType(StopOrdersForRobotModel s) => s.SlSpredType;
        private static string GetSlOffsetType(StopOrdersForRobotModel s) => s.SlOtstupType;
        private static string GetSlBreakevenType(StopOrdersForRobotModel s) => s.SlBreakevenType;
        private static double GetSlOffset(StopOrdersForRobotModel s) => s.SlOtstup;
        private static double GetSlOffsetFromEntryMoney(StopOrdersForRobotModel s) => s.SlOtstupFromEnterMoney;
        private static double GetSlSpread(StopOrdersForRobotModel s) => s.SlSpred;
        private static double GetSlBreakeven(StopOrdersForRobotModel s) => s.SlBreakeven;
        private static double GetSlBreakevenOffset(StopOrdersForRobotModel s) => s.SlBreakevenOtstup;
        private static bool GetSlSpreadIsMarketOrder(StopOrdersForRobotModel s) => s.SlSperdIsMarketOrder;
        private static bool GetSlIsUseTrailingStop(StopOrdersForRobotModel s) => s.SlIsUseTrallingStop;
        private static string GetSlActivationType(StopOrdersForRobotModel s) => s.SlActivationType;
        private static double GetSlActivation(StopOrdersForRobotModel s) => s.SlActivation;
        private static string GetSlStepType(StopOrdersForRobotModel s) => s.SlStepType;
        private static double GetSlStep(StopOrdersForRobotModel s) => s.SlStep;
        private static string GetSlOffsetMinMaxType(StopOrdersForRobotModel s) => s.SlOtstupMinMaxType;
        private static double GetSlOffsetMinMax(StopOrdersForRobotModel s) => s.SlOtstupMinMax;
        private static string GetTpPriceStartCalcType(StopOrdersForRobotModel s) => s.TpTypePriceStrartCalculation;
        private static string GetTpCalcType(StopOrdersForRobotModel s) => s.TpTypeCalculation;
        private static string GetTpSpreadType(StopOrdersForRobotModel s) => s.TpSpredType;
        private static string GetTpActivationPriceType(StopOrdersForRobotModel s) => s.TpActivationPriceType;
        private static string GetTpOffsetFromMinMaxType(StopOrdersForRobotModel s) => s.TpOtstupFromMinMaxType;
        private static bool GetTpIsActivationAtOnce(StopOrdersForRobotModel s) => s.TpIsActivationTpAtOnce;
        private static double GetTpActivationPrice(StopOrdersForRobotModel s) => s.TpActivationPrice;
        private static double GetTpActivationFromEntryMoney(StopOrdersForRobotModel s) => s.TpActivationFromEnterMoney;
        private static double GetTpOffsetFromMinMax(StopOrdersForRobotModel s) => s.TpOtstupFromMinMax;
        private static double GetTpSpread2(StopOrdersForRobotModel s) => s.TpSpred;
        private static bool GetTpSpreadIsMarketOrder(StopOrdersForRobotModel s) => s.TpSperdIsMarketOrder;
        private static string GetLimitPriceStartCalcType(StopOrdersForRobotModel s) => s.LimitTypePriceStrartCalculation;
        private static string GetLimitCalcType(StopOrdersForRobotModel s) => s.LimitTypeCalculation;
        private static string GetLimitPriceType(StopOrdersForRobotModel s) => s.LimitPriceType;
        private static double GetLimitPrice(StopOrdersForRobotModel s) => s.LimitPrice;
        private static double GetLimitFromEntryMoney(StopOrdersForRobotModel s) => s.LimitFromEnterMoney;
        private static bool GetIsCloseTimeAfterOpen(StopOrdersForRobotModel s) => s.IsCloseTimePozAfterOpen;
        private static int GetCloseTimeAfterOpen(StopOrdersForRobotModel s) => s.CloseTimePozAfterOpen;

        private static void SetLevelPositionSize(LevelModel level, int value) => level.PositionSize = value;
        private static void SetLevelProfitOffset(LevelModel level, double value) => level.ProfitOtstup = value;
        private static void SetLevelProfitOffsetType(LevelModel level, string value) => level.ProfitOtstupType = value;
        private static void SetLevelSlOffset(LevelModel level, double value) => level.SlOtstup = value;
        private static void SetLevelSlOffsetType(LevelModel level, string value) => level.SlOtstupType = value;
        private static void SetLevelSlSpread(LevelModel level, double value) => level.SlSpread = value;
        private static void SetLevelSlSpreadType(LevelModel level, string value) => level.SlSpreadType = value;
        private static void SetLevelTpActivationPrice(LevelModel level, double value) => level.TpPriceActivation = value;
        private static void SetLevelTpActivationPriceType(LevelModel level, string value) => level.TpPriceActivationType = value;
        private static void SetLevelTpIsActivation(LevelModel level, bool value) => level.TpIsActivation = value;
        private static void SetLevelTpOffset(LevelModel level, double value) => level.TpOtstup = value;
        private static void SetLevelTpOffsetType(LevelModel level, string value) => level.TpOtstupType = value;
        private static void SetLevelTpSpread(LevelModel level, double value) => level.TpSpread = value;
        private static void SetLevelTpSpreadType(LevelModel level, string value) => level.TpSpreadType = value;
    }
}
