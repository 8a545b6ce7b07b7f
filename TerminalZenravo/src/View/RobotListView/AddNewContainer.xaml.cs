/*
 * Dialog that sets up a protected container for one strategy. It checks the form, refuses a
 * strategy that already has a key, writes a new key, writes the container parameters taken from
 * the form, and then asks Service to create the container. Every Service call uses the strategy's
 * UidStrategy as its Guid. On success the password is RSA-encrypted into PassworContainerfRSA and
 * the dialog closes with DialogResult true, so a caller reads that property after ShowDialog
 * returns true.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using ModulSolution.Model;
using BelbeNor.CommonSettings;
using StyleAndControls.Controls;
using TerminalZenravo.Model;
using ModulSolution.Function;

namespace TerminalZenravo.View.RobotListView
{
    public partial class AddNewContainer
    {
        /// <summary>
        /// Holds the characters of the last password made by CreatePassword.
        /// </summary>
        char[] _pwdCharArray;

        /// <summary>
        /// Пароль созданного контейнера (RsaCrypt)
        /// </summary>
        public string PassworContainerfRSA { get; private set; }
        /// <summary>
        /// Strategy the container is made for; its UidStrategy keys the read, write and create
        /// calls to Service.
        /// </summary>
        private StratetgyItem _stratetgyItem;

        /// <summary>
        /// Only the strategy is kept. The account binding text starts empty and the password box
        /// starts with the neutral white background that validation later turns red.
        /// </summary>
        public AddNewContainer(StratetgyItem stratetgyItem, MainSettingsModel main)
        {
            InitializeComponent();

            _stratetgyItem = stratetgyItem;
            TxbxBindingToAccount.Text = "";
            TxbxPassword.Background = Brushes.White;
        }

        /// <summary>
        /// Builds a 10-letter password from the 26 lowercase letters and puts it in the password
        /// box, where BtnCreate_OnClick expects exactly 10 characters.
        /// </summary>
        private void CreatePassword()
        {
            string valueChar = "";
            const string charsCa = @"zxcvbnmasdfghjklqwertyuiop";
            for (int i = 0; i < 10; i++)
            {
                // Each letter is picked by an index from Functions.GetRandomFromFormula, given the
                // alphabet length 26 as its bound.
                valueChar += charsCa[Functions.GetRandomFromFormula(charsCa.Length)];
            }

            TxbxPassword.Text = valueChar;
            _pwdCharArray = valueChar.ToCharArray();
            if (TxbxPassword.Text == "") return;
            TxbxPassword.Text = TxbxPassword.Text.Substring(0, 10);
        }

        /// <summary>
        /// Order matters: the existing-key check comes first, then CreateKey, then SetDataParamCon
        /// (run as an argument before CreteContainer), so the key and the parameters are both
        /// written before the container is created.
        /// </summary>
        private void BtnCreate_OnClick(object sender, RoutedEventArgs e)
        {
            // Fails unless the password is exactly 10 characters and at least one limit is
            // nonzero; a money limit of 0 with a contract limit of 5 passes.
            if (TxbxPassword.Text.Length != 10 || (TxbxLimitForContracts.Value == 0 && TxbxLimitForMoney.Value == 0))
            {
                TxbxPassword.Background = Brushes.Red;
                MessageBox.Show("Укажите пароль и лимит по деньгам/контрактам для создания контейнера");
            }
            else
            {
                TxbxPassword.Background = Brushes.White;

                string getGuid = _stratetgyItem.UidStrategy;
                // Any non-empty result from ReadKey means the strategy already has a key, so
                // creation stops and nothing is written.
                string readKeyData = Service.ReadKey(new GuidStrat { Guid = getGuid });
                if (readKeyData != "")
                {
                    MessageBox.Show("Данный робот уже имеет контейнер");
                    return;
                }

                CreateKey();
                // The string SetDataParamCon gets back from WriteContainerParameters is passed
                // straight to CreteContainer; on false the dialog stays open with the key already
                // written.
                if (Service.CreteContainer(SetDataParamCon(), new GuidStrat { Guid = getGuid }))
                {
                    PassworContainerfRSA = RsaCrypt.Encrypt(TxbxPassword.Text);
                    // WPF lets DialogResult be set only on a window opened with ShowDialog.
                    DialogResult = true;
                    Close();
                }
                else
                    return;
            }
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Lets the user pick an .mcs file; the chosen path goes to TxbxPathSaveCon, which
        /// CreateContainer requires to be non-empty.
        /// </summary>
        private void BtnPathSaveCon_Click(object sender, RoutedEventArgs e)
        {
            string mcs = "MCS (Контейнер контроля расчетов) (*.mcs)|*.mcs";
            OpenFileDialog pathDb = new OpenFileDialog { Filter = mcs };
            if (pathDb.ShowDialog() == true)
            {
                TxbxPathSaveCon.Text = pathDb.FileName;
            }
        }

        /// <summary>
        /// Генерирует ключ
        /// </summary>
        private void CreateKey()
        {
            var startKey = Functions.GetDateForStringFormat();
            // The key made from the current password is returned through keyDialog and then stored
            // for the strategy by WriteKey.
            Service.CreateKeyCon(TxbxPassword.Text, out string keyDialog);
            var endKey = Functions.GetDateForStringFormat();

            Service.WriteKey(new TerminalZenravo.Model.Key { data = keyDialog }, new GuidStrat { Guid = _stratetgyItem.UidStrategy });
        }

        /// <summary>
        /// Метод генерирует контейнер
        /// </summary>
        private void CreateContainer()
        {
            // Needs both a save path and a 10-character password, and returns quietly otherwise.
            if (TxbxPathSaveCon.Text.Length == 0 || TxbxPassword.Text.Length != 10)
            {
                return;
            }

            var startKey = Functions.GetDateForStringFormat();
            Service.CreateCon(TxbxPathSaveCon.Text, TxbxPassword.Text);
            var endKey = Functions.GetDateForStringFormat();
        }

        /// <summary>
        /// Сохраняет данные параметры полей в контеййнер
        /// </summary>
        /// <returns>Ответ</returns>
        private string SetDataParamCon()
        {
            // Each numeric limit is parsed only when its checkbox is ticked and is 0 otherwise.
            // The parse reads the box's Text, and int.Parse or double.Parse throws FormatException
            // on non-numeric text. With the end-date box unticked the date becomes a fixed text,
            // and the remaining flags are always false.
            ContainerTransKey parametersCon = new ContainerTransKey
            {
                Password = TxbxPassword.Text,
                PathSaveKey = "Adde/PathSaveKey",
                PathSaveCon = "Adde/TxbxPathSaveCon",
                UserName = BelbeNor.Account.Account.Instance.Name,
                SelectItemStrategy = _stratetgyItem.NameStratetgy,
                BindingToAccount = TxbxBindingToAccount.Text,
                DateEndWorkRobot = ChbxDateEnd.IsChecked != true ? "Дата не задана" : DtpcDateEnd.SelectedDate.ToString(),
                StatusWork = false,
                BlockControlTriggerBalance = ChbxLimitForMoney.IsChecked == true,
                ValueControlTriggerBalance = ChbxLimitForMoney.IsChecked == true ? double.Parse(TxbxLimitForMoney.Text) : 0,
                BlockControlTriggerContracts = ChbxLimitForConrtacts.IsChecked == true,
                ValueControlTriggerContracts = ChbxLimitForConrtacts.IsChecked == true ? int.Parse(TxbxLimitForContracts.Text) : 0,
                BlockControlTriggerOutAccount = ChbxBindingToAccount.IsChecked == true,
                ValueControlTriggerOutAccount = ChbxBindingToAccount.IsChecked == true ? TxbxBindingToAccount.Text : "",
                BlockControlTriggerCountRobots = ChbxCountRobots.IsChecked == true,
                ValueControlTriggerCountRobots = ChbxCountRobots.IsChecked == true ? int.Parse(TxbxCountRobots.Text) : 0,
                BlockRobotOptimization = ChbxNotOptimizationRobot.IsChecked == true,
                BlockOverheatApp = false,
                ValueOverheatApp = 0,
                IsShowMessageControlMode = false,
                LimitLossSession = false,
                LimitNetLoss = false,
            };
            var res = Service.WriteContainerParameters(parametersCon, new GuidStrat() { Guid = _stratetgyItem.UidStrategy });
            return res;
        }
    }
}
