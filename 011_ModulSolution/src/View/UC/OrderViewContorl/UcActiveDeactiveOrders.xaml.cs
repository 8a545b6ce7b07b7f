using System.Windows;
using System.Windows.Controls;
using ModulSolution.View.MyControls.Error;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
    public partial class UcActiveDeactiveOrders : UserControl
    {
        private OrderOpenCloseTypeModel model;
        private UcOrdersView _ucUcOrdersView;
        private string _nameModul;

        public UcActiveDeactiveOrders()
        {
            InitializeComponent();
        }

        public UcActiveDeactiveOrders(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView, string nameModul)
        {
            InitializeComponent();
            _ucUcOrdersView = ucOrdersView;
            _nameModul = nameModul;
            model = mod;
            SetControl();
            // The model must be assigned before loading, because LoadInitialSettings reads every
            // value from it.
            LoadInitialSettings();
            // Subscribed only after loading, so the Checked and Unchecked handlers fired while
            // loading run before any save can be triggered from the parent view.
            _ucUcOrdersView.SaveForTest += ucOrdersView_SaveForTest;
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
               
        }

        public void SetControl()
        {
        }

        /// <summary>
        /// Called by the parent view before a test run. The model is written only when
        /// CheckPriceSetting returns true.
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
        /// Fills the controls from the model. Every control is first reset to its unchecked or zero
        /// state, so a group the model marks unused shows zeros instead of leftover values. Setting
        /// IsChecked here raises the same Checked and Unchecked handlers a user click would.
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

            // Each grid is enabled before its checkboxes are set. This order matters:
            // SetInitDeactivateEnable acts only on enabled grids, so the Checked events raised by
            // the model values can unlock the matching Deactivate checkboxes. If a grid were
            // enabled afterwards, its Deactivate checkboxes would stay disabled even when Activate
            // is checked.
            if (!model.IsUseOrderOpenActivateOrDeactivate)
            {
                GridOpen.IsEnabled = false;
            }
            else
            {
                GridOpen.IsEnabled = true;
                ChbxOpenOrderIsUseActivate.IsChecked = model.IsUseOrderOpenActivate;
                ChbxOpenOrderIsUseDeactivate.IsChecked = model.IsUseOrderOpenDeactivate;
                TxbxOpenOrderValueActivate.Text = model.OrderOpenActivatePrice.ToString();
                TxbxOpenOrderValueDeactivate.Text = model.OrderOpenDeactivatePrice.ToString();
                ChbxOpenStopOrderIsUseActivate.IsChecked = model.IsUseStopOrderOpenActivate;
                ChbxOpenStopOrderIsUseDeactivate.IsChecked = model.IsUseStopOrderOpenDeactivate;
                TxbxOpenStopOrderValueActivate.Text = model.StopOrderOpenActivatePrice.ToString();
                TxbxOpenStopOrderValueDeactivate.Text = model.StopOrderOpenDeactivatePrice.ToString();
                ChbxOpenTrellingOrderIsUseActivate.IsChecked = model.IsUseTrellingStopOrderOpenActivate;
                ChbxOpenTrellingOrderIsUseDeactivate.IsChecked = model.IsUseTrellingStopOrderOpenDeactivate;
                TxbxOpenTrellingOrderValueActivate.Text = model.TrellingStopOrderOpenActivatePrice.ToString();
                TxbxOpenTrellingOrderValueDeactivate.Text = model.TrellingStopOrderOpenDeactivatePrice.ToString();
            }

            if ((!model.IsUseOrderCloseActivateOrDeactivate))
            {
                GridClose.IsEnabled = false;
            }
            else
            {
                GridClose.IsEnabled = true;
                ChbxCloseOrderIsUseActivate.IsChecked = model.IsUseOrderCloseActivate;
                ChbxCloseOrderIsUseDeactivate.IsChecked = model.IsUseOrderCloseDeactivate;
                TxbxCloseOrderValueActivate.Text = model.OrderCloseActivatePrice.ToString();
                TxbxCloseOrderValueDeactivate.Text = model.OrderCloseDeactivatePrice.ToString();
                ChbxCloseStopOrderIsUseActivate.IsChecked = model.IsUseStopOrderCloseActivate;
                ChbxCloseStopOrderIsUseDeactivate.IsChecked = model.IsUseStopOrderCloseDeactivate;
                TxbxCloseStopOrderValueActivate.Text = model.StopOrderCloseActivatePrice.ToString();
                TxbxCloseStopOrderValueDeactivate.Text = model.StopOrderCloseDeactivatePrice.ToString();
                ChbxCloseTrellingOrderIsUseActivate.IsChecked = model.IsUseTrellingStopOrderCloseActivate;
                ChbxCloseTrellingOrderIsUseDeactivate.IsChecked = model.IsUseTrellingStopOrderCloseDeactivate;
                TxbxCloseTrellingOrderValueActivate.Text = model.TrellingStopOrderCloseActivatePrice.ToString();
                TxbxCloseTrellingOrderValueDeactivate.Text = model.TrellingStopOrderCloseDeactivatePrice.ToString();
            }

            // Overwrites the zero set above, so the check interval is loaded whether or not either
            // group is in use.
            TxbxTimeCheck.Text = model.TimeCheck.ToString();
            
        }

        /// <summary>
        /// Writes the controls back to the model. A group whose grid is disabled saves only its
        /// on/off flag; its checkbox and price fields in the model keep their earlier values.
        /// </summary>
        private void SaveInitialSettings()
        {
            model.IsUseOrderOpenActivateOrDeactivate = GridOpen.IsEnabled;
            if (GridOpen.IsEnabled)
            {
                // IsChecked.Value throws if the checkbox is ever in the indeterminate (null)
                // state. The checkboxes here are two-state, so it is always true or false.
                model.IsUseOrderOpenActivate = ChbxOpenOrderIsUseActivate.IsChecked.Value;
                model.IsUseOrderOpenDeactivate = ChbxOpenOrderIsUseDeactivate.IsChecked.Value;
                // decimal.Parse uses the current culture and throws on empty or non-numeric text.
                // For example, "12.5" parses only where '.' is the decimal separator. An exception
                // here stops the save partway, so fields assigned before it are already changed.
                model.OrderOpenActivatePrice = decimal.Parse(TxbxOpenOrderValueActivate.Text);
                model.OrderOpenDeactivatePrice = decimal.Parse(TxbxOpenOrderValueDeactivate.Text);
                model.IsUseStopOrderOpenActivate = ChbxOpenStopOrderIsUseActivate.IsChecked.Value;
                model.IsUseStopOrderOpenDeactivate = ChbxOpenStopOrderIsUseDeactivate.IsChecked.Value;
                model.StopOrderOpenActivatePrice = decimal.Parse(TxbxOpenStopOrderValueActivate.Text);
                model.StopOrderOpenDeactivatePrice = decimal.Parse(TxbxOpenStopOrderValueDeactivate.Text);
                model.IsUseTrellingStopOrderOpenActivate = ChbxOpenTrellingOrderIsUseActivate.IsChecked.Value;
                model.IsUseTrellingStopOrderOpenDeactivate = ChbxOpenTrellingOrderIsUseDeactivate.IsChecked.Value;
                model.TrellingStopOrderOpenActivatePrice = decimal.Parse(TxbxOpenTrellingOrderValueActivate.Text);
                model.TrellingStopOrderOpenDeactivatePrice = decimal.Parse(TxbxOpenTrellingOrderValueDeactivate.Text);
            }

            model.IsUseOrderCloseActivateOrDeactivate = GridClose.IsEnabled;
            if (GridClose.IsEnabled)
            {
                model.IsUseOrderCloseActivate = ChbxCloseOrderIsUseActivate.IsChecked.Value;
                model.IsUseOrderCloseDeactivate = ChbxCloseOrderIsUseDeactivate.IsChecked.Value;
                model.OrderCloseActivatePrice = decimal.Parse(TxbxCloseOrderValueActivate.Text);
                model.OrderCloseDeactivatePrice = decimal.Parse(TxbxCloseOrderValueDeactivate.Text);
                model.IsUseStopOrderCloseActivate = ChbxCloseStopOrderIsUseActivate.IsChecked.Value;
                model.IsUseStopOrderCloseDeactivate = ChbxCloseStopOrderIsUseDeactivate.IsChecked.Value;
                model.StopOrderCloseActivatePrice = decimal.Parse(TxbxCloseStopOrderValueActivate.Text);
                model.StopOrderCloseDeactivatePrice = decimal.Parse(TxbxCloseStopOrderValueDeactivate.Text);
                model.IsUseTrellingStopOrderCloseActivate = ChbxCloseTrellingOrderIsUseActivate.IsChecked.Value;
                model.IsUseTrellingStopOrderCloseDeactivate = ChbxCloseTrellingOrderIsUseDeactivate.IsChecked.Value;
                model.TrellingStopOrderCloseActivatePrice = decimal.Parse(TxbxCloseTrellingOrderValueActivate.Text);
                model.TrellingStopOrderCloseDeactivatePrice = decimal.Parse(TxbxCloseTrellingOrderValueDeactivate.Text);
            }

            // int.Parse throws on empty text or on values outside the Int32 range.
            model.TimeCheck = int.Parse(TxbxTimeCheck.Text);
            
        }

        private bool CheckPriceSetting()
        {
            return true;
        }

        /// <summary>
        /// A Deactivate option only makes sense with its matching Activate option. This recomputes
        /// all six Deactivate checkbox pairs from their Activate checkboxes and skips any group
        /// whose grid is disabled.
        /// </summary>
        private void SetInitDeactivateEnable()
        {
            if (GridOpen.IsEnabled)
            {
                // The casts from bool? assume the Activate checkbox is never null.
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
        /// Enables a Deactivate checkbox only while its Activate checkbox is checked. Turning it
        /// off also unchecks it, which raises its Unchecked handler, and disables its price box, so
        /// a hidden Deactivate setting cannot remain on. Turning it on leaves the price box alone;
        /// the Deactivate checkbox's own handler decides that when it is checked.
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
        /// Every checkbox handler follows this pattern. It first re-syncs all the Deactivate
        /// checkboxes, then enables its own price box only while the checkbox is checked. Checked
        /// and Unchecked share the same body because the state is read back from the checkbox
        /// itself.
        /// </summary>
        private void ChbxOpenOrderIsUseActivate_OnChecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenOrderValueActivate, ChbxOpenOrderIsUseActivate.IsChecked.Value);
        }

        private void ChbxOpenOrderIsUseActivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxOpenOrderValueActivate, ChbxOpenOrderIsUseActivate.IsChecked.Value);
        }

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

        private void ChbxCloseTrellingOrderIsUseDeactivate_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetInitDeactivateEnable();
            SetEnableTxbx(TxbxCloseTrellingOrderValueDeactivate, ChbxCloseTrellingOrderIsUseDeactivate.IsChecked.Value);
        }

        
    }
}
