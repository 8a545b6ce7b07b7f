using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Adapter.SuppliesData.model;
using BelbeNor;

namespace Adapter.SuppliesData.View
{
    /// <summary>
    /// Логика взаимодействия для UcSuppliesData.xaml
    /// </summary>
    public partial class UcSuppliesData : UserControl
    {
        /// <summary>
        /// Основной класс
        /// </summary>
        private MainSuppliesData _main;

        /// <summary>
        /// Ссылка на любой подлючаемый терминал
        /// </summary>
        private AllTerminals _abstractTerminal;

        /// <summary>
        /// Коллекция бумаг для подлючения
        /// </summary>
        private ObservableCollection<ForeignInstrumentModel> _foreignInstrument;

        /// <summary>
        /// Конструктор
        /// </summary>
        public UcSuppliesData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Добавление ссылок из других моделей
        /// </summary>
        /// <param name="abstractTerminal"></param>
        /// <param name="foreignInstrument"></param>
        public void SetParam(AllTerminals abstractTerminal, ObservableCollection<ForeignInstrumentModel> foreignInstrument)
        {
            _abstractTerminal = abstractTerminal;
            _foreignInstrument = foreignInstrument;
            // The path must be set before the MainSuppliesData instance is built, since the
            // constructor reads settings under that directory.
            MainSuppliesData.SetPath(AdapterWorkerSuppliesData.Instance._pathDirectory.Value);
            _main = new MainSuppliesData(_abstractTerminal, _foreignInstrument,
                AdapterWorkerSuppliesData.Instance._settingsSuppliesData);
            // Binding the grid to the main object makes its grouped views the items shown in the
            // table.
            DataContext = _main;
        }

        /// <summary>
        /// Открытие диалогого окна настройки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DtgdSuppliesData_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on empty space or a group header leaves SelectedItem null, so no
            // dialog opens.
            var obj = (SuppliesDataHistoryReqest)DtgdSuppliesData.SelectedItem;
            if (obj != null)
            {
                var win = new WinSuppliesDataAddSettings(_abstractTerminal, _foreignInstrument);
                win.ShowDialog();
            }
        }

        /// <summary>
        /// Добавление настройки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var win = new WinSuppliesDataAddSettings(_abstractTerminal, _foreignInstrument);
            win.ShowDialog();
            win = null;
        }

        /// <summary>
        /// Удаление настройки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // The current main object is disposed before the list changes, and a new one is bound
            // afterwards, so the grid regroups from the updated settings.
            _main.Dispose();
            var obj = (SuppliesDataHistoryReqest)DtgdSuppliesData.SelectedItem;
            if (obj != null)
            {
                AdapterWorkerSuppliesData.Instance._settingsSuppliesData.Remove(obj);
                // The settings file is named after the symbol, so two requests sharing a symbol
                // share one file.
                File.Delete(Path.Combine(AdapterWorkerSuppliesData.Instance._pathDirectory.SettingsSuppliesData,
                    obj.Symbol + ".dat"));
            }
            // Settings are saved even when nothing was selected.
            AdapterWorkerSuppliesData.Instance.SaveSettings();
            _main = new MainSuppliesData(_abstractTerminal, _foreignInstrument,
                AdapterWorkerSuppliesData.Instance._settingsSuppliesData);
            DataContext = _main;
        }

        /// <summary>
        /// команда открытия группы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var mes = sender as Button;
            if (mes != null)
            {
                var numb = mes.Uid;
                // The button's Uid holds the group's hash-code string, which is the key into
                // _stateGroup; a missing key throws KeyNotFoundException.
                mes.Content = MainSuppliesData._stateGroup[numb] ? "[+]" : "[-]";
                foreach (var item in MainSuppliesData.TableSources)
                {
                    if (item.View != null)
                    {
                        // Only the clicked group's view changes: it loses its grouping when the
                        // state is set and gets it back, keyed by its group hash string, when not.
                        if (item.View.Group.GetHashCode().ToString() == numb && MainSuppliesData._stateGroup[numb])
                        {
                            item.View.GroupDescriptions.Clear();
                        }
                        else if (item.View.Group.GetHashCode().ToString() == numb)
                        {
                            var mm = new PropertyGroupDescription(item.View.Group.GetHashCode().ToString());
                            item.View.GroupDescriptions.Add(mm);
                        }
                    }
                }
                // The state flips after the views are rebuilt, so the label set above reflects the
                // state before the click.
                MainSuppliesData._stateGroup[numb] = !MainSuppliesData._stateGroup[numb];
            }
        }
    }
}
