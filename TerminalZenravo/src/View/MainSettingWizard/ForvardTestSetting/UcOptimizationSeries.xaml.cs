/*
 * Lists the symbols of an optimization series in a grid bound to the SymbolsTesting collection of
 * a CreateInstr, which is built from the terminals and storage passed in. Buttons add a default
 * SymbolSettingModel or drop the last row while keeping at least one. The context menu deletes the
 * selected row. On unload the model's Save is called and the model reference is cleared. The
 * symbol rows are not handed to the settings model in this class.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ModulSolution.Logic.TestingPortfelForvard;
using BelbeNor.CommonSettings.Testing;
using TerminalZenravo.Properties;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo.View.MainSettingWizard.ForvardTestSetting
{
    /// <summary>
    /// Логика взаимодействия для UcOptimizationSeries.xaml
    /// </summary>
    public partial class UcOptimizationSeries
    {
        private MainSetting _main;
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;
        private CreateInstr _symbols;

        public UcOptimizationSeries()
        {
            InitializeComponent();
        }

        public UcOptimizationSeries(ModulSolution.Model.DataRobots datarobot, BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main, Adapter.AllTerminals allTerminals, BelbeNor.Models.Storages storageItem)
        {
            InitializeComponent();

            this.Unloaded += UcForvardTest_OnUnloaded;

            this._mainSettingsModel = setting;
            this._main = main;

            // The grid edits the collection of this CreateInstr instance in place.
            _symbols = new CreateInstr(allTerminals, storageItem);

            DtgdSymbols.ItemsSource = _symbols.SymbolsTesting;

            LoadSetting();
        }

        private void LoadSetting()
        {
        }

        private void CloseUcTrading()
        {
            try
            {
                Save();
                _mainSettingsModel = null;
            }
            catch (Exception exception)
            {
                var err = $"Ошибка в работе метода CloseUcTrading() : {exception.Message}{exception.StackTrace}";
                _main.Logger.Error(err);
            }
        }

        /// <summary>
        /// No try block here. An exception from the model's Save is caught and logged by
        /// CloseUcTrading.
        /// </summary>
        private void Save()
        {
            _mainSettingsModel.Save();
        }

        private void UcForvardTest_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseUcTrading();
        }

        private void DtgdSymbols_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the grid's context menu. The edit and delete items are added only when
                // they are missing, so repeated double-clicks do not add them twice. A grid
                // without a context menu does nothing.
                var contexMenu = DtgdSymbols.ContextMenu;

                if (contexMenu == null)
                    return;

                if (!contexMenu.Items.Contains(MnitEditRobot))
                    contexMenu.Items.Add(MnitEditRobot);
                if (!contexMenu.Items.Contains(MnitDelRobot))
                    contexMenu.Items.Add(MnitDelRobot);

                contexMenu.IsOpen = true;
            }
            catch (Exception exception)
            {
                var err = $"Ошибка в работе метода DtgdInstruments_OnMouseDoubleClick() : {exception.Message}{exception.StackTrace}";
                _main.Logger.Error(err);
                // Errors in this handler are also written to a text file, while the button
                // handlers only print to the console.
                _main.SaveErrorInTxtFile(err);
            }
        }

        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            _symbols.SymbolsTesting.Add(new SymbolSettingModel());
            DtgdSymbols.ItemsSource = _symbols.SymbolsTesting;
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps at least one row. With one row the click does nothing, and with three rows
                // the third is removed whatever is selected. With zero rows, RemoveAt(-1) throws
                // and the exception is printed.
                if(_symbols.SymbolsTesting.Count == 1)
                    return;

                _symbols.SymbolsTesting.RemoveAt(_symbols.SymbolsTesting.Count-1);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        private void MnitDel_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no row selected the result is null, and the handler returns.
                var item = (SymbolSettingModel)DtgdSymbols.SelectedItem;
                if(item == null)
                    return;

                _symbols.SymbolsTesting.Remove(item);
                DtgdSymbols.ItemsSource = _symbols.SymbolsTesting;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        private void MnitEdit_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }
    }
}
