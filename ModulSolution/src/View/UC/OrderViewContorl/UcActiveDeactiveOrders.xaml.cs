/*
 * Shows and edits the limit, stop-limit and trelling activation and deactivation settings of an
 * OrderOpenCloseTypeModel for two order groups, open and close, plus one time check value. The
 * constructor fills the controls from the model and enables each group's grid only when that
 * group's IsPhysicalOrder is true. That enabled flag then decides which groups CheckPriceSetting
 * validates and SaveInitialSettings writes back. A save happens only when the parent UcOrdersView
 * raises OnSaveForTest and every checked text box parses as an int, so it is all or nothing. The
 * checkbox handlers keep each deactivate checkbox usable only while its matching activate checkbox
 * is checked, and enable each value box to follow its own checkbox.
 */
using System.Windows;
using System.Windows.Controls;
using ModulSolution.View.MyControls.Error;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
    public partial class UcActiveDeactiveOrders : UserControl
    {
        /// <summary>
        /// The settings object the controls are loaded from and written back into.
        /// SaveInitialSettings changes it in place, and every settings method below dereferences
        /// it.
        /// </summary>
        private OrderOpenCloseTypeModel model;
        /// <summary>
        /// The parent view whose OnSaveForTest and OnCloseForm events drive this control; it is
        /// read only in the constructor, to attach the handlers.
        /// </summary>
        private UcOrdersView _ucUcOrdersView;
        private string _nameModul;

        /// <summary>
        /// Builds the visual tree only. The model stays null and no parent events are attached, so
        /// the settings methods need the other constructor.
        /// </summary>
        public UcActiveDeactiveOrders()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: the controls are filled from mod before the handlers are attached. A
        /// later OnSaveForTest therefore validates and saves text that started from the model's
        /// values rather than from the XAML defaults.
        /// </summary>
        public UcActiveDeactiveOrders(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView, string nameModul)
        {
            InitializeComponent();
            _ucUcOrdersView = ucOrdersView;
            _nameModul = nameModul;
            model = mod;
            SetControl();
            LoadInitialSettings();
            // Saving is tied to this event alone: ucOrdersView_SaveForTest validates first and
            // writes nothing if any checked box fails.
            _ucUcOrdersView.OnSaveForTest += ucOrdersView_SaveForTest;
            // The close handler has an empty body, so closing the parent form does not write edits
            // into the model; only OnSaveForTest does.
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
               
        }

        public void SetControl()
        {
        }

        /// <summary>
        /// Validation and saving run as two separate passes, so a bad entry in one group stops the
        /// save of both groups. Example: the open group is valid but the close limit activate box
        /// holds "12a". CheckPriceSetting returns false, SaveInitialSettings is skipped, and the
        /// model keeps all its earlier values. No message is shown here.
        /// </summary>
        private void ucOrdersView_SaveForTest()
        {
            if (CheckPriceSetting())
            {
                SaveInitialSettings();
            }
        }

        private void ucOrdersView_OnCloseForm()
        {
        }

        /// <summary>
        /// Works as reset-then-fill: every control is first set to unchecked, "0" and a disabled
        /// grid, then only the groups whose IsPhysicalOrder is true are overwritten from the model.
        /// A group without physical orders therefore shows zeros and stays disabled. That disabled
        /// flag also keeps the group out of validation and out of the saved model.
        /// </summary>
        private void LoadInitialSettings()
        {
            GridClose.IsEnabled = false;
            ChbxCloseOrderIsUseActivate.IsChecked = false;
            ChbxCloseOrderIsUseDeactivate.IsChecked = false;
            TxbxCloseOrderValueActivate.Text = "0";
            TxbxCloseOrderValueDeactivate.Text = "0";
            ChbxCloseStopOrderIsUseActivate.IsChecked = false;
            ChbxCloseStopOrderIsUseDeactivate.IsChecked = false;
            TxbxCloseStopOrderValueActivate.Text = "0";
            TxbxCloseStopOrderValueDeactivate.Text = "0";
            ChbxCloseTrellingOrderIsUseActivate.IsChecked = false;
            ChbxCloseTrellingOrderIsUseDeactivate.IsChecked = false;
            TxbxCloseTrellingOrderValueActivate.Text = "0";
            TxbxCloseTrellingOrderValueDeactivate.Text = "0";

            GridOpen.IsEnabled = false;
            ChbxOpenOrderIsUseActivate.IsChecked = false;
            ChbxOpenOrderIsUseDeactivate.IsChecked = false;
            TxbxOpenOrderValueActivate.Text = "0";
            TxbxOpenOrderValueDeactivate.Text = "0";
            ChbxOpenStopOrderIsUseActivate.IsChecked = false;
            ChbxOpenStopOrderIsUseDeactivate.IsChecked = false;
            TxbxOpenStopOrderValueActivate.Text = "0";
            TxbxOpenStopOrderValueDeactivate.Text = "0";
            ChbxOpenTrellingOrderIsUseActivate.IsChecked = false;
            ChbxOpenTrellingOrderIsUseDeactivate.IsChecked = false;
            TxbxOpenTrellingOrderValueActivate.Text = "0";
            TxbxOpenTrellingOrderValueDeactivate.Text = "0";

            TxbxTimeCheck.Text = "0";

            // The grid's IsEnabled set here is the only record of whether this group has physical
            // orders. CheckPriceSetting, SaveInitialSettings and SetInitDeactivateEnable all
            // branch on it instead of reading the model again.
            if (!model.OpenManagmentOrders.IsPhysicalOrder)
            {
                GridOpen.IsEnabled = false;
            }
            else
            {
                GridOpen.IsEnabled = true;
                ChbxOpenOrderIsUseActivate.IsChecked = model.OpenManagmentOrders.IsLimitActivation;
                ChbxOpenOrderIsUseDeactivate.IsChecked = model.OpenManagmentOrders.IsLimitDeactivation;
                TxbxOpenOrderValueActivate.Text = model.OpenManagmentOrders.LimitValueActivation.ToString();
                TxbxOpenOrderValueDeactivate.Text = model.OpenManagmentOrders.LimitValueDeactivation.ToString();
                ChbxOpenStopOrderIsUseActivate.IsChecked = model.OpenManagmentOrders.IsStopLimitActivation;
                ChbxOpenStopOrderIsUseDeactivate.IsChecked = model.OpenManagmentOrders.IsStopLimitDeactivation;
                TxbxOpenStopOrderValueActivate.Text = model.OpenManagmentOrders.StopLimitValueActivation.ToString();
                TxbxOpenStopOrderValueDeactivate.Text = model.OpenManagmentOrders.StopLimitValueDeactivation.ToString();
                ChbxOpenTrellingOrderIsUseActivate.IsChecked = model.OpenManagmentOrders.IsTrellingActivation;
                ChbxOpenTrellingOrderIsUseDeactivate.IsChecked = model.OpenManagmentOrders.IsTrellingDeactivation;
                TxbxOpenTrellingOrderValueActivate.Text = model.OpenManagmentOrders.TrellingValueActivation.ToString();
                TxbxOpenTrellingOrderValueDeactivate.Text = model.OpenManagmentOrders.TrellingValueDeactivation.ToString();
            }

            // The close group follows the same rule, read from CloseManagmentOrders on its own, so
            // either group can be editable while the other is not.
            if ((!model.CloseManagmentOrders.IsPhysicalOrder))
            {
                GridClose.IsEnabled = false;
            }
            else
            {
                GridClose.IsEnabled = true;
                ChbxCloseOrderIsUseActivate.IsChecked = model.CloseManagmentOrders.IsLimitActivation;
                ChbxCloseOrderIsUseDeactivate.IsChecked = model.CloseManagmentOrders.IsLimitDeactivation;
                TxbxCloseOrderValueActivate.Text = model.CloseManagmentOrders.LimitValueActivation.ToString();
                TxbxCloseOrderValueDeactivate.Text = model.CloseManagmentOrders.LimitValueDeactivation.ToString();
                ChbxCloseStopOrderIsUseActivate.IsChecked = model.CloseManagmentOrders.IsStopLimitActivation;
                ChbxCloseStopOrderIsUseDeactivate.IsChecked = model.CloseManagmentOrders.IsStopLimitDeactivation;
                TxbxCloseStopOrderValueActivate.Text = model.CloseManagmentOrders.StopLimitValueActivation.ToString();
                TxbxCloseStopOrderValueDeactivate.Text = model.CloseManagmentOrders.StopLimitValueDeactivation.ToString();
                ChbxCloseTrellingOrderIsUseActivate.IsChecked = model.CloseManagmentOrders.IsTrellingActivation;
                ChbxCloseTrellingOrderIsUseDeactivate.IsChecked = model.CloseManagmentOrders.IsTrellingDeactivation;
                TxbxCloseTrellingOrderValueActivate.Text = model.CloseManagmentOrders.TrellingValueActivation.ToString();
                TxbxCloseTrellingOrderValueDeactivate.Text = model.CloseManagmentOrders.TrellingValueDeactivation.ToString();
            }

            // Loaded regardless of IsPhysicalOrder, matching CheckPriceSetting and
            // SaveInitialSettings, which also handle the time box outside the group checks.
            TxbxTimeCheck.Text = model.TimeChekcActivationDeaction.ToString();
            
        }

        /// <summary>
        /// Writes the controls back to the model. A group whose grid is disabled (no physical
        /// orders) saves nothing; its checkbox and price fields in the model keep their earlier
        /// values.
        /// </summary>
        private void SaveInitialSettings()
        {
            if (GridOpen.IsEnabled)
            {
                // IsChecked is a nullable bool and Value requires it to be true or false, so these
                // checkboxes must not be left in the indeterminate state when a save runs.
                model.OpenManagmentOrders.IsLimitActivation = ChbxOpenOrderIsUseActivate.IsChecked.Value;
                model.OpenManagmentOrders.IsLimitDeactivation = ChbxOpenOrderIsUseDeactivate.IsChecked.Value;
                // CheckPriceSetting has already accepted every box as an integer, so no int.Parse
                // here throws and the save is never stopped partway.
                model.OpenManagmentOrders.LimitValueActivation = int.Parse(TxbxOpenOrderValueActivate.Text);
                model.OpenManagmentOrders.LimitValueDeactivation = int.Parse(TxbxOpenOrderValueDeactivate.Text);
                model.OpenManagmentOrders.IsStopLimitActivation = ChbxOpenStopOrderIsUseActivate.IsChecked.Value;
                model.OpenManagmentOrders.IsStopLimitDeactivation = ChbxOpenStopOrderIsUseDeactivate.IsChecked.Value;
                model.OpenManagmentOrders.StopLimitValueActivation = int.Parse(TxbxOpenStopOrderValueActivate.Text);
                model.OpenManagmentOrders.StopLimitValueDeactivation = int.Parse(TxbxOpenStopOrderValueDeactivate.Text);
                model.OpenManagmentOrders.IsTrellingActivation = ChbxOpenTrellingOrderIsUseActivate.IsChecked.Value;
                model.OpenManagmentOrders.IsTrellingDeactivation = ChbxOpenTrellingOrderIsUseDeactivate.IsChecked.Value;
                model.OpenManagmentOrders.TrellingValueActivation = int.Parse(TxbxOpenTrellingOrderValueActivate.Text);
                model.OpenManagmentOrders.TrellingValueDeactivation = int.Parse(TxbxOpenTrellingOrderValueDeactivate.Text);
            }

            if (GridClose.IsEnabled)
            {
                model.CloseManagmentOrders.IsLimitActivation = ChbxCloseOrderIsUseActivate.IsChecked.Value;
                model.CloseManagmentOrders.IsLimitDeactivation = ChbxCloseOrderIsUseDeactivate.IsChecked.Value;
                model.CloseManagmentOrders.LimitValueActivation = int.Parse(TxbxCloseOrderValueActivate.Text);
                model.CloseManagmentOrders.LimitValueDeactivation = int.Parse(TxbxCloseOrderValueDeactivate.Text);
                model.CloseManagmentOrders.IsStopLimitActivation = ChbxCloseStopOrderIsUseActivate.IsChecked.Value;
                model.CloseManagmentOrders.IsStopLimitDeactivation = ChbxCloseStopOrderIsUseDeactivate.IsChecked.Value;
                model.CloseManagmentOrders.StopLimitValueActivation = int.Parse(TxbxCloseStopOrderValueActivate.Text);
                model.CloseManagmentOrders.StopLimitValueDeactivation = int.Parse(TxbxCloseStopOrderValueDeactivate.Text);
                model.CloseManagmentOrders.IsTrellingActivation = ChbxCloseTrellingOrderIsUseActivate.IsChecked.Value;
                model.CloseManagmentOrders.IsTrellingDeactivation = ChbxCloseTrellingOrderIsUseDeactivate.IsChecked.Value;
                model.CloseManagmentOrders.TrellingValueActivation = int.Parse(TxbxCloseTrellingOrderValueActivate.Text);
                model.CloseManagmentOrders.TrellingValueDeactivation = int.Parse(TxbxCloseTrellingOrderValueDeactivate.Text);
            }

            // Checked by CheckPriceSetting as well, like the price boxes above.
            model.TimeChekcActivationDeaction = int.Parse(TxbxTimeCheck.Text);
            
        }

        /// <summary>
        /// Returns true only when every value box of each enabled group and the time box parse as
        /// int. Boxes in a disabled group are not looked at, which matches what SaveInitialSettings
        /// writes. The checks run open group, then close group, then time, and stop at the first
        /// failure through &amp;&amp; short-circuiting.
        /// </summary>
        private bool CheckPriceSetting()
        {
            if (GridOpen.IsEnabled && !(IsIntegerText(TxbxOpenOrderValueActivate) && IsIntegerText(TxbxOpenOrderValueDeactivate)
                && IsIntegerText(TxbxOpenStopOrderValueActivate) && IsIntegerText(TxbxOpenStopOrderValueDeactivate)
                && IsIntegerText(TxbxOpenTrellingOrderValueActivate) && IsIntegerText(TxbxOpenTrellingOrderValueDeactivate)))
            {
                return false;
            }
            if (GridClose.IsEnabled && !(IsIntegerText(TxbxCloseOrderValueActivate) && IsIntegerText(TxbxCloseOrderValueDeactivate)
                && IsIntegerText(TxbxCloseStopOrderValueActivate) && IsIntegerText(TxbxCloseStopOrderValueDeactivate)
                && IsIntegerText(TxbxCloseTrellingOrderValueActivate) && IsIntegerText(TxbxCloseTrellingOrderValueDeactivate)))
            {
                return false;
            }
            int timeCheck;
            // The parsed value is discarded; SaveInitialSettings parses the same text again.
            return int.TryParse(TxbxTimeCheck.Text, out timeCheck);
        }

        /// <summary>
        /// Uses int.TryParse with the default integer style and the current culture. "250" and "-3"
        /// pass, and leading or trailing spaces are allowed. "", "1.5", "1 000" and "2147483648"
        /// (one past int.MaxValue) fail.
        /// </summary>
        private bool IsIntegerText(TextBox textBox)
        {
            int value;
            return int.TryParse(textBox.Text, out value);
        }

        /// <summary>
        /// For each enabled group, ties every deactivate checkbox to its matching activate
        /// checkbox. The deactivate checkbox is enabled only while activate is checked. When
        /// activate is unchecked, the deactivate checkbox is cleared and its value box disabled. A
        /// disabled group is skipped, leaving its controls as LoadInitialSettings set them. The
        /// (bool) casts require the activate checkboxes to hold true or false.
        /// </summary>
        private void SetInitDeactivateEnable()
        {
            if (GridOpen.IsEnabled)
            {
                SetEnableDeactive(ChbxOpenOrderIsUseDeactivate, TxbxOpenOrderValueDeactivate,
                    (bool)ChbxOpenOrderIsUseActivate.IsChecked);
                SetEnableDeactive(ChbxOpenStopOrderIsUseDeactivate, TxbxOpenStopOrderValueDeactivate,
                    (bool)ChbxOpenStopOrderIsUseActivate.IsChecked);
                SetEnableDeactive(ChbxOpenTrellingOrderIsUseDeactivate, TxbxOpenTrellingOrderValueDeactivate,
                    (bool)ChbxOpenTrellingOrderIsUseActivate.IsChecked);
            }
            if (GridClose.IsEnabled)
            {
                SetEnableDeactive(ChbxCloseOrderIsUseDeactivate, TxbxCloseOrderValueDeactivate,
                    (bool)ChbxCloseOrderIsUseActivate.IsChecked);
                SetEnableDeactive(ChbxCloseStopOrderIsUseDeactivate, TxbxCloseStopOrderValueDeactivate,
                    (bool)ChbxCloseStopOrderIsUseActivate.IsChecked);
                SetEnableDeactive(ChbxCloseTrellingOrderIsUseDeactivate, TxbxCloseTrellingOrderValueDeactivate,
                    (bool)ChbxCloseTrellingOrderIsUseActivate.IsChecked);
            }
        }


        private void SetEnableTxbx(TextBox textBox, bool enable)
        {
            textBox.IsEnabled = enable;
        }

        /// <summary>
        /// When enable is true, only the checkbox is enabled; its checked state and the value box
        /// are left alone, and the value box then follows that checkbox's own handler. When false,
        /// the check is cleared and the box disabled, but the text stays, so an earlier number
        /// still passes CheckPriceSetting and is saved. Example: open stop activate is unchecked
        /// while deactivate is checked with "15". Deactivate becomes disabled and unchecked, and a
        /// later save writes IsStopLimitDeactivation = false and StopLimitValueDeactivation = 15.
        /// </summary>
        private void SetEnableDeactive(CheckBox checkBox, TextBox textBox, bool enable)
        {
            checkBox.IsEnabled = enable;
            if (enable)
            {
                
            }
            else
            {
                checkBox.IsChecked = false;
                SetEnableTxbx(textBox, enable);
            }
        }

        /// <summary>
        /// Every handler below takes the same two steps in this order. First
        /// SetInitDeactivateEnable re-syncs all deactivate checkboxes of the enabled groups, then
        /// the handler enables its own value box to match its checkbox. IsChecked is read after the
        /// re-sync, so the box reflects any uncheck the re-sync has just made.
        /// </summary>
        private void ChbxOpenOrderIsUseActivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenOrderValueActivate, ChbxOpenOrderIsUseActivate.IsChecked.Value);
        }

        /// <summary>
        /// Unchecking an activate box first clears and disables the matching deactivate checkbox
        /// and its value box through the re-sync, then disables this checkbox's own value box.
        /// </summary>
        private void ChbxOpenOrderIsUseActivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenOrderValueActivate, ChbxOpenOrderIsUseActivate.IsChecked.Value);
        }

        /// <summary>
        /// Suppose this handler runs while the matching activate box is unchecked, for example
        /// after LoadInitialSettings copies a true deactivate flag from the model. The re-sync
        /// clears the check again, the IsChecked read that follows returns false, and the value box
        /// ends disabled.
        /// </summary>
        private void ChbxOpenOrderIsUseDeactivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenOrderValueDeactivate, ChbxOpenOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxOpenOrderIsUseDeactivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenOrderValueDeactivate, ChbxOpenOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxOpenStopOrderIsUseActivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenStopOrderValueActivate, ChbxOpenStopOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxOpenStopOrderIsUseActivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenStopOrderValueActivate, ChbxOpenStopOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxOpenStopOrderIsUseDeactivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenStopOrderValueDeactivate, ChbxOpenStopOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxOpenStopOrderIsUseDeactivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenStopOrderValueDeactivate, ChbxOpenStopOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxOpenTrellingOrderIsUseActivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenTrellingOrderValueActivate, ChbxOpenTrellingOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxOpenTrellingOrderIsUseActivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenTrellingOrderValueActivate, ChbxOpenTrellingOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxOpenTrellingOrderIsUseDeactivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenTrellingOrderValueDeactivate, ChbxOpenTrellingOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxOpenTrellingOrderIsUseDeactivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenTrellingOrderValueDeactivate, ChbxOpenTrellingOrderIsUseDeactivate.IsChecked.Value);
        }

        /// <summary>
        /// The close-group handlers mirror the open-group ones. SetInitDeactivateEnable still
        /// re-syncs both groups on every call, so a change here also re-applies the open group's
        /// rules.
        /// </summary>
        private void ChbxCloseOrderIsUseActivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseOrderValueActivate, ChbxCloseOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxCloseOrderIsUseActivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseOrderValueActivate, ChbxCloseOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxCloseOrderIsUseDeactivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseOrderValueDeactivate, ChbxCloseOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxCloseOrderIsUseDeactivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseOrderValueDeactivate, ChbxCloseOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxCloseStopOrderIsUseActivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseStopOrderValueActivate, ChbxCloseStopOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxCloseStopOrderIsUseActivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseStopOrderValueActivate, ChbxCloseStopOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxCloseStopOrderIsUseDeactivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseStopOrderValueDeactivate, ChbxCloseStopOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxCloseStopOrderIsUseDeactivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseStopOrderValueDeactivate, ChbxCloseStopOrderIsUseDeactivate.IsChecked.Value);
        }

        private void ChbxCloseTrellingOrderIsUseActivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseTrellingOrderValueActivate, ChbxCloseTrellingOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxCloseTrellingOrderIsUseActivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseTrellingOrderValueActivate, ChbxCloseTrellingOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxCloseTrellingOrderIsUseDeactivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseTrellingOrderValueDeactivate, ChbxCloseTrellingOrderIsUseDeactivate.IsChecked.Value);
        }

        /// <summary>
        /// Unchecking a deactivate box only disables its own value box. Its text remains and is
        /// still validated and saved while the close grid is enabled.
        /// </summary>
        private void ChbxCloseTrellingOrderIsUseDeactivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseTrellingOrderValueDeactivate, ChbxCloseTrellingOrderIsUseDeactivate.IsChecked.Value);
        }

        
    }
}
