/*
 * Runs a modal WPF dialog that edits one scanner entry of a portfolio test, the passed-in model,
 * and writes the result back to it on Accept. The constructor stores the caller's collections, and
 * Load fills two list boxes: scanners in use, whose first item is the one being edited, and
 * scanners still available. Changing the priority box and double-clicking between the lists change
 * those lists in place. They also change the caller's shared collections, returning instruments to
 * the available collection and re-inserting portfolio rows so bound views refresh. Accept copies
 * the first in-use entry's name, priority and ToOtherScaners back into the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using ModulSolution.Model;
using ModulSolution.ViewModel.PortfelTest;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.Models;
using StyleAndControls.Utils;

namespace ModulSolution.View.PortfelTest
{
    /// <summary>
    /// Логика взаимодействия для EditPortfelScaner.xaml
    /// </summary>
    public partial class EditPortfelScaner : Window
    {
        /// <summary>
        /// The caller's collections and models are kept by reference, so every change made here,
        /// including on Cancel, is seen by the caller.
        /// </summary>
        private DataRobots _dataRobots;
        private PortfelTestRobotlAndScanerModel _ptrasm;
        private ObservableCollection<AllInstrForTrwModel> TmpAvalibleInstrumentsModels;
       
        /// <summary>
        /// The portfolio's scanner rows. This may be null, and Load and DrawingRow then skip every
        /// lookup against other portfolio scanners.
        /// </summary>
        private ObservableCollection<PortfelTestRobotlAndScanerModel> _scanersOnPortfel;
        private ObservableCollection<ScanersNames> listAllScaner;
        private ObservableCollection<ScanersNames> listUseScaner;

        /// <summary>
        /// Builds only the XAML. No lists are loaded and the fields stay null, so the list and
        /// priority handlers need the other constructor.
        /// </summary>
        public EditPortfelScaner()
        {
            InitializeComponent();
        }

        public EditPortfelScaner(PortfelTestRobotlAndScanerModel ptrasm, AllTerminals absAbsTerminal, 
            DataRobots dataRobots, Storages storage, 
            ObservableCollection<AllInstrForTrwModel> avalibleInstrumentsModels, 
            ObservableCollection<PortfelTestRobotlAndScanerModel> scanersOnPortfel)
        {
            _dataRobots = dataRobots;
            _ptrasm = ptrasm;
            _scanersOnPortfel = scanersOnPortfel;
            TmpAvalibleInstrumentsModels = avalibleInstrumentsModels;
            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // the portfolio test from the start; Load runs after it because it reads named
            // controls that exist only once the XAML is built.
            DataContext = _ptrasm.PortfelTest;
            InitializeComponent();
            Load();                     		
        }

        private void Load()
        {   
            listUseScaner = new ObservableCollection<ScanersNames>();
            listAllScaner = new ObservableCollection<ScanersNames>();

            // The text is filled before TextChanged is subscribed at the end of Load, so this
            // initial value does not run the handler.
            TxbxPrioriry.Text = _ptrasm.Priority.ToString();

            LbxUseScaner.ItemsSource = listUseScaner;
            LbxAllScaners.ItemsSource = listAllScaner;
            if (_scanersOnPortfel != null)
            {
                // The current scanner is matched by RobotName. More than one match is treated as
                // an inconsistent state and aborts the dialog; zero matches keeps the current
                // scanner as used and offers the other portfolio scanners as available.
                var lll = _scanersOnPortfel.Where(s => s.PortfelTest.RobotName == _ptrasm.PortfelTest.RobotName).ToList();

                if (lll.Count() > 1)
                    throw (new Exception("Такого сканера не может быть. Скорее всего произошла ошибка"));
                if (lll.Count() == 0)
                {
                    // No row matched, so the edited scanner alone is in use and every other
                    // portfolio scanner name is offered as available.
                    listUseScaner.Add(new ScanersNames()
                    {
                        ScanerName = _ptrasm.PortfelTest.RobotName,
                        Priority = _ptrasm.Priority,
                        ToOtherScaners = _ptrasm.ToOtherScaners
                    });
                    foreach (var scaner in _dataRobots.ScanersPortfel.Where(s => s != _ptrasm.PortfelTest.RobotName).ToList())
                    {                        
                        ScanersNames sn = new ScanersNames() { ScanerName = scaner };
                        listAllScaner.Add(sn);
                    }
                }
                else
                {
                    listUseScaner.Add(new ScanersNames()
                    {
                        ScanerName = lll.First().PortfelTest.RobotName,
                        Priority = lll.First().Priority,
                        ToOtherScaners = lll.First().ToOtherScaners
                    });

                    // A copy of the edited scanner with ToOtherScaners reset to 0 is offered in
                    // the available list, so the same name shows in both lists.
                    ScanersNames snClone = new ScanersNames()
                    {
                        ScanerName = listUseScaner.First().ScanerName,
                        Priority = listUseScaner.First().Priority,
                        ToOtherScaners = listUseScaner.First().ToOtherScaners
                    };
                    snClone.ToOtherScaners = 0;  
                    foreach (var scaner in _scanersOnPortfel)
                    {
                        if (scaner.PortfelTest.RobotName == lll.First().PortfelTest.RobotName)
                            continue;
                        // Each other portfolio scanner starts as a copy of the edited entry's
                        // priority and ToOtherScaners with only its name replaced. For example, a
                        // scanner whose own ToOtherScaners is 0 gets -1, while one with 3 inherits
                        // the edited entry's value.
                        ScanersNames sn = new ScanersNames()
                        {
                            ScanerName = listUseScaner.First().ScanerName,
                            Priority = listUseScaner.First().Priority,
                            ToOtherScaners = listUseScaner.First().ToOtherScaners
                        };
                        sn.ScanerName = scaner.PortfelTest.RobotName;
                        if (scaner.ToOtherScaners == 0)
                            sn.ToOtherScaners = -1;                                  
                        listUseScaner.Add(sn);   
                    }
                    listAllScaner.Add(snClone);                    
                    foreach (var scaner in _dataRobots.ScanersPortfel.Where(s => s != lll.First().PortfelTest.RobotName).ToList())
                    {                        
                        ScanersNames sn = new ScanersNames() { ScanerName = scaner };
                        listAllScaner.Add(sn);
                    }
                }
            }
            else
            {
                listUseScaner.Add(new ScanersNames()
                {
                    ScanerName = _ptrasm.PortfelTest.RobotName,
                    Priority = _ptrasm.Priority,
                    ToOtherScaners = _ptrasm.ToOtherScaners
                });               
                foreach (var scaner in _dataRobots.ScanersPortfel.Where(s => s != _ptrasm.PortfelTest.RobotName).ToList())
                {                    
                    ScanersNames sn = new ScanersNames() {ScanerName = scaner };
                    listAllScaner.Add(sn);
                }
            }            
            UcRobotView.DataContext = _dataRobots;
            UcSettingScanerView.DataContext = _ptrasm;

            TxbxPrioriry.TextChanged += TxbxPrioriry_TextChanged;
           
        }

        /// <summary>
        /// Keeps the model and the first in-use entry in step with the priority box and resets
        /// ToOtherScaners to 0 on every valid edit.
        /// </summary>
        private void  TxbxPrioriry_TextChanged(object sender, TextChangedEventArgs e)
        {
            int priority;
            // Unparsable text such as "" or "1a" is ignored, so the model keeps the last valid
            // number; "12" sets Priority to 12.
            if (!int.TryParse(TxbxPrioriry.Text, out priority))
                return;
            _ptrasm.Priority = priority;
            _ptrasm.ToOtherScaners = 0;
            if (listUseScaner.Count > 0)
            {
                listUseScaner.First().Priority = priority;
                listUseScaner.First().ToOtherScaners = 0;
            }
            DrawingRow();
        }

        /// <summary>
        /// Removes and re-inserts each portfolio row whose name matches the first in-use scanner at
        /// the same index. The row's position and contents stay the same, but the
        /// ObservableCollection raises change events, so bound views redraw that row.
        /// </summary>
        private void DrawingRow()
        {
            if (_scanersOnPortfel == null)
                return;
            for (int i = 0; i < _scanersOnPortfel.Count; i ++)
            {
                if (_scanersOnPortfel[i].PortfelTest.RobotName == listUseScaner.First().ScanerName)
                {
                    var buff = _scanersOnPortfel[i];
                    _scanersOnPortfel.Remove(_scanersOnPortfel[i]);
                    _scanersOnPortfel.Insert(i, buff);
                }
            }
        }

        /// <summary>
        /// Moves the selected available scanner into the in-use list. The same instance moves, not
        /// a copy.
        /// </summary>
        private void LbxAllScaners_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ScanersNames innData = LbxAllScaners.SelectedValue as ScanersNames;
            if (innData == null)
                return;
            listUseScaner.Add(innData);
            listAllScaner.Remove(innData);
            // Every instrument assigned to this scanner goes back to the shared available
            // collection, and the assignment list is then emptied. This happens on each add, not
            // just the first.
            foreach (var item in _ptrasm.InstrsForScanerList)
            {
                AddNewInstrToAvalable(item);
            }               
            _ptrasm.InstrsForScanerList.Clear();
            DrawingRow();
        }

        /// <summary>
        /// Moves an in-use scanner back to the available list. If the first entry is moved, the
        /// next one becomes the entry that Accept writes back.
        /// </summary>
        private void LbxUseScaner_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ScanersNames innData = LbxUseScaner.SelectedValue as ScanersNames;
            if (innData == null)
                return;
            listAllScaner.Add(innData);
            listUseScaner.Remove(innData);
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // Whatever is first in the in-use list becomes the edited scanner's name, priority and
            // ToOtherScaners.
            _ptrasm.PortfelTest.RobotName = listUseScaner.First().ScanerName;
            _ptrasm.Priority = listUseScaner.First().Priority;
            _ptrasm.ToOtherScaners = listUseScaner.First().ToOtherScaners;

            DialogResult = true;
            Close();
        } 

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        } 

        /// <summary>
        /// Updates the shared available entry with the same instrument, or adds a new one when none
        /// exists.
        /// </summary>
        private void AddNewInstrToAvalable(AvalibleInstrumentsModel item)
        {            
            AllInstrForTrwModel data;
            // First throws when nothing matches, and the catch turns that into the add-new path.
            try { data = TmpAvalibleInstrumentsModels.Where(a => a.Tool.Instrument == item.Instrument).First(); }
            catch
            {
                // A new entry gets a contract size of 1, and both point and money sizes are set to
                // Size × Pips; for example, Size 2 and Pips 5 give 10.
                AllInstrForTrwModel aifttmen = new AllInstrForTrwModel()
                {
                    Tool = new ToolsModel() { Instrument = item.Instrument },
                    PriceCurrency = new PriceCurrencyModel() { Signal = item.Currency },
                    Pips = new PipsModel { Pip = item.Pips },
                    Size = new SizeModel { Size = item.Size },
                    Amount = new AmountModel() { Amount = item.Amount },
                    SizePosKontrakt = new SizePosKontraktModel() { SizePosKontrakt = 1 },
                    SizePunkt = new SizePunktModel() { SizePunkt = item.Size * item.Pips },
                    SizePosMoney = new SizePosMoneyModel() { SizePosMoney = item.Size * item.Pips }
                };
                TmpAvalibleInstrumentsModels.Add(aifttmen);
                return;
            }
            // An existing entry is overwritten in place, so its nested models must already be
            // non-null and views bound to it see the new values.
            data.Tool.Instrument = item.Instrument;
            data.PriceCurrency.Signal = item.Currency;
            data.Pips.Pip = item.Pips;
            data.Size.Size = item.Size;
            data.Amount.Amount = item.Amount;
            data.SizePosKontrakt.SizePosKontrakt = 1;
            data.SizePunkt.SizePunkt = item.Size * item.Pips;
            data.SizePosMoney.SizePosMoney = item.Size * item.Pips;
            
        }

        /// <summary>
        /// Row model for both list boxes. Its setters only store the value, so list rows are not
        /// told about later changes to Priority or ToOtherScaners.
        /// </summary>
        internal class ScanersNames : ViewModelBase
        {
            private string _scanerName;
            public string ScanerName { get { return _scanerName; } set { _scanerName = value; } }

            private int _priority;
            public int Priority { get { return _priority; } set { _priority = value;} }

            private int _toOtherScaners;
            public int ToOtherScaners { get { return _toOtherScaners; } set { _toOtherScaners = value; } }
        }
    }
}
