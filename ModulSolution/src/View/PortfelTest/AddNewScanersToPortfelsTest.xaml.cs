/*
 * Lets the user move instruments from a right-hand list of available instruments into a left-hand
 * list of scanners for a portfolio test, and closes with a true DialogResult when confirmed. The
 * constructor binds the caller's scanner collection to TrvScaners, shows the robot's scanners that
 * have a defined source in TrvCurScaners, and wraps each passed instrument for
 * TrvAvalibleInstruments. Moving an instrument adds a newly built scanner to the caller's
 * collection, then removes or trims the matching right-hand entry through DelInstrFromAvalible.
 * Double-clicking a scanner in TrvCurScaners puts its instrument back on the right as a plain
 * entry, which the move button wraps before use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using ModulSolution.Model;
using ModulSolution.Properties;
using ModulSolution.View;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Models;
using BelbeNor.Models.Model;
using Application = System.Windows.Application;
using MessageBox = System.Windows.Forms.MessageBox;

namespace ModulSolution.View.PortfelTest
{
    /// <summary>
    /// Interaction logic for AddNewScanersToPortfels.xaml
    /// Окно добавления сканеров к портфелям для теста
    /// </summary>
    public partial class AddNewScanersToPortfelsTest : Window
    {
        /// <summary>
        /// Source of the robot's scanner list and of its Model, which picks the combo choices.
        /// </summary>
        private DataRobots _dataRobots;

        private ObservableCollection<SourcesForTestModel> _sourcesForTestModel;

        /// <summary>
        /// The caller's own collection, not a copy, so scanners added here are seen by the caller
        /// after the dialog closes.
        /// </summary>
        private ObservableCollection<PortfelTestRobotlAndScanerModel> _scaners;

        /// <summary>
        /// Filtered copy of the robot's scanners; replacing it does not change the robot's
        /// collection.
        /// </summary>
        private ObservableCollection<PortfelTestRobotlAndScanerModel> _allScaners;        

        private ObservableCollection<AllInstrForTrwModel> TmpAvalibleInstrumentsModels;

        /// <summary>
        /// Bound to TrvAvalibleInstruments; holds AvalibleInstrumentsModel wrappers from the
        /// constructor and plain AllInstrForTrwModel entries added by double-click, so readers must
        /// cast.
        /// </summary>
        private ObservableCollection<AllInstrForTrwModel> AvalibleInstrumentsModels;

        public AddNewScanersToPortfelsTest()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///Конструктор
        /// </summary>
        public AddNewScanersToPortfelsTest(AllTerminals allTerminals, DataRobots dataRobots, Storages StorageItem, ObservableCollection<PortfelTestRobotlAndScanerModel> scaners, ObservableCollection<AllInstrForTrwModel> avalInstr)
        {
            InitializeComponent();
            _dataRobots = dataRobots;
            _scaners = scaners;


            //Первоначальная загрузка данных из сканеров у которых Quik Path совпадает с указанным в текущем Робота
            TrvScaners.ItemsSource = _scaners;

            //Поиск всех подключенных фактическиих сканеров (те которые # )
            _allScaners = _dataRobots.AllRobotScaners;
            // Drops scanners whose Source is NotDefindet and copies the rest into a new
            // collection.
            _allScaners = new ObservableCollection<PortfelTestRobotlAndScanerModel>(_allScaners.Where(el => el.Source != SourceEnum.NotDefindet).ToList());

            TrvCurScaners.ItemsSource = _allScaners;
            TmpAvalibleInstrumentsModels = new ObservableCollection<AllInstrForTrwModel>(avalInstr);
            
            _sourcesForTestModel = new ObservableCollection<SourcesForTestModel>();

            //Загрузка доступных инструментов для возможного добавления
            AvalibleInstrumentsModels = new ObservableCollection<AllInstrForTrwModel>();

            foreach (var item in avalInstr)
            {
                AvalibleInstrumentsModel avalItem = new AvalibleInstrumentsModel(item);
                AllInstrForTrwModel avalInstrument = item;
                _sourcesForTestModel.Add(new SourcesForTestModel(avalInstrument));
                avalItem.Source = item.Source;
                // A null model or a DemoRobotModel offers only demo models; an OptionRobotModel
                // adds option models; any other model adds the ordinary robot models.
                if (_dataRobots.Model == null || _dataRobots.Model is DemoRobotModel) avalItem.ModelForComboItems = allTerminals.DemoRobotModels;
                else
                    if (_dataRobots.Model is OptionRobotModel)
                        avalItem.ModelForComboItems = allTerminals.DemoRobotModels.Concat(allTerminals.OptionRobotModels);
                    else
                        avalItem.ModelForComboItems = allTerminals.DemoRobotModels.Concat(allTerminals.RobotModels);
                avalItem.SeqScaners = new ObservableCollection<PortfelTestRobotlAndScanerModel>();
                avalItem.Scaners = new ObservableCollection<PortfelTestRobotlAndScanerModel>();
                // SeqScaners keeps the passed scanners named differently from this instrument,
                // e.g. scanners SBER and GAZP with Seccode SBER leave only GAZP.
                foreach (var scaner in scaners)
                    if (scaner.Name != item.Seccode)
                        avalItem.SeqScaners.Add(scaner);
                // Scaners collects the robot's scanners whose Name equals this instrument's
                // Seccode.
                foreach (var scaner in _allScaners)
                    if (scaner.Name == avalItem.Seccode)
                        avalItem.Scaners.Add(scaner);
                AvalibleInstrumentsModels.Add(avalItem);
            }
            TrvAvalibleInstruments.ItemsSource = AvalibleInstrumentsModels;
        }

        //Двойной щелчок по элменту "доступнле сканеры"
        private void TrvAvalibleInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void TrvInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        //Нажата кнопка перенесения инструмента выбранного справа в левый список
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no instrument is selected on the right.
            if(TrvAvalibleInstruments.SelectedItem!=null)
            {

                    // An entry added by TrvCurScaners_MouseDoubleClick is a plain
                    // AllInstrForTrwModel; it is wrapped the way the constructor wraps the
                    // incoming instruments, so it can be moved too.
                    AvalibleInstrumentsModel item =
                        TrvAvalibleInstruments.SelectedItem as AvalibleInstrumentsModel;
                    if (item == null)
                    {
                        var plain = TrvAvalibleInstruments.SelectedItem as AllInstrForTrwModel;
                        if (plain == null)
                            return;
                        item = new AvalibleInstrumentsModel(plain) { Source = plain.Source };
                    }
                    PortfelTestRobotlAndScanerModel scaner = new PortfelTestRobotlAndScanerModel(item.ClassCode, item.Seccode,
                        item.ShortName);
                    scaner.Seccode = item.Seccode;
                    scaner.PriceStep = item.PriceStep;
                    scaner.ClassCode = item.ClassCode;
                    scaner.Source = item.Source;
                    scaner.DirectQuikName = item.DirectQuikName;
                    scaner.SpreadLongHistory = item.SpreadLongHistory;
                    scaner.SpreadShortHistory = item.SpreadShortHistory;

                    // Duplicates are decided by the equality PortfelTestRobotlAndScanerModel
                    // defines; on a duplicate nothing is added or removed and only the message
                    // shows.
                    if (!_scaners.Contains(scaner))
                    {
                        _scaners.Add(scaner);
                        // Seccode is passed into the shortName parameter, so DelInstrFromAvalible
                        // matches entries by Seccode and ClassCode.
                        this.DelInstrFromAvalible(item.ClassCode, item.Seccode, item.ShortName);
                    }
                    else MessageBox.Show("Такой инструмент уже есть в доступных.");

            }
        }

        //Удаление выбранного инструмента из списка доступных
        private void DelInstrFromAvalible(string classCode, string shortName, string symbol)
        {
            //Если выбранно два и более сканера одного инструмента
            if (AvalibleInstrumentsModels.Count(el => el.Seccode == shortName) > 1)
            {
                // With several entries sharing the Seccode, e.g. SBER in classes A and B, moving
                // SBER/A keeps that entry and only rebuilds its SeqScaners from the current
                // left-hand scanners of other names; a plain entry fails the cast and is left as
                // it is.
                var item = AvalibleInstrumentsModels.FirstOrDefault(el => el.Seccode == shortName && el.ClassCode == classCode) as AvalibleInstrumentsModel;
                if(item != null)
                    item.SeqScaners =new ObservableCollection<PortfelTestRobotlAndScanerModel>(_scaners.Where(el => el.Name != shortName).ToList());
            }
            else//Если выбранно по 1 сканеру каждого инструмента
            {

                // A single entry is removed outright; if none matches ClassCode too, Remove gets
                // null and changes nothing.
                AllInstrForTrwModel itemForDel =  AvalibleInstrumentsModels.FirstOrDefault(el => el.Seccode == shortName && el.ClassCode == classCode);
                AvalibleInstrumentsModels.Remove(itemForDel);
            }
            // Forces the tree to re-read its items so a replaced SeqScaners collection is redrawn.
            TrvAvalibleInstruments.Items.Refresh();
        }

        private void AddNewInstrToAvalable(AvalibleInstrumentsModel item)
        {
        }


        private void ButtonClassCode_OnClick(object sender, RoutedEventArgs e)
        {
        }

        //Нажата кнопка отмены
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        //Открыто контроллированное окно закрыто (Подтвреждение)
        private void ChbxAddScaners_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on the modal window closes it and makes ShowDialog return true.
            this.DialogResult = true;
        }

        //Двойной щелчок по сканерам в теле новым сокращенным робота
        private void TrvCurScaners_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender != null && e != null)
            {
                // The direct cast throws if the selected item is not a
                // PortfelTestRobotlAndScanerModel; a click with no selection just returns.
                var item = (PortfelTestRobotlAndScanerModel)TrvCurScaners.SelectedItem;
                if (item == null)
                    return;
                // Spaces are stripped from the class code, security code and short name of the new
                // entry; its last constructor argument is 0.
                var aval = new AllInstrForTrwModel(item.ClassCode.Replace(" ", ""), item.Seccode.Replace(" ", ""),item.Shortname.Replace(" ", ""), item.Source, item.PriceStep, item.DirectQuikName, 0);

                PortfelTestRobotlAndScanerModel scaner = new PortfelTestRobotlAndScanerModel(item.ClassCode, item.Seccode,
                    item.Shortname);
                scaner.Seccode = item.Seccode;
                scaner.PriceStep = item.PriceStep;
                scaner.ClassCode = item.ClassCode;
                scaner.Source = item.Source;
                scaner.DirectQuikName = item.DirectQuikName;
                scaner.SpreadLongHistory = item.SpreadLongHistory;
                scaner.SpreadShortHistory = item.SpreadShortHistory;

                // The entry is added only if no entry on the right has the same Seccode and
                // ClassCode, compared with the scanner's unstripped codes.
                if (!AvalibleInstrumentsModels.Any(el => el.Seccode == scaner.Seccode && (el.ClassCode == scaner.ClassCode )))
                {
                    AvalibleInstrumentsModels.Add(aval);
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A close by any path other than the confirm handler leaves DialogResult null, so it
            // is set to false here.
            if(DialogResult == null)
                this.DialogResult = false;
        }
    }
}
