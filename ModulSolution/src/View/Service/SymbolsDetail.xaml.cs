/*
 * Lists the symbols of the given Storages in a grid and lets the user edit or refresh them.
 * Double-clicking a row opens a SymbolsParam window for that symbol, sharing the same DataRobots.
 * The refresh button asks a question and then calls Q.UpdateTableValueSymbols with or without
 * true. For both answers to the closing prompt, the close is cancelled and the window is hidden
 * instead, so the same instance stays alive and can be shown again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ModulSolution.Model;
using BelbeNor.Models;

namespace ModulSolution.View.Service
{
    public partial class SymbolsDetail
    {
        /// <summary>
        /// Passed on to each SymbolsParam window and used for the Q refresh calls.
        /// </summary>
        private readonly DataRobots _dataRobots;

        /// <summary>
        /// Таблица - инструменты хранилищ; правки инструмента (SymbolsParam) пишутся прямо в них
        /// </summary>
        public SymbolsDetail(DataRobots dataRobots, Storages storages)
        {
            InitializeComponent();
            _dataRobots = dataRobots;
            DtgdInstrumentsParam.ItemsSource = storages.GetAllSymbols(false);
        }
        
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var result = MessageBox.Show("После закрытия окна, обновить инструменты?\nЕсли окно закроется без обновления инструментов," +
                                         " они обновятся автоматически на рабочее время.", "Внимание",
                MessageBoxButton.YesNo, MessageBoxImage.Information);
            if (result == MessageBoxResult.No)
            {
                // Cancelling the close keeps the window object usable; Hide only makes it
                // invisible.
                e.Cancel = true;
                Hide();
            }
            else if (result == MessageBoxResult.Yes)
            {
                e.Cancel = true;
                // Yes hides the window, as No does.
                Hide();
            }

        }

        private void DtgdInstrumentsParam_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ISymbolDetailModel si = (ISymbolDetailModel)DtgdInstrumentsParam.SelectedItem;

            // Owner keeps the editor above this window.
            SymbolsParam symbolsParam = new SymbolsParam(si, _dataRobots) { Owner = this };
            symbolsParam.Show();
        }

        private void BtnRefresh_OnClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result
                = MessageBox.Show("Хотите обновить базу данных инструментов? Если нет, будут обновлены только " +
                                  "необходимые поля таблицы.",
                    "Внимание", MessageBoxButton.YesNo, MessageBoxImage.Information);
            // No refreshes without an argument and Yes passes true; the prompt describes Yes as
            // updating the instrument database and No as updating only the needed table fields.
            switch (result)
            {
                    case MessageBoxResult.No:
                        _dataRobots.Q.UpdateTableValueSymbols();
                        break;
                    
                    case MessageBoxResult.Yes:
                        _dataRobots.Q.UpdateTableValueSymbols(true);
                        break;
            }
        }
    }
}
