/*
 * Shows a robot's transfer accounts in an editable grid and writes them back to the robot's
 * optimization parameters. Load copies four parallel string lists (name, account code, client
 * code, key) into RebalanceAccountModel rows in _listAcc, which is the grid's ItemsSource. The
 * add, edit and delete handlers change that collection. Save then splits the rows back into four
 * lists in the same order, so row i always maps to index i of every parameter list. Load must be
 * called before Add or edit, because both pass _absTerminal to the AddNewAccount dialog.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using ModulRebalance.Models;
using ModulRebalance.View;
using DralaTec.Model;
using System.Windows.Input;

namespace ModulRebalance.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcRebalanceAccounts.xaml
    /// </summary>
    public partial class UcRebalanceAccounts : UserControl
    {
        /// <summary>
        /// Set by Load and passed to every AddNewAccount dialog; it stays null until Load runs.
        /// </summary>
        private AllTerminals _absTerminal;
        /// <summary>
        /// Bound once in the constructor, so adding or removing rows here updates the grid
        /// directly.
        /// </summary>
        private ObservableCollection<RebalanceAccountModel> _listAcc;
        public UcRebalanceAccounts()
        {
            InitializeComponent();
            _listAcc = new ObservableCollection<RebalanceAccountModel>();
            DtgdAcc.ItemsSource = _listAcc;
        }

        /// <summary>
        /// Parameters with none of the four names are ignored, and a name that is missing leaves
        /// its list empty.
        /// </summary>
        public void Load(AllTerminals term, BaseRobotModel robot)
        {
            _absTerminal = term;
            var listName = new List<string>();
            var listA = new List<string>();
            var listClientCode = new List<string>();
            var listKey = new List<string>();
            foreach (var param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == "AccountNameTwo")
                    listName = param.ListString;
                if (param.NameParam == "AccountCodeTwo")
                    listA = param.ListString;
                if (param.NameParam == "AccountClientCodeTwo")
                    listClientCode = param.ListString;
                if (param.NameParam == "AccountKeyTwo")
                    listKey = param.ListString;
            }
            try
            {
                // Rows are built only when the grid is empty, so calling Load again does not add
                // duplicates. The count of names sets the row count; if another list is shorter,
                // the index error is caught and the rows built so far stay.
                if (listName.Count > 0 && _listAcc.Count == 0)
                for (int i = 0; i < listName.Count; i++)
                {
                    var info = new RebalanceAccountModel
                    {
                        Name = listName[i],
                        ClientCode = listClientCode[i],
                        Account = listA[i],
                        TransferKey = listKey[i]
                    };
                    _listAcc.Add(info);
                }
            }
            catch { }
        }

        public void Save(BaseRobotModel robot)
        {
            var listNameA = new List<string>();
            var listA = new List<string>();
            var listT1 = new List<string>();
            var listT2 = new List<string>();
            foreach (var item in _listAcc)
            {
                listNameA.Add(item.Name);
                listA.Add(item.Account);
                listT1.Add(item.ClientCode);
                listT2.Add(item.TransferKey);
            }

            // Each matching parameter gets a new list, and parameters whose name is missing are
            // not created.
            foreach (var param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == "AccountNameTwo")
                    param.ListString = listNameA;
                if (param.NameParam == "AccountCodeTwo")
                    param.ListString = listA;
                if (param.NameParam == "AccountClientCodeTwo")
                    param.ListString = listT1;
                if (param.NameParam == "AccountKeyTwo")
                    param.ListString = listT2;
            }
        }

        private void DtgdInstrLimits_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdAcc.SelectedItems.Count == 1 && DtgdAcc.SelectedItems[0] is RebalanceAccountModel)
            {
				// The selected row object is passed to the dialog itself, so its edits go into
				// _listAcc with no copy step.
				var addNewAcc = new AddNewAccount(_absTerminal, DtgdAcc.SelectedItems[0] as RebalanceAccountModel);
                addNewAcc.ShowDialog();
            }
        }

        private void BtnDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int i = 0;
            if (DtgdAcc.SelectedItems.Count > 0)
            {
                var message = new DialogOkCancel("Вы уверены, что хотите удалить?", "Сообщение");
                if (message.Result == System.Windows.MessageBoxResult.OK)
                {
                    // The loop walks backwards because each removed row also leaves SelectedItems,
                    // which would shift later indexes.
                    i = DtgdAcc.SelectedItems.Count - 1;
                    while (i >= 0)
                    {
                        _listAcc.Remove(DtgdAcc.SelectedItems[i] as RebalanceAccountModel);
                        i--;
                    }
                }
            }
        }

        private void Button_AddRow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RebalanceAccountModel account = new RebalanceAccountModel();
            var addNewAcc = new AddNewAccount(_absTerminal, account);
            addNewAcc.ShowDialog();
            // The row is added only on OK; on cancel the new model is discarded.
            if (addNewAcc.DialogResult == true)
            {
                _listAcc.Add(account);
            }
        }
    }
}
