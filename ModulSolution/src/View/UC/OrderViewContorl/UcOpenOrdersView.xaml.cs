/*
 * Edits the open-order settings of an OrderOpenCloseTypeModel in a WPF user control.
 * LoadInitialSettings copies model.OpenManagmentOrders into combo boxes, check boxes and text
 * boxes, and SaveInitialSettings writes them back once every number box parses. Saving is
 * triggered by the OnCloseForm and OnSaveForTest events of the UcOrdersView passed to the
 * constructor. Picking an order type in CmbxOpenOrderType presets a group of check boxes. The
 * Checked and Unchecked handlers then enable or disable the dependent inputs, so one IsChecked
 * assignment can run through several handlers in turn.
 */
namespace ModulSolution.View.UC.OrderViewContorl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Adapter.Config;
    using DralaTec.Model;
    using StyleAndControls.Controls;

    public partial class UcOpenOrdersView : UserControl
    {
        /// <summary>
        /// Source and target of every loaded and saved value; only its OpenManagmentOrders member
        /// is read and written.
        /// </summary>
        private OrderOpenCloseTypeModel model;
        /// <summary>
        /// The parent view whose close and save-for-test events run SaveInitialSettings; once
        /// subscribed, it holds references to this control's handlers.
        /// </summary>
        private UcOrdersView _ucUcOrdersView;
        
        /// <summary>
        /// Wires saving to the parent's events and hides the type controls for matching module
        /// names; it loads no values, which is left to LoadInitialSettings.
        /// </summary>
        public UcOpenOrdersView(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView,string nameModul)
        {
            InitializeComponent();
            model = mod;
            _ucUcOrdersView = ucOrdersView;
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
            _ucUcOrdersView.OnSaveForTest += ucOrdersView_SaveForTest;

            SetCollapseControl(nameModul);
        }

        /// <summary>
        /// IndexOf here is a culture-sensitive, case-sensitive substring search, so any name that
        /// contains custom_Condition anywhere, as prefix, suffix or middle, hides the type
        /// controls.
        /// </summary>
        private void SetCollapseControl(string nameModul)
        {
            // ReSharper disable once StringIndexOfIsCultureSpecific.1
            if (nameModul.IndexOf("custom_Condition") != -1)
            {
                // Collapsed combos give up their layout space, while the Hidden text blocks keep
                // theirs.
                CmbxOpenOrderType.Visibility = Visibility.Collapsed;
                CmbxPriceMoveOpenOrderType.Visibility = Visibility.Collapsed;
                TxblOpenOrderType.Visibility = Visibility.Hidden;
                TxblPriceCalculationOpenOrderType.Visibility = Visibility.Hidden;

              
            }
        }

        /// <summary>
        /// Both parent events end in the same save; if any number box fails to parse, the save
        /// returns without writing and without any notice.
        /// </summary>
        void ucOrdersView_OnCloseForm()
        {
            this.SaveInitialSettings();
        }

        void ucOrdersView_SaveForTest()
        {
            this.SaveInitialSettings();
        }

        /// <summary>
        /// Order matters throughout: selecting the type first presets check boxes through
        /// SelectionChanged, the model values then overwrite them, and the closing calls work out
        /// again which controls are enabled from the final check states.
        /// </summary>
        public void LoadInitialSettings()
        {
            var orders = model.OpenManagmentOrders;
            // ItemsSource is set before each SelectedItem and SelectedIndex so the lists exist
            // when selections are made; both slippage combos share StopsTypePriceList.
            CmbxOpenOrderType.ItemsSource = ConfigTermins.TypeOrdersOpenClose;
            CmbxPriceMoveOpenOrderType.ItemsSource = ConfigTermins.TypePriceForMove;
            CmbxSlippageInitialOpenorderType.ItemsSource = ConfigTermins.StopsTypePriceList;
            CmbxSlippageSecondOpenorderType.ItemsSource = ConfigTermins.StopsTypePriceList;
            CmbxMinStepForKillOpenOrderType.ItemsSource = ConfigTermins.OrderRemoveTypePriceList;
            // This raises CbmxOpenOrderType_SelectionChanged whenever the selection actually
            // changes.
            CmbxOpenOrderType.SelectedItem = orders.OrderType;
            CmbxPriceMoveOpenOrderType.SelectedIndex = 0;
            // A stored value that is not in the list falls back to the first item.
            if (CmbxPriceMoveOpenOrderType.Items.Contains(orders.PriceMoveOrderType))
                CmbxPriceMoveOpenOrderType.SelectedItem = orders.PriceMoveOrderType;

            // These three calls act on the check states the type preset left, before the model
            // flags are copied in; for instance, with ChbxKillIfPriceOpenOrder unchecked the third
            // call clears Move and Kill, which the assignments below then overwrite.
            SetControlFromTypeOrder((bool)ChbxNotPerfomedOpenOrder.IsChecked);
            SetControl((bool) ChbxMarketPerfomedOpenOrder.IsChecked);
            UseActionIfOrderNotPerfomedAtTime((bool)ChbxKillIfPriceOpenOrder.IsChecked);

            // Each assignment that changes a box raises its Checked or Unchecked handler.
            // NotPerfomed is assigned after Move and Kill, so a stored IsNotPerfomedOrder of false
            // on a box that was checked clears the Move and Kill just loaded: a stored IsMoveOrder
            // of true then ends unchecked.
            ChbxKillOpenOrder.IsChecked = orders.IsKillOrder;
            // A change here runs SetControl, which enables or disables most of the form before the
            // remaining boxes are set.
            ChbxMarketPerfomedOpenOrder.IsChecked = orders.IsMarketPerfomedOrder;
            ChbxMoveOpenOrder.IsChecked = orders.IsMoveOrder;
            ChbxNotPerfomedOpenOrder.IsChecked = orders.IsNotPerfomedOrder;
            ChbxKillIfPriceOpenOrder.IsChecked = orders.IsKillIfPriceOrder;

            // ToString uses the current culture, as the save-side parsing does, so a loaded value
            // such as 0.5 parses back on save.
            TxbxSlippageInitialOpenorder.Text = orders.SlippageInitialorder.ToString();
            CmbxSlippageInitialOpenorderType.SelectedIndex = 0;
            if (CmbxSlippageInitialOpenorderType.Items.Contains(orders.TypeSlippageInitialorder))
            CmbxSlippageInitialOpenorderType.SelectedItem = orders.TypeSlippageInitialorder;
            TxbxSlippageSecondOpenorder.Text = orders.SlippageSecondorder.ToString();
            CmbxSlippageSecondOpenorderType.SelectedIndex = 0;
            if (CmbxSlippageSecondOpenorderType.Items.Contains(orders.TypeSlippageSecondorder))
                CmbxSlippageSecondOpenorderType.SelectedItem = orders.TypeSlippageSecondorder;
            TxbxCountMoveOpenOrder.Text = orders.CountMoveOrder.ToString();
            TxbxPeriodWaitOpenOrder.Text = orders.PeriodWaitOrder.ToString();

            TxbxPeriodMoveOpenOrder.Text = orders.PeriodMoveOrder.ToString();

            TxbxMinStepForKillOpenOrder.Text = orders.MinStepForKillOrder.ToString();
            CmbxMinStepForKillOpenOrderType.SelectedIndex = 0;
            if (CmbxMinStepForKillOpenOrderType.Items.Contains(orders.TypeMinStepForKillOrder))
                CmbxMinStepForKillOpenOrderType.SelectedItem = orders.TypeMinStepForKillOrder;


            ChbxOrderCloseOpenCandleOpenOrder.IsChecked = orders.IsOrderCloseCandleOrder;
            TxbxBeforeCloseCandleOpenOrder.Text = orders.BeforeCloseCandleOrder.ToString();
            TxbxAfterCloseCandleOpenOrder.Text = orders.AfterCloseCandleOrder.ToString();
            ChbxKillCandleOpenOrder.IsChecked = orders.IsCandleWaitPerfomedForKillOrder;
            TxbxCandleWaitBeforeKillOpenOrder.Text = orders.CandleWaitPerfomedForKillOrder.ToString();

            // SetControl(true) enables the move, kill and candle inputs all at once, so the
            // narrower calls have to follow it to reapply their own rules.
            SetControl((bool)ChbxMarketPerfomedOpenOrder.IsChecked);
            SetEnableControlForOrderCloseOpenCandleOpenOrder((bool)ChbxOrderCloseOpenCandleOpenOrder.IsChecked);

            // SetControlCandleKill unchecks ChbxNotPerfomedOpenOrder only when candle kill is
            // ticked.
            SetControlCandleKill((bool)ChbxKillCandleOpenOrder.IsChecked);

            // While ChbxNotPerfomedOpenOrder stays checked, this passes true and the early returns
            // for indexes 2 and 4 keep the loaded values.
            SetControlFromTypeOrder((bool)ChbxNotPerfomedOpenOrder.IsChecked);
            // The move group stays enabled only when both Move and NotPerfomed are ticked; type 1,
            // with Move off, leaves it disabled.
            SetEnabledControlForIfOrdersNotPerfomedAtTime((bool)ChbxMoveOpenOrder.IsChecked && (bool)ChbxNotPerfomedOpenOrder.IsChecked);
        }

        /// <summary>
        /// Values are written field by field. If a number box holds empty or non-numeric text,
        /// nothing is written, so the model is never left partly updated.
        /// </summary>
        public void SaveInitialSettings()
        {
            // Counts, periods and candle offsets must parse as int, while both slippages and the
            // kill step parse as double.
            if (!(IsNumberText(TxbxSlippageInitialOpenorder, false) && IsNumberText(TxbxSlippageSecondOpenorder, false)
                && IsNumberText(TxbxCountMoveOpenOrder, true) && IsNumberText(TxbxPeriodWaitOpenOrder, true)
                && IsNumberText(TxbxPeriodMoveOpenOrder, true) && IsNumberText(TxbxMinStepForKillOpenOrder, false)
                && IsNumberText(TxbxBeforeCloseCandleOpenOrder, true) && IsNumberText(TxbxAfterCloseCandleOpenOrder, true)
                && IsNumberText(TxbxCandleWaitBeforeKillOpenOrder, true)))
                return;
            var orders = model.OpenManagmentOrders;
            // A missing selection or a non-string item gives null here rather than an exception;
            // the same holds for the other combo values below.
            orders.OrderType = CmbxOpenOrderType.SelectedItem as string;
            orders.PriceMoveOrderType = CmbxPriceMoveOpenOrderType.SelectedItem as string;

            orders.IsKillOrder = (bool)ChbxKillOpenOrder.IsChecked;
            orders.IsMarketPerfomedOrder = (bool)ChbxMarketPerfomedOpenOrder.IsChecked;
            orders.IsMoveOrder = (bool)ChbxMoveOpenOrder.IsChecked;
            orders.IsNotPerfomedOrder = (bool)ChbxNotPerfomedOpenOrder.IsChecked;
            orders.IsKillIfPriceOrder = (bool)ChbxKillIfPriceOpenOrder.IsChecked;

            orders.SlippageInitialorder = Convert.ToDouble(TxbxSlippageInitialOpenorder.Text);
            orders.TypeSlippageInitialorder = CmbxSlippageInitialOpenorderType.SelectedItem as string;
            orders.SlippageSecondorder = Convert.ToDouble(TxbxSlippageSecondOpenorder.Text);
            orders.TypeSlippageSecondorder = CmbxSlippageSecondOpenorderType.SelectedItem as string;
            // Integer fields take whole numbers only; fractional text such as "1.5" was turned
            // away by the check at the top.
            orders.CountMoveOrder = Convert.ToInt32(TxbxCountMoveOpenOrder.Text);
            orders.PeriodWaitOrder = Convert.ToInt32(TxbxPeriodWaitOpenOrder.Text);
            orders.PeriodMoveOrder = Convert.ToInt32(TxbxPeriodMoveOpenOrder.Text);
            orders.MinStepForKillOrder = Convert.ToDouble(TxbxMinStepForKillOpenOrder.Text);
            orders.TypeMinStepForKillOrder = CmbxMinStepForKillOpenOrderType.SelectedItem as string;

            orders.IsOrderCloseCandleOrder = (bool)ChbxOrderCloseOpenCandleOpenOrder.IsChecked;
            orders.BeforeCloseCandleOrder = Convert.ToInt32(TxbxBeforeCloseCandleOpenOrder.Text);
            orders.AfterCloseCandleOrder = Convert.ToInt32(TxbxAfterCloseCandleOpenOrder.Text);
            orders.IsCandleWaitPerfomedForKillOrder = (bool)ChbxKillCandleOpenOrder.IsChecked;
            orders.CandleWaitPerfomedForKillOrder = Convert.ToInt32(TxbxCandleWaitBeforeKillOpenOrder.Text);

        }

        /// <summary>
        /// isInteger picks int.TryParse or double.TryParse, both using the current culture; for
        /// example "1.5" fails as an integer but passes as a double where the decimal separator is
        /// a point, and "" fails both.
        /// </summary>
        private static bool IsNumberText(TextBox textBox, bool isInteger)
        {
            return isInteger ? int.TryParse(textBox.Text, out _) : double.TryParse(textBox.Text, out _);
        }

        /// <summary>
        /// Passing false means a user's type choice always applies the full preset, indexes 2 and 4
        /// included, and ends with SetControlCandleKill(false).
        /// </summary>
        private void CbmxOpenOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool tmp = false;
            SetControlFromTypeOrder(tmp);
        }

        /// <summary>
        /// tmp matters only for indexes 2 and 4: true leaves the check boxes untouched and also
        /// skips the closing SetControlCandleKill call. The ifs are separate, yet only one can
        /// match because no branch changes the selection; with no selection, index -1, only the
        /// closing call runs.
        /// </summary>
        private void SetControlFromTypeOrder(bool tmp)
        {
            if (CmbxOpenOrderType.SelectedIndex == 0)
            {
                // When NotPerfomed was checked, clearing it raises its Unchecked handler, which
                // already clears Move and Kill; the explicit assignments after it then change
                // nothing.
                ChbxNotPerfomedOpenOrder.IsChecked = false;
                ChbxKillOpenOrder.IsChecked = false;
                ChbxMoveOpenOrder.IsChecked = false;
                ChbxMarketPerfomedOpenOrder.IsChecked = false;

                // Unchecking the candle box, when it was checked, runs its handler and disables
                // the before and after candle inputs and the candle-kill box.
                ChbxOrderCloseOpenCandleOpenOrder.IsChecked = false;

                SetEnabledControlForIfOrdersNotPerfomedAtTime(false);
            }

            // Index 1 presets not-performed plus kill, with no move and no market execution, and
            // disables the move group.
            if (CmbxOpenOrderType.SelectedIndex == 1)
            {
                ChbxNotPerfomedOpenOrder.IsChecked = true;
                ChbxKillOpenOrder.IsChecked = true;
                ChbxMoveOpenOrder.IsChecked = false;
                ChbxMarketPerfomedOpenOrder.IsChecked = false;

                ChbxOrderCloseOpenCandleOpenOrder.IsChecked = false;
                SetEnabledControlForIfOrdersNotPerfomedAtTime(false);
            }

            if (CmbxOpenOrderType.SelectedIndex == 2)
            {
                if (tmp != false) return;
                ChbxNotPerfomedOpenOrder.IsChecked = true;
                ChbxKillOpenOrder.IsChecked = true;
                ChbxMoveOpenOrder.IsChecked = true;
                ChbxMarketPerfomedOpenOrder.IsChecked = false;

                ChbxOrderCloseOpenCandleOpenOrder.IsChecked = false;


                SetEnabledControlForIfOrdersNotPerfomedAtTime(true);
            }

            // Index 3 leaves Kill and Move as they were. Ticking market execution runs
            // SetControl(true), and ticking the candle box raises its handler; the explicit
            // SetEnable call covers a box that was already ticked, where no event fires. If candle
            // kill is ticked, that call unchecks NotPerfomed again, and the closing
            // SetControlCandleKill(false) enables it without ticking it.
            if (CmbxOpenOrderType.SelectedIndex == 3)
            {
                ChbxNotPerfomedOpenOrder.IsChecked = true;
                ChbxMarketPerfomedOpenOrder.IsChecked = true;

                ChbxOrderCloseOpenCandleOpenOrder.IsChecked = true;
                SetEnabledControlForIfOrdersNotPerfomedAtTime(false);
                SetEnableControlForOrderCloseOpenCandleOpenOrder(true);
            }

            // Index 4 matches index 2 except that kill stays off.
            if (CmbxOpenOrderType.SelectedIndex == 4)
            {
                if (tmp != false) return;
                ChbxNotPerfomedOpenOrder.IsChecked = true;
                ChbxKillOpenOrder.IsChecked = false;
                ChbxMoveOpenOrder.IsChecked = true;
                ChbxMarketPerfomedOpenOrder.IsChecked = false;

                ChbxOrderCloseOpenCandleOpenOrder.IsChecked = false;

                SetEnabledControlForIfOrdersNotPerfomedAtTime(true);
            }
            // With candle kill off, this leaves ChbxNotPerfomedOpenOrder, Move and Kill as the
            // branch above set them.
            SetControlCandleKill(false);
        }

        private void ChbxOrderCloseOpenCandleOpenOrder_OnChecked(object sender, RoutedEventArgs e)
        {
            SetEnableControlForOrderCloseOpenCandleOpenOrder(true);
        }

        private void ChbxOrderCloseOpenCandleOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetEnableControlForOrderCloseOpenCandleOpenOrder(false);
        }

        /// <summary>
        /// Toggles the before and after candle inputs and the candle-kill box. Only when enabling
        /// does it reapply the candle-kill rule; disabling leaves the enabled state of
        /// TxbxCandleWaitBeforeKillOpenOrder and the candle-kill check as they were.
        /// </summary>
        private void SetEnableControlForOrderCloseOpenCandleOpenOrder(bool tmp)
        {
            TxblBeforeCloseCandleOpenOrder1.IsEnabled = tmp;
            TxbxBeforeCloseCandleOpenOrder.IsEnabled = tmp;
            TxblBeforeCloseCandleOpenOrder2.IsEnabled = tmp;

            TxblAfterCloseCandleOpenOrder1.IsEnabled = tmp;
            TxbxAfterCloseCandleOpenOrder.IsEnabled = tmp;
            TxblAfterCloseCandleOpenOrder2.IsEnabled = tmp;

            TxblKillIfCandleOpenOrder.IsEnabled = tmp;
            ChbxKillCandleOpenOrder.IsEnabled = tmp;

            if (tmp != true) return;
            SetControlCandleKill((bool)ChbxKillCandleOpenOrder.IsChecked);
        }

        private void ChbxMarketPerfomedOpenOrder_Checked(object sender, RoutedEventArgs e)
        {
            SetControl(true);
        }

        private void ChbxMarketPerfomedOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetControl(false);
        }

        /// <summary>
        /// These toggle only the count and period inputs with their labels, not
        /// ChbxIsMarketOnLastMoveOpenOrder; SetEnabledControlForIfOrdersNotPerfomedAtTime toggles
        /// that one together with the move box.
        /// </summary>
        private void ChbxMoveOpenOrder_OnChecked(object sender, RoutedEventArgs e)
        {
            TxbxCountMoveOpenOrder.IsEnabled = true;
            TxblCountMoveOpenOrder.IsEnabled = true;

            TxbxPeriodMoveOpenOrder.IsEnabled = true;
            TxblPeriodMoveOpenOrder.IsEnabled = true;
            TxblPeriodMoveOpenOrder2.IsEnabled = true;
        }

        private void ChbxMoveOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            TxbxCountMoveOpenOrder.IsEnabled = false;
            TxblCountMoveOpenOrder.IsEnabled = false;

            TxbxPeriodMoveOpenOrder.IsEnabled = false;
            TxblPeriodMoveOpenOrder.IsEnabled = false;
            TxblPeriodMoveOpenOrder2.IsEnabled = false;
        }

        /// <summary>
        /// Only the label follows the kill check; the check box itself is enabled by SetControl.
        /// </summary>
        private void ChbxKillOpenOrder_OnChecked(object sender, RoutedEventArgs e)
        {
            TxblKillOpenOrder.IsEnabled = true;
        }

        private void ChbxKillOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            TxblKillOpenOrder.IsEnabled = false;
        }

        /// <summary>
        /// Toggles the move box with its inputs and the market-on-last-move option; it changes
        /// enabled state only, never a check.
        /// </summary>
        private void SetEnabledControlForIfOrdersNotPerfomedAtTime(bool tmp)
        {
            ChbxMoveOpenOrder.IsEnabled = tmp;
            TxblMoveOpenOrder.IsEnabled = tmp;

            TxbxCountMoveOpenOrder.IsEnabled = tmp;
            TxblCountMoveOpenOrder.IsEnabled = tmp;

            TxbxPeriodMoveOpenOrder.IsEnabled = tmp;
            TxblPeriodMoveOpenOrder.IsEnabled = tmp;
            TxblPeriodMoveOpenOrder2.IsEnabled = tmp;

            ChbxIsMarketOnLastMoveOpenOrder.IsEnabled = tmp;
            TxblIsMarketOnLastMoveOpenOrder.IsEnabled = tmp;
        }

        private void ChbxNotPerfomedOpenOrder_Checked(object sender, RoutedEventArgs e)
        {
            UseActionIfOrderNotPerfomedAtTime(true);
        }

        private void ChbxNotPerfomedOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            UseActionIfOrderNotPerfomedAtTime(false);
        }

        /// <summary>
        /// Only unchecking acts: it clears Move and Kill, whose Unchecked handlers then disable the
        /// move inputs and the kill label if they had been ticked. Checking leaves both as they
        /// are.
        /// </summary>
        private void UseActionIfOrderNotPerfomedAtTime(bool tmp)
        {
            if (tmp != false) return;
            ChbxMoveOpenOrder.IsChecked = false;
            ChbxKillOpenOrder.IsChecked = false;
        }

        /// <summary>
        /// The minimum step box, its type combo and its label follow the kill-if-price check.
        /// </summary>
        private void ChbxKillIfPriceOpenOrder_OnChecked(object sender, RoutedEventArgs e)
        {
            TxbxMinStepForKillOpenOrder.IsEnabled = true;
            CmbxMinStepForKillOpenOrderType.IsEnabled = true;
            TxblKillIfPriceOpenOrder1.IsEnabled = true;
        }

        private void ChbxKillIfPriceOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            TxbxMinStepForKillOpenOrder.IsEnabled = false;
            CmbxMinStepForKillOpenOrderType.IsEnabled = false;
            TxblKillIfPriceOpenOrder1.IsEnabled = false;
        }

        /// <summary>
        /// tmp comes from the market-execution checkbox. A few controls are always enabled
        /// regardless of tmp: the initial slippage text and type, the wait period, the second
        /// not-performed label, and the market-execution checkbox and order type combo themselves,
        /// so the user can tick it again or pick another type while it is unchecked.
        /// </summary>
        private void SetControl(bool tmp)
        {
            TxbxSlippageInitialOpenorder.IsEnabled = true;
            // Unlike the narrower setters, this ignores the Move, Kill, KillIfPrice and candle
            // checks, so with tmp true it enables their dependent inputs even when those boxes are
            // clear.
            TxbxSlippageSecondOpenorder.IsEnabled = tmp;
            TxbxCountMoveOpenOrder.IsEnabled = tmp;
            ChbxMoveOpenOrder.IsEnabled = tmp;
            ChbxMarketPerfomedOpenOrder.IsEnabled = true;
            ChbxIsMarketOnLastMoveOpenOrder.IsEnabled = tmp;
            TxbxPeriodWaitOpenOrder.IsEnabled = true;
            TxbxPeriodMoveOpenOrder.IsEnabled = tmp;

            TxbxAfterCloseCandleOpenOrder.IsEnabled = tmp;
            TxbxBeforeCloseCandleOpenOrder.IsEnabled = tmp;
            ChbxOrderCloseOpenCandleOpenOrder.IsEnabled = tmp;

            // Here the candle-kill wait box follows tmp rather than the candle-kill check;
            // SetControlCandleKill applies that rule again when called afterwards.
            ChbxKillCandleOpenOrder.IsEnabled = tmp;
            TxbxCandleWaitBeforeKillOpenOrder.IsEnabled = tmp;

            TxblOpenOrderType.IsEnabled = tmp;
            CmbxOpenOrderType.IsEnabled = true;

            TxblNotPerfomedOpenOrder1.IsEnabled = tmp;
            ChbxKillOpenOrder.IsEnabled = tmp;
            TxblKillOpenOrder.IsEnabled = tmp;

            TxblPriceCalculationOpenOrderType.IsEnabled = tmp;
            CmbxPriceMoveOpenOrderType.IsEnabled = tmp;
            TxblSlippageSecondOpenorder.IsEnabled = tmp;
            TxblCountMoveOpenOrder.IsEnabled = tmp;
            ChbxMoveOpenOrder.IsEnabled = tmp;
            TxblMoveOpenOrder.IsEnabled = tmp;
            TxblMarketPerfomedOpenOrder.IsEnabled = tmp;
            TxblIsMarketOnLastMoveOpenOrder.IsEnabled = tmp;
            ChbxKillOpenOrder.IsEnabled = tmp;
            TxblKillOpenOrder.IsEnabled = tmp;

            TxblPeriodMoveOpenOrder.IsEnabled = tmp;
            TxblPeriodMoveOpenOrder2.IsEnabled = tmp;
            TxblNotPerfomedOpenOrder2.IsEnabled = true;
            TxblOrderCloseOpenCandleOpenOrder.IsEnabled = tmp;

            ChbxNotPerfomedOpenOrder.IsEnabled = tmp;
            ChbxKillIfPriceOpenOrder.IsEnabled = tmp;
            TxblKillIfPriceOpenOrder1.IsEnabled = tmp;
            TxbxMinStepForKillOpenOrder.IsEnabled = tmp;
            CmbxMinStepForKillOpenOrderType.IsEnabled = tmp;

            TxblBeforeCloseCandleOpenOrder1.IsEnabled = tmp;
            TxbxBeforeCloseCandleOpenOrder.IsEnabled = tmp;
            TxblBeforeCloseCandleOpenOrder2.IsEnabled = tmp;

            TxblAfterCloseCandleOpenOrder1.IsEnabled = tmp;
            TxblAfterCloseCandleOpenOrder2.IsEnabled = tmp;

            TxblKillIfCandleOpenOrder.IsEnabled = tmp;
            TxblKillIfCandleWaitBeforeOpenOrder2.IsEnabled = tmp;

            TxblSlippageInitialOpenorder.IsEnabled = tmp;
            CmbxSlippageInitialOpenorderType.IsEnabled = true;
        }

        /// <summary>
        /// Both candle-kill check handlers go straight to SetControlCandleKill with the new state.
        /// </summary>
        private void ChbxKillIiCandleOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetControlCandleKill(false);
        }

        private void ChbxKillIiCandleOpenOrder_OnChecked(object sender, RoutedEventArgs e)
        {
            SetControlCandleKill(true);
        }

        /// <summary>
        /// Ticking candle kill disables and unchecks the not-performed-in-time option, which raises
        /// its Unchecked handler when the box was checked. Unticking only enables it again.
        /// </summary>
        private void SetControlCandleKill(bool tmp)
        {
            TxblNotPerfomedOpenOrder2.IsEnabled = !tmp;
            ChbxNotPerfomedOpenOrder.IsEnabled = !tmp;
            if (tmp)
                ChbxNotPerfomedOpenOrder.IsChecked = false;

            // The wait-before-kill box and its second label are enabled exactly when candle kill
            // is ticked, the reverse of the not-performed option above.
            TxblKillIfCandleWaitBeforeOpenOrder2.IsEnabled = tmp;
            TxbxCandleWaitBeforeKillOpenOrder.IsEnabled = tmp;
        }

        /// <summary>
        /// Does nothing on each edit; the min step text is read and checked only in
        /// SaveInitialSettings.
        /// </summary>
        private void TxbxMinStepForKillOpenOrder_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }
    }
}
