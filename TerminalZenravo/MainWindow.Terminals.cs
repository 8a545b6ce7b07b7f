using System.Collections.ObjectModel;
using System.Windows;
using Adapter.Plaza2;
using Adapter.Plaza2.Model;
using BelbeNor.Table;
using BelbeNor.Terminals;
using TerminalZenravo.View;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo
{
    /// <summary>
    /// Запрос окна подключения к хранилищу настроек подключений
    /// </summary>
    public enum ISave
    {
        Save
    }

    public partial class MainWindow
    {
        /// <summary>
        /// Подключение из окна подключения получает свой коннектор
        /// </summary>
        public void AddTerminal(ITerminalInfo terminalInfo)
        {
            AllTerminal.AddTerminal(terminalInfo);
        }

        /// <summary>
        /// Стаканы DDE настроек QUIK строятся по инструментам терминалов программы
        /// </summary>
        public void InitDdeGlassTable()
        {
            new DdeGlassQuik().GetListDdeGlasses(AllTerminal, true);
        }

        /// <summary>
        /// Настройки подключений сохраняются коннекторами
        /// </summary>
        public void DataBaseRequest(ISave request, ITerminalInfo terminalInfo)
        {
            if (request == ISave.Save)
                AllTerminal.SaveTerminals();
        }

        private void BtnAddPlaza2_Click(object sender, RoutedEventArgs e)
        {
            EditPlaza2(new CgateItem { TypeTerminal = Plaza2.NamePlaza2, IsUse = true, AccountsPairs = new ObservableCollection<AccountsPair>() });
        }

        /// <summary>
        /// Окно подключения Plaza2 (счета отдает коннектор Plaza2); сохраненное окном подключение получает коннектор
        /// </summary>
        private void EditPlaza2(CgateItem item)
        {
            new AddNewTerminal(this, item, AllTerminal.GetOrCreateTerminal(Plaza2.NamePlaza2)) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Выбранное в таблице подключение подключается и отключается; столбец "Подключен" покажет ответ сервера
        /// </summary>
        private void BtnConnectTerminal_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdTerminals.SelectedItem is ITerminalInfo terminalInfo && !AllTerminal.Connect(terminalInfo))
                ViewErrorDlg("Подключение " + terminalInfo.Name + " не начато", "MainWindow.BtnConnectTerminal_Click");
            ToListFromGrid();
        }

        private void BtnDisconnectTerminal_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdTerminals.SelectedItem is ITerminalInfo terminalInfo)
                AllTerminal.Disconnect(terminalInfo);
            ToListFromGrid();
        }
    }
}
