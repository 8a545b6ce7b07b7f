/*
 * Shows and edits the IQFeed login settings held in a SuppliesModel. LoadParam copies the model
 * into the text boxes and check boxes and keeps a reference to it. SaveParam and the Unloaded
 * handler write the fields back, which needs LoadParam to have run first with a non-null model.
 */
namespace Adapter.SuppliesData.IqFeed.View
{
    using System.Windows;
    using System.Windows.Controls;
    using Adapter.SuppliesData.View;
    using Adapter.Util;
    using CsQuery;


    /// <summary>
    /// Логика взаимодействия для UcViewIqFeed.xaml
    /// </summary>
    public partial class UcViewIqFeed : UserControl
    {
        AddNewSuppliesData _add;
        SuppliesModel _supplies;
        public UcViewIqFeed(AddNewSuppliesData add)
        {
            InitializeComponent();
            _add = add;

          
        }

        private void LaunchingTheFeedForm_Load()
        {
        }

        #region Private Method
        /// <summary>
        /// A null model leaves _supplies and the controls unchanged; the version box is always set
        /// to "IQFeed".
        /// </summary>
        public void LoadParam(SuppliesModel suplies)
        {
            if (suplies != null)
            {
                _supplies = suplies;
                TxbxProductId.Text = suplies.ProductIdIqFeed;
                TxbxLogin.Text = suplies.LoginIqFeed;
                TxbxPassword.Text = suplies.PasswordIqFeed;
                TxbxVersion.Text = "IQFeed";
                ChbxSaveLoginInfo.IsChecked = suplies.SaveLoginInfoIqFeed;
                ChbxAutoConnect.IsChecked = suplies.AutoConnectIqFeed;
            }
            LaunchingTheFeedForm_Load();
        }

        private void UcViewIqFeed_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Writes back only when saving is checked and casts IsChecked directly. With saving
            // unchecked nothing is written, whereas SaveParam blanks the fields.
            if (ChbxSaveLoginInfo.IsChecked == true)
            {
                _supplies.ProductIdIqFeed = TxbxProductId.Text;
                _supplies.LoginIqFeed = TxbxLogin.Text;
                _supplies.PasswordIqFeed = TxbxPassword.Text;
                _supplies.TerminalAccess = TxbxVersion.Text;
                _supplies.SaveLoginInfoIqFeed = (bool)ChbxSaveLoginInfo.IsChecked;
                _supplies.AutoConnectIqFeed = (bool) ChbxAutoConnect.IsChecked;
            }
        }
        #endregion

        public void SaveParam()
        {
            if (ChbxSaveLoginInfo.IsChecked == true)
            {
                _supplies.ProductIdIqFeed = TxbxProductId.Text;
                _supplies.LoginIqFeed = TxbxLogin.Text;
                _supplies.PasswordIqFeed = TxbxPassword.Text;
                _supplies.TerminalAccess = TxbxVersion.Text;

                // A null (indeterminate) check-box state is saved as false.
                _supplies.SaveLoginInfoIqFeed = ChbxSaveLoginInfo.IsChecked == null ? false : (bool)ChbxSaveLoginInfo.IsChecked;
                _supplies.AutoConnectIqFeed = ChbxAutoConnect.IsChecked == null ? false : (bool)ChbxAutoConnect.IsChecked; 
            }
            else
            {
                // Without saving, the credentials are overwritten with a single space and both
                // flags are cleared; TerminalAccess is left as it was.
                _supplies.ProductIdIqFeed = " ";
                _supplies.LoginIqFeed = " ";
                _supplies.PasswordIqFeed = " ";

                _supplies.SaveLoginInfoIqFeed = false;
                _supplies.AutoConnectIqFeed = false;
            }
        }
    }
}
