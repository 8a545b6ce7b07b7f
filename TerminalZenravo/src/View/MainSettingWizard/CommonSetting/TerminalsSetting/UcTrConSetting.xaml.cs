/*
 * Edits TransaqConnector settings: auto-connect, the reconnect window, history depth, the
 * tick-history flag, and which instruments are chosen. Chosen instruments are shown in
 * TrvInstruments, which is built from TerminaltrCon.ClassesAndSecurityCodes as hand-made
 * TreeViewItems. Available ones are shown in TrvAvalibleInstruments as per-class copies of
 * AllAvalibleInstrudents. Double-clicking an available instrument moves it into the chosen tree
 * and the settings, and double-clicking a chosen one moves it back. Both handlers rely on class
 * node i of the chosen tree matching settings entry i, an order that LoadSetting builds and every
 * add or removal keeps. Unloaded writes the scalar fields back and saves the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelbeNor;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo.View.MainSettingWizard.CommonSetting.TerminalsSetting
{
    /// <summary>
    /// Логика взаимодействия для UcTrConSetting.xaml
    /// </summary>
    public partial class UcTrConSetting
    {
        private MainSetting _main;
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;
        /// <summary>
        /// Class nodes of the chosen tree. Each node's ItemsSource is a List&lt;TreeViewItem&gt; of
        /// instrument nodes, and index i mirrors ClassesAndSecurityCodes[i].
        /// </summary>
        private List<TreeViewItem> TreeViewInstr;
        /// <summary>
        /// Classes shown in the available tree. Each class holds its own ObservableCollection
        /// copied from the settings class, so removals here leave AllAvalibleInstrudents unchanged.
        /// </summary>
        private ObservableCollection<AllInstrForTrwModel> TreeViewAvalibleInstr;
        /// <summary>
        /// The same list object as AllAvalibleInstrudents. It is used to find instrument models by
        /// class code and name.
        /// </summary>
        private List<AllInstrForTrwModel> model;

        public UcTrConSetting(BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main,Adapter.AllTerminals allTerminals)
        {
            InitializeComponent();

            this.Unloaded += UcChartSetting_OnUnloaded;

            this._mainSettingsModel = setting;
            this._main = main;

            LoadSetting();
        }

        private void UcChartSetting_OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.CloseUcTrading();
        }

        private void LoadSetting()
        {
            try
            {
                ChbxAutoConnectTrCon.IsChecked = _mainSettingsModel.AutoConnectToTransaqConnector;

                // Reconnect times are passed through as plain text, with no parsing on load or on
                // save.
                TxbxStartTimeReconnectTrCon.Text = _mainSettingsModel.StartTimeReconnectTransaqConnector;
                TxbxStopTimeReconnectTrCon.Text = _mainSettingsModel.StopTimeReconnectTransaqConnector;
                TxbxDeepHistory.Text = _mainSettingsModel.DepthHistory.ToString();
                ChbxDontLoadHistoryTicks.IsChecked = _mainSettingsModel.DontLoadHistoryTicks;

                // With no connector entry there are no instruments to show; with no classes chosen
                // the available ones are still shown, so one can be chosen again
                if (_mainSettingsModel.TerminaltrCon == null)
                    return;

                // Built in the order of ClassesAndSecurityCodes, so tree index and settings index
                // agree from the start.
                TreeViewInstr = new List<TreeViewItem>();

                foreach (var classSecurity in _mainSettingsModel.TerminaltrCon.ClassesAndSecurityCodes)
                {
                    TreeViewInstr.Add(new TreeViewItem { Header = classSecurity.ClassCode, ItemsSource = new List<TreeViewItem>() });

                    foreach (var securityCode in classSecurity.SecurityCodes)
                    {
                        // Each instrument node goes into the child list of the class node just
                        // added, which is the last one in TreeViewInstr.
                        var item = new TreeViewItem { Header = securityCode.NameSecurityCode };
                        ((List<TreeViewItem>)TreeViewInstr[TreeViewInstr.Count - 1].ItemsSource).Add(item);
                    }
                }

                TrvInstruments.ItemsSource = TreeViewInstr;

                // вложенный список
                model = _mainSettingsModel.AllAvalibleInstrudents;
                // Each class gets a new collection, so removing an instrument from the tree does
                // not touch the settings list it was copied from.
                TreeViewAvalibleInstr = new ObservableCollection<AllInstrForTrwModel>();

                foreach (var classSecurity in _mainSettingsModel.AllAvalibleInstrudents)
                {
                    TreeViewAvalibleInstr.Add(new AllInstrForTrwModel()
                    {
                        ClassCode = classSecurity.ClassCode,
                        SecurityCodes = new ObservableCollection<AvalibleInstrumentsModel>(classSecurity.SecurityCodes)
                    });
                }
                TrvAvalibleInstruments.ItemsSource = TreeViewAvalibleInstr;
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка загрузки настроек во вкладке Подключение Tcp : {exception.Message}, {exception.StackTrace}");
            }
        }

        private void CloseUcTrading()
        {
            try
            {
                this.Save();
                this._mainSettingsModel = null;
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка в работе метода CloseUcTrading() : {exception.Message}{exception.StackTrace}");
            }
        }

        private void Save()
        {
            try
            {
                // IsChecked.Value throws when a checkbox state is null. The catch logs it and
                // skips the later fields and the model Save.
                _mainSettingsModel.AutoConnectToTransaqConnector = ChbxAutoConnectTrCon.IsChecked.Value;

                _mainSettingsModel.StartTimeReconnectTransaqConnector = TxbxStartTimeReconnectTrCon.Text;
                _mainSettingsModel.StopTimeReconnectTransaqConnector = TxbxStopTimeReconnectTrCon.Text;

                // Empty or non-numeric depth text keeps the stored depth, so the settings below
                // and the model Save still run.
                if (int.TryParse(TxbxDeepHistory.Text, out var depthHistory))
                    _mainSettingsModel.DepthHistory = depthHistory;
                _mainSettingsModel.DontLoadHistoryTicks = ChbxDontLoadHistoryTicks.IsChecked.Value;

                _mainSettingsModel.Save();
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка сохранения данных в классе {GetType().Name} : {exception.Message}, {exception.StackTrace}");
            }
        }

        private void TrvAvalibleInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Items of this tree are model objects, not TreeViewItems; a class node adds nothing,
                // and the chosen tree gets a node named after the clicked instrument.
                if (!(TrvAvalibleInstruments.SelectedItem is AvalibleInstrumentsModel avalInstr))
                    return;

                // The header holds the instrument's NameSecurityCode. The model is later found by
                // this name.
                var newInstr = new TreeViewItem { Header = avalInstr.NameSecurityCode };

                // Looks up by the clicked instrument's class code.
                var item = model.FirstOrDefault(r => r.ClassCode == avalInstr.ClassCode);

                // The instrument goes under its own class. A class not chosen yet gets its node and
                // its settings entry, both added last, so the tree keeps the order of the settings.
                var classes = _mainSettingsModel.TerminaltrCon.ClassesAndSecurityCodes;
                var idClass = classes.FindIndex(r => r.ClassCode == avalInstr.ClassCode);
                if (idClass == -1)
                {
                    classes.Add(new AllInstrForTrwModel { ClassCode = avalInstr.ClassCode, SecurityCodes = new ObservableCollection<AvalibleInstrumentsModel>() });
                    TreeViewInstr.Add(new TreeViewItem { Header = avalInstr.ClassCode, ItemsSource = new List<TreeViewItem>() });
                    // TreeViewInstr is a plain List, which raises no change notifications, so the
                    // tree must be refreshed to show the new class node.
                    TrvInstruments.Items.Refresh();
                    idClass = classes.Count - 1;
                }

                ((List<TreeViewItem>)((TreeViewItem)TrvInstruments.Items[idClass]).ItemsSource).Add(newInstr);
                // Adds the first instrument in the matching available class whose name equals the
                // header. If no name matches, null is added. If the class is missing from the
                // available list, item is null, and the exception is logged after the tree node
                // was already added.
                classes[idClass].SecurityCodes.Add(
                    item.SecurityCodes.FirstOrDefault(r => r.NameSecurityCode == newInstr.Header.ToString()));

                // Passes the entry just appended. DelInstrFromAvalible removes it only from the
                // available tree's collections, not from AllAvalibleInstrudents.
                DelInstrFromAvalible(classes[idClass].SecurityCodes[classes[idClass].SecurityCodes.Count - 1]);

                _mainSettingsModel.Save();
                // The settings are saved before the restart warning is shown.
                _main.MessageWarning("Требуется перезапуск. Инструмент будет доступен после истории в 05:00 мск.");
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка при добавлении инструмента из доступных {exception.Message}{exception.StackTrace}");
            }
        }

        private void TrvInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The tree's items are TreeViewItems, so the selection is the node itself. A
                // selected class node usually finds no matching child below and returns.
                var newInstr = (TreeViewItem)TrvInstruments.SelectedItem;

                if (newInstr == null)
                    return;

                // определям id инструмент и в какой папке
                var idClass = -1;
                var ididInstr = -1;

                for (var i = 0; i < TrvInstruments.Items.Count; i++)
                {
                    var trees = ((TreeViewItem)TrvInstruments.Items[i]);

                    if (trees.ItemsSource == null)
                        continue;

                    // Headers are compared as objects, which is reference equality. The selected
                    // node matches itself, and the first class whose children contain a match
                    // wins.
                    var deffIds = trees.ItemsSource.Cast<TreeViewItem>().Where(tree => tree.Header == newInstr.Header);

                    var enumerable = deffIds as TreeViewItem[] ?? deffIds.ToArray();

                    if (!enumerable.Any())
                        continue;

                    // The instruments of a class node are its List<TreeViewItem> (ItemsSource); an
                    // instrument node is its own container and gets no DataContext of its own.
                    ididInstr = ((List<TreeViewItem>)trees.ItemsSource).IndexOf(enumerable.First());
                    idClass = i;

                    break;
                }

                if (idClass == -1 || ididInstr == -1)
                    return;

                // The instrument's class is the header of its class node.
                var classCode = ((TreeViewItem)TrvInstruments.Items[idClass]).Header.ToString();

                // Matches available classes against the instrument's class. When no class has that
                // code, nothing is moved.
                var modelChange =
                    (from item in TreeViewAvalibleInstr where item.ClassCode == classCode select item)
                    .ToList();

                if (modelChange.Count == 0)
                    return;

                // Reads the instrument model at the same class and instrument indexes, relying on
                // the tree mirroring the settings.
                AddNewInstrToAvalable(_mainSettingsModel.TerminaltrCon.ClassesAndSecurityCodes[idClass].SecurityCodes[ididInstr]);

                // Removes by index from each settings class with the instrument's class code. This
                // assumes the tree order matches the settings list order.
                foreach (var source in _mainSettingsModel.TerminaltrCon.ClassesAndSecurityCodes.Where(source => classCode == source.ClassCode))
                {
                    // The model was already handed to the available tree above, so removing it
                    // from the settings list here does not lose it.
                    source.SecurityCodes.RemoveAt(ididInstr);
                }

                // The child list is copied without the removed node and then reassigned. A fresh
                // ItemsSource makes the class node show the change, which a plain List could not
                // announce.
                var newArr = new List<TreeViewItem>();
                newArr.AddRange(((TreeViewItem)TrvInstruments.Items[idClass]).ItemsSource.Cast<TreeViewItem>());
                newArr.RemoveAt(ididInstr);
                ((TreeViewItem)TrvInstruments.Items[idClass]).ItemsSource = newArr;

                // удаляем класс
                if (((TreeViewItem)TrvInstruments.Items[idClass]).HasItems == false)
                {
                    var classTrv = _mainSettingsModel.TerminaltrCon.ClassesAndSecurityCodes;

                    for (var index = 0; index < classTrv.Count; index++)
                    {
                        var item = classTrv[index];
                        if (item.ClassCode != classCode)
                            continue;

                        // Only the first settings class with this code is removed.
                        classTrv.RemoveAt(index);
                        break;
                    }

                    // The class node goes too, so the tree keeps its TreeViewItems in the order of
                    // the settings.
                    TreeViewInstr.RemoveAt(idClass);
                    // Refresh is needed because TreeViewInstr is a plain List bound as the tree's
                    // ItemsSource.
                    TrvInstruments.Items.Refresh();
                }

                _mainSettingsModel.Save();
                _main.MessageWarning("Требуется перезапуск для применения изменений");
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка при выборе инструмента из нужных {exception.Message}{exception.StackTrace}");
            }
        }

        /// <summary>
        /// Saves the model as it stands. The text boxes and checkboxes are copied into it only by
        /// Save when the control unloads.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            _mainSettingsModel.Save();
            _main.MessageInformation("Настройки сохранены");
        }

        /// <summary>
        /// Same as the other save button: writes the model without reading the controls.
        /// </summary>
        private void ButtonClassCode_OnClick(object sender, RoutedEventArgs e)
        {
            _mainSettingsModel.Save();
            _main.MessageInformation("Настройки сохранены");
        }

        /// <summary>
        /// Checks that the instrument exists in the first class of model with its class code, then
        /// removes the first same-named entry from the first matching class of the available tree.
        /// For example, if the instrument is B of class X, the tree class X goes from [A, B, C] to
        /// [A, C]. If the name is missing from the first matching class of model, nothing is
        /// removed.
        /// </summary>
        private void DelInstrFromAvalible(AvalibleInstrumentsModel avalIstr)
        {
            for (var index = 0; index < model.Count; index++)
            {
                var item = model[index];
                if (item.ClassCode != avalIstr.ClassCode)
                    continue;

                for (var j = 0; j < item.SecurityCodes.Count; j++)
                {
                    if (item.SecurityCodes[j].NameSecurityCode != avalIstr.NameSecurityCode)
                        continue;

                    for (var i = 0; i < TreeViewAvalibleInstr.Count; i++)
                    {
                        if (TreeViewAvalibleInstr[i].ClassCode != avalIstr.ClassCode)
                            continue;

                        for (var k = 0; k < TreeViewAvalibleInstr[i].SecurityCodes.Count; k++)
                        {
                            if (TreeViewAvalibleInstr[i].SecurityCodes[k].NameSecurityCode != avalIstr.NameSecurityCode)
                                continue;

                            TreeViewAvalibleInstr[i].SecurityCodes.RemoveAt(k);
                            break;
                        }
                        break;
                    }
                    break;
                }
                break;
            }
        }

        /// <summary>
        /// Puts a moved-back instrument into the available tree. With no class of that code, a new
        /// class is added holding a copy of the instrument. Otherwise the instrument itself is
        /// appended to the first matching class, and that class's SecurityCodes is replaced by a
        /// new collection sorted by NameSecurityCode. For example, [B, D] plus C becomes [B, D, C]
        /// and is then stored as [B, C, D].
        /// </summary>
        private void AddNewInstrToAvalable(AvalibleInstrumentsModel item)
        {
            var countClass = TreeViewAvalibleInstr.Count(r => r.ClassCode == item.ClassCode);

            switch (countClass)
            {
                case 0:
                    // Copies six fields into a new model in this branch, while the other branch
                    // adds the same object.
                    var classSecurityNew = new List<AvalibleInstrumentsModel>()
                    {
                        new AvalibleInstrumentsModel()
                        {
                            ClassCode = item.ClassCode,
                            SecurityCode = item.SecurityCode,
                            NameSecurityCode = item.NameSecurityCode,
                            DisplaySecurityCode = item.DisplaySecurityCode,
                            LongName = item.LongName,
                            ShortName = item.ShortName
                        }
                    };

                    TreeViewAvalibleInstr.Add(new AllInstrForTrwModel()
                    {
                        ClassCode = item.ClassCode,
                        SecurityCodes = new ObservableCollection<AvalibleInstrumentsModel>(classSecurityNew)
                    });
                    break;
                default:
                    var index = -1;
                    foreach (var classCode in TreeViewAvalibleInstr.Where(classCode => classCode.ClassCode == item.ClassCode))
                    {
                        classCode.SecurityCodes.Add(item);
                        index = TreeViewAvalibleInstr.IndexOf(classCode);
                        break;
                    }

                    if (index != -1)
                    {
                        var newArr = new ObservableCollection<AvalibleInstrumentsModel>();

                        foreach (
                            var nameinstr in
                            TreeViewAvalibleInstr[index].SecurityCodes.OrderBy(r => r.NameSecurityCode))
                        {
                            newArr.Add(nameinstr);
                        }

                        TreeViewAvalibleInstr[index].SecurityCodes = newArr;
                    }

                    break;
            }
        }
    }
}
