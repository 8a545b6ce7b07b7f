/*
 * Dialog for setting up automatic start of a Quik terminal for one QuikItem, working through the
 * QuikClass passed in. The constructor makes the user close any running Quik and confirm that the
 * item's path holds a Quik; only then is the path shown. The create button repeats the
 * running-process check, calls SetRowInFile, disconnects through QuikClass, reports completion and
 * closes. The path button lets the user pick a folder into the text box.
 */
using StorageSys.Native;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Adapter.Model;

namespace Adapter.Quik.View
{
    /// <summary>
    /// Логика взаимодействия для AutoSettnigsQuik.xaml
    /// </summary>
    public partial class AutoSettnigsQuik : Window
    {
        private QuikClass _staticQuik;

        List<string> list;

        private QuikItem _quikItem;

        List<string> _curRow;
        List<string> _rowConnect;
        List<string> _rowTransaction;
        List<string> _rowGeneral;

        public AutoSettnigsQuik(QuikClass statiQuik, QuikItem quikItem)
        {
            InitializeComponent();

            _quikItem = quikItem;

            _staticQuik = statiQuik;

            // Both checks run before the path is shown; if either is cancelled the window closes
            // as soon as it is loaded and the caller's ShowDialog returns straight away.
            if (!CheckStopQuik())
            {
                Loaded += (sender, args) => Close();
                return;
            }
            if (!CheckExistPathQuik())
            {
                Loaded += (sender, args) => Close();
                return;
            }

            TxbxPathQuik.Text = quikItem.Path;
        }

        /// <summary>
        /// Loops while the Quik process is found: OK checks again after the user has had the chance
        /// to close it, and Cancel gives up and returns false. Returns true at once when no process
        /// is running.
        /// </summary>
        private bool CheckStopQuik()
        {
            while (_staticQuik.IsProcessQuik())
            {
                MessageBoxButton buttons = MessageBoxButton.OKCancel;
                MessageBoxResult result = MessageBox.Show("Для завершения настройки автозапуска закройте Quik",
                    "Ошибка", buttons, MessageBoxImage.Error);
                if (result == MessageBoxResult.OK) continue;

                return false;
            }
            return true;
        }

        /// <summary>
        /// Same retry pattern for the path, but the test repeats on _quikItem.Path, which does not
        /// change inside the loop. OK therefore only helps if the files at that path change
        /// meanwhile.
        /// </summary>
        private bool CheckExistPathQuik()
        {
            while (_staticQuik == null || !_staticQuik.HasExistQuikInFile(_quikItem.Path))
            {
                MessageBoxButton buttons = MessageBoxButton.OKCancel;
                MessageBoxResult result = MessageBox.Show("Не найден путь к Quik",
                    "Ошибка", buttons, MessageBoxImage.Error);
                if (result == MessageBoxResult.OK) continue;

                return false;
            }
            return true;
        }


        private void BtnCreateSettingQuik_Click(object sender, RoutedEventArgs e)
        {
            // Quik may have been started again after the window opened, so the check runs once
            // more before anything is written. On cancel the window stays open.
            if (!CheckStopQuik()) return;

            SetRowInFile();//Добавялем в файл строки

            _staticQuik.Disconnect();

            MessageBoxButton buttons = MessageBoxButton.OK;
            MessageBox.Show("Настройка автозапуска завершена.", "Информация", buttons);


            Close();
        }
        private void AddNewStringToConnect(int index)
        {
        }
        private void AddNewStringToTransaction(int index)
        {
        }
        private void AddNewStringToGeneral(int index)
        {
        }
        private void SetRowInFile()
        {
        }

        private void CheckExistRowInFileIni(string row)
        {
        }
        private void BtnPath_Click(object sender, RoutedEventArgs e)
        {
            // Picking a folder only changes the text box; _quikItem.Path keeps its old value.
            System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderDlg.ShowNewFolderButton = true;
            // Show the FolderBrowserDialog.  
            System.Windows.Forms.DialogResult result = folderDlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                var folderName = folderDlg.SelectedPath;
                TxbxPathQuik.Text = folderName;
            }
        }

        private void LbxQuik_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void BtnPathSettingQuik(object sender, RoutedEventArgs e)
        {
        }
    }
}
