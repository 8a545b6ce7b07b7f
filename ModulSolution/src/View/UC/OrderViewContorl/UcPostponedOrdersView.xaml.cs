/*
 * Edits which order kinds are used to open and to close a position, with one check box per flag in
 * the model's OpenManagmentOrders and CloseManagmentOrders. The constructor loads the flags into
 * the check boxes. It also subscribes to the parent UcOrdersView's close and save-for-test events,
 * and both copy the check boxes back into the same model object. SetControl is run from outside
 * and presets and hides controls for the "Security" module. The Checked and Unchecked handlers of
 * the physical-order boxes show or hide the extra option texts and the time grid.
 */
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    ///     Interaction logic for UcPostponedOrdersView.xaml
    /// </summary>
    public partial class UcPostponedOrdersView : UserControl
    {
        /// <summary>
        /// The caller's model object itself; SaveInitialSettings writes the order flags straight
        /// into it.
        /// </summary>
        private readonly OrderOpenCloseTypeModel model;
        private readonly UcOrdersView _ucUcOrdersView;

        private readonly StopOrdersForRobotModel _realSendStopOrderFromForm;
        /// <summary>
        /// Read only by SetControl, so the name given to the constructor decides what SetControl
        /// does.
        /// </summary>
        private string _nameModul;

        public UcPostponedOrdersView(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView, StopOrdersForRobotModel realSendStopOrderFromForm, string nameModul)
        {
            InitializeComponent();
            _nameModul = nameModul;
            _ucUcOrdersView = ucOrdersView;
            _realSendStopOrderFromForm = realSendStopOrderFromForm;
            model = mod;
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
            _ucUcOrdersView.OnSaveForTest += ucOrdersView_SaveForTest;
            LoadInitialSettings();
        }

        /// <summary>
        /// Not run by the constructor; whenever it is called, its presets overwrite the loaded
        /// check states, and they reach the model on the next save.
        /// </summary>
        public void SetControl()
        {
            switch (_nameModul)
            {
                case "Security":
                    // Security leaves only physical orders on: both physical boxes are checked and
                    // the limit, stop-limit and trailing-profit boxes are cleared, so the next
                    // save stores only the physical flags as true.
                    ChbxPhysicalOpenOrder.IsChecked = true;
                    ChbxPhysicalCloseOrder.IsChecked = true;
                    ChbxLimitOrderOpenOrder.IsChecked = false;
                    ChbxLimitOrderCloseOrder.IsChecked = false;
                    ChbxStopLimiOpenOrder.IsChecked = false;
                    ChbxStopLimiCloseOrder.IsChecked = false;
                    ChbxTrellingProfitOpenOrder.IsChecked = false;
                    ChbxTrellingProfitCloseOrder.IsChecked = false;

                    // Hidden, not Collapsed, so the removed controls keep their layout space.
                    TxblAdditionalOpen.Visibility = Visibility.Hidden;
                    TxblAdditionalClose.Visibility = Visibility.Hidden;
                    GridTime.Visibility = Visibility.Hidden;
                    TxblLimitOrderOpenOrder.Visibility = Visibility.Hidden;
                    TxblStopLimiOpenOrder.Visibility = Visibility.Hidden;
                    TxblTrellingProfitOpenOrder.Visibility = Visibility.Hidden;
                    ChbxLimitOrderOpenOrder.Visibility = Visibility.Hidden;
                    ChbxStopLimiOpenOrder.Visibility = Visibility.Hidden;
                    ChbxTrellingProfitOpenOrder.Visibility = Visibility.Hidden;
                    ChbxLimitOrderCloseOrder.Visibility = Visibility.Hidden;
                    ChbxStopLimiCloseOrder.Visibility = Visibility.Hidden;
                    ChbxTrellingProfitCloseOrder.Visibility = Visibility.Hidden;
                    TxblDescription.Visibility = Visibility.Hidden;
                    return;
                default:
                    return;
            }
        }

        private void ucOrdersView_OnCloseForm()
        {
            SaveInitialSettings();
        }

        private void ucOrdersView_SaveForTest()
        {
            SaveInitialSettings();
        }

        /// <summary>
        /// Each checkbox maps one-to-one onto an order flag of the open or close order settings.
        /// </summary>
        public void LoadInitialSettings()
        {
            ChbxPhysicalOpenOrder.IsChecked = model.OpenManagmentOrders.IsPhysicalOrder;
            ChbxPhysicalCloseOrder.IsChecked = model.CloseManagmentOrders.IsPhysicalOrder;

            ChbxLimitOrderOpenOrder.IsChecked = model.OpenManagmentOrders.IsLimitOrderOrder;
            ChbxLimitOrderCloseOrder.IsChecked = model.CloseManagmentOrders.IsLimitOrderOrder;

            ChbxStopLimiOpenOrder.IsChecked = model.OpenManagmentOrders.IsStopLimiOrder;
            ChbxStopLimiCloseOrder.IsChecked = model.CloseManagmentOrders.IsStopLimiOrder;

            ChbxTrellingProfitOpenOrder.IsChecked = model.OpenManagmentOrders.IsTrellingProfitOrder;
            ChbxTrellingProfitCloseOrder.IsChecked = model.CloseManagmentOrders.IsTrellingProfitOrder;
        }

        public void SaveInitialSettings()
        {
            // Each cast assumes a two-state check box; a null IsChecked throws
            // InvalidOperationException, nothing here catches it, and the flags after the failing
            // one keep their old values.
            model.OpenManagmentOrders.IsPhysicalOrder = (bool) ChbxPhysicalOpenOrder.IsChecked;
            model.CloseManagmentOrders.IsPhysicalOrder = (bool) ChbxPhysicalCloseOrder.IsChecked;

            model.OpenManagmentOrders.IsLimitOrderOrder = (bool) ChbxLimitOrderOpenOrder.IsChecked;
            model.CloseManagmentOrders.IsLimitOrderOrder = (bool) ChbxLimitOrderCloseOrder.IsChecked;

            model.OpenManagmentOrders.IsStopLimiOrder = (bool) ChbxStopLimiOpenOrder.IsChecked;
            model.CloseManagmentOrders.IsStopLimiOrder = (bool) ChbxStopLimiCloseOrder.IsChecked;

            model.OpenManagmentOrders.IsTrellingProfitOrder = (bool) ChbxTrellingProfitOpenOrder.IsChecked;
            model.CloseManagmentOrders.IsTrellingProfitOrder = (bool) ChbxTrellingProfitCloseOrder.IsChecked;
        }

        private void ChbxPhysicalOpenOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            // When Unchecked fires, IsChecked is already false, so check is false and
            // SetAdditionalParam changes nothing.
            SetAdditionalParam((bool) ChbxPhysicalOpenOrder.IsChecked, true);
        }

        private void ChbxPhysicalOpenOrder_OnChecked(object sender, RoutedEventArgs e)
        {
            // On Checked, check is true and islimit false, which shows the three open option texts
            // and hides GridTime.
            SetAdditionalParam((bool) ChbxPhysicalOpenOrder.IsChecked, false);
        }

        private void ChbxPhysicalCloseOrder_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetAdditionalParamClose((bool) ChbxPhysicalCloseOrder.IsChecked, true);
        }

        private void ChbxPhysicalCloseOrder_OnChecked(object sender, RoutedEventArgs e)
        {
            SetAdditionalParamClose((bool) ChbxPhysicalCloseOrder.IsChecked, false);
        }

        /// <summary>
        /// Acts only when check is true. With islimit set, it hides the text of each checked open
        /// option and shows GridTime only if none of the three boxes is checked. Example: limit
        /// checked, others not, hides the limit text and leaves the grid as it was. Without
        /// islimit, it shows all three texts and hides GridTime.
        /// </summary>
        private void SetAdditionalParam(bool check, bool islimit)
        {
            if (check)
            {
                if (islimit) //если вюключаем
                {
                    if ((bool) ChbxLimitOrderOpenOrder.IsChecked)
                        TxblLimitOrderOpenOrder.Visibility = Visibility.Hidden;

                    if ((bool) ChbxStopLimiOpenOrder.IsChecked)
                        TxblStopLimiOpenOrder.Visibility = Visibility.Hidden;

                    if ((bool) ChbxTrellingProfitOpenOrder.IsChecked)
                        TxblTrellingProfitOpenOrder.Visibility = Visibility.Hidden;

                    if (!((bool) ChbxLimitOrderOpenOrder.IsChecked || (bool) ChbxStopLimiOpenOrder.IsChecked || (bool) ChbxTrellingProfitOpenOrder.IsChecked))
                        GridTime.Visibility = Visibility.Visible;
                }
                else
                {
                    TxblLimitOrderOpenOrder.Visibility = Visibility.Visible;
                    TxblStopLimiOpenOrder.Visibility = Visibility.Visible;
                    TxblTrellingProfitOpenOrder.Visibility = Visibility.Visible;
                    GridTime.Visibility = Visibility.Hidden;
                }
            }
        }

        private void SetAdditionalParamClose(bool check, bool islimit)
        {
            if (check)
            {
                if (islimit)
                {
                    // Unlike the open side, one shared text is used. It ends hidden when limit or
                    // stop-limit is checked or trailing profit is unchecked. It keeps its
                    // visibility only when trailing profit is checked and the other two are not.
                    if ((bool) ChbxLimitOrderCloseOrder.IsChecked)
                        TxblAdditionalClose.Visibility = Visibility.Hidden;

                    if ((bool) ChbxStopLimiCloseOrder.IsChecked)
                        TxblAdditionalClose.Visibility = Visibility.Hidden;

                    if ((bool) ChbxTrellingProfitCloseOrder.IsChecked == false)
                        TxblAdditionalClose.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Checking the physical close box shows the shared close text.
                    TxblAdditionalClose.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
