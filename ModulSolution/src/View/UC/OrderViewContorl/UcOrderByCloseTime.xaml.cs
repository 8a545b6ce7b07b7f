/*
 * Edits the timing settings held in the model's TimeCloseBeforeCandle. These are the seconds
 * before a candle closes for opening and for closing a position, a close type picked in a combo
 * box, a grid of start/end time rows, a duration, and a restoration-check period and flag. The
 * constructor reads the model into the controls, then hides or locks some of them by module name.
 * It also subscribes to the parent UcOrdersView's close and save-for-test events, and both of
 * those write the controls back into the same model object. Load and save must agree on formats:
 * the close type is stored as the combo index in text form, and the rows are stored as three
 * parallel lists indexed alike.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ModulSolution.Model;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    ///     Interaction logic for UcOrderByCloseTime.xaml
    /// </summary>
    public partial class UcOrderByCloseTime : UserControl
    {
        /// <summary>
        /// The caller's model object itself; Save writes straight into it, so the caller sees
        /// changes without any copy step.
        /// </summary>
        private readonly OrderOpenCloseTypeModel model;
        private readonly UcOrdersView _ucUcOrdersView;

        /// <summary>
        /// Items source of the grid; rows are added to and removed from this collection, not from
        /// the grid's items.
        /// </summary>
        private ObservableCollection<TimeBefore> _timeBeforesCol;

        public UcOrderByCloseTime(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView, string nameModul)
        {
            InitializeComponent();
            _ucUcOrdersView = ucOrdersView;
            model = mod;
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
            _ucUcOrdersView.OnSaveForTest += ucOrdersView_SaveForTest;
            // Load runs before SetCollapseControl, so for "Security" the forced close type and
            // zeroed open offset override whatever was loaded.
            LoadInitialSettings();
            SetCollapseControl(nameModul);
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdTimeWork.SelectedItems != null)
            {
                // SelectedItems is copied with ToList first, because removing rows from the bound
                // collection changes the live selection while it is being enumerated.
                foreach (var rowIndex in DtgdTimeWork.SelectedItems.Cast<object>().ToList())
                {
                    if (rowIndex is TimeBefore)
                    {
                        _timeBeforesCol.Remove((TimeBefore) rowIndex);
                    }
                }
            }

            DtgdTimeWork.Items.Refresh();
        }

        private void BtnAddRow_Click(object sender, RoutedEventArgs e)
        {
            // New rows get Count 0 and equal start and end, the same row Load and Save create when
            // there are no rows.
            var tb = new TimeBefore {Count = 0, TimeStart = new DateTime(2000, 1, 1), TimeEnd = new DateTime(2000, 1, 1)};
            _timeBeforesCol.Add(tb);

            DtgdTimeWork.Items.Refresh();
        }

        private void DtgdTimeWork_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void SetCollapseControl(string nameModul)
        {
            // Only "HowTrade" and "Security" change anything; any other name leaves every control
            // as loaded.
            switch (nameModul)
            {
                case "HowTrade":
                    // These controls are only hidden: Save still reads the hidden text boxes, so
                    // their loaded values are written back unchanged.
                    TxbxTimeBeforeCloseCandleForClosePos.Visibility = Visibility.Collapsed;
                    TxbxCheckPeriodRestorationPos.Visibility = Visibility.Collapsed;
                    TxblCheckPeriodRestorationPos.Visibility = Visibility.Collapsed;
                    ChbxIsCheckRestorationPos.Visibility = Visibility.Collapsed;
                    TxblDuration2.Visibility = Visibility.Collapsed;
                    TxbxDuration.Visibility = Visibility.Collapsed;
                    TxblDuration1.Visibility = Visibility.Collapsed;
                    break;
                case "Security":
                    // Forces the first close type and runs the same lock the combo uses, so the
                    // open offset shows 0, is disabled, and Save stores 0 for it.
                    CmbxTypeByClose.SelectedIndex = 0;
                    PossibleTypeOpenIsZero();
                    break;
                default:
                    return;
            }
        }

        private void ucOrdersView_OnCloseForm()
        {
            SaveInitialSettings();
        }

        private void ucOrdersView_SaveForTest()
        {
            SaveInitialSettings();
        }

        public void LoadInitialSettings()
        {
            try
            {
                // A null offset shows as 0; on save the open offset then becomes 0, while a null
                // close offset stays null because Save checks the model value first.
                if (model.TimeCloseBeforeCandle.SecondBeforeCloseCandleForOpenPos == null)
                {
                    TxbxTimeBeforeCloseCandleForOpenPos.Text = "0";
                }
                else
                {
                    TxbxTimeBeforeCloseCandleForOpenPos.Text = model.TimeCloseBeforeCandle.SecondBeforeCloseCandleForOpenPos.ToString();
                }

                if (model.TimeCloseBeforeCandle.SecondBeforeCloseCandleForClosePos == null)
                {
                    TxbxTimeBeforeCloseCandleForClosePos.Text = "0";
                }
                else
                {
                    TxbxTimeBeforeCloseCandleForClosePos.Text = model.TimeCloseBeforeCandle.SecondBeforeCloseCandleForClosePos.ToString();
                }

                // The close type is stored as the combo index in text, as Save writes it: "2"
                // selects the third item, and a null or non-numeric value selects item 0.
                CmbxTypeByClose.SelectedIndex = int.TryParse(model.TimeCloseBeforeCandle.TypeByClose, out var typeByClose) ? typeByClose : 0;

                // With no stored start times the grid gets one default row, so it never starts
                // empty.
                if (model.TimeCloseBeforeCandle.TimeStart == null || model.TimeCloseBeforeCandle.TimeStart.Count < 1)
                {
                    var toAdd = new List<TimeBefore>()
                    {
                        new TimeBefore() { Count = 0, TimeStart = new DateTime(2000, 1, 1), TimeEnd = new DateTime(2000, 1, 1) }
                    };
                    _timeBeforesCol = new ObservableCollection<TimeBefore>(toAdd);
                    DtgdTimeWork.ItemsSource = _timeBeforesCol;
                }
                else
                {
                    // Rows follow the start list; the end and description at the same index fill
                    // each row, and a null end list makes the end equal the start. Count is not
                    // set here.
                    _timeBeforesCol = new ObservableCollection<TimeBefore>(model.TimeCloseBeforeCandle.TimeStart.Select((t, i) => new TimeBefore
                        { TimeStart = t, TimeEnd = model.TimeCloseBeforeCandle.TimeEnd?.ElementAtOrDefault(i) ?? t, Description = model.TimeCloseBeforeCandle.Description?.ElementAtOrDefault(i) }));
                    DtgdTimeWork.ItemsSource = _timeBeforesCol;
                }

                TxbxDuration.Text = model.TimeCloseBeforeCandle.SecondsDurationFixClose.ToString();

                TxbxCheckPeriodRestorationPos.Text = model.TimeCloseBeforeCandle.CheckPeriodRestorationPos.ToString();
                ChbxIsCheckRestorationPos.IsChecked = model.TimeCloseBeforeCandle.IsCheckRestorationPos;
            }
            catch (Exception ex)
            {
                // Any exception, for instance a null TimeCloseBeforeCandle, resets only the two
                // offset boxes to 0 and logs; later steps are skipped, so the grid may have no
                // items source.
                TxbxTimeBeforeCloseCandleForClosePos.Text = "0";
                TxbxTimeBeforeCloseCandleForOpenPos.Text = "0";
                string toAdd = string.Format(@"Если нет сохраненных настроек, то это не страшно ({0}).",
                    DateTime.Now.ToString(CultureInfo.InvariantCulture));
                LogingShelf.CreateLogInformation(toAdd, false, ex);
            }
        }

        public void SaveInitialSettings()
        {
            try
            {
                int time;
                if (int.TryParse(TxbxTimeBeforeCloseCandleForOpenPos.Text, out time))
                    model.TimeCloseBeforeCandle.SecondBeforeCloseCandleForOpenPos = time;

                // The close offset, Duration and CheckPeriodRestorationPos are written when the
                // text parses as an int.
                if (model.TimeCloseBeforeCandle.SecondBeforeCloseCandleForClosePos != null && int.TryParse(TxbxTimeBeforeCloseCandleForClosePos.Text, out time))
                    model.TimeCloseBeforeCandle.SecondBeforeCloseCandleForClosePos = time;

                // Saved as text so Load can parse it back into SelectedIndex.
                model.TimeCloseBeforeCandle.TypeByClose = CmbxTypeByClose.SelectedIndex.ToString();

                //если не указано никакого времени то создаем одно
                if (_timeBeforesCol == null || _timeBeforesCol.Count < 1)
                {
                    // Ensures the saved lists always hold at least one entry.
                    _timeBeforesCol = new ObservableCollection<TimeBefore>();
                    _timeBeforesCol.Add(new TimeBefore() { Count = 0, TimeStart = new DateTime(2000, 1, 1), TimeEnd = new DateTime(2000, 1, 1) });
                }

                // The rows are written into the model's start, end and description lists.
                model.TimeCloseBeforeCandle.TimeStart = _timeBeforesCol.Select(x => x.TimeStart).ToList();
                // All three lists come from the same rows in the same order, so index i in each
                // describes one row, which is how Load pairs them back. Count is not saved.
                model.TimeCloseBeforeCandle.TimeEnd = _timeBeforesCol.Select(x => x.TimeEnd).ToList();
                model.TimeCloseBeforeCandle.Description = _timeBeforesCol.Select(x => x.Description).ToList();

                // As with the close offset, these are overwritten only when the model already
                // holds a non-null value.
                if (model.TimeCloseBeforeCandle.SecondsDurationFixClose != null && int.TryParse(TxbxDuration.Text, out time))
                    model.TimeCloseBeforeCandle.SecondsDurationFixClose = time;

                if (model.TimeCloseBeforeCandle.CheckPeriodRestorationPos != null && int.TryParse(TxbxCheckPeriodRestorationPos.Text, out time))
                    model.TimeCloseBeforeCandle.CheckPeriodRestorationPos = time;

                // The cast needs the check box to be true or false; a null state throws into the
                // catch, leaving the fields above already saved.
                model.TimeCloseBeforeCandle.IsCheckRestorationPos = (bool)ChbxIsCheckRestorationPos.IsChecked;
            }
            catch (Exception ex)
            {
                string toAdd = string.Format(@"Что то пошло не так {0}).",
                    DateTime.Now.ToString(CultureInfo.InvariantCulture));
                // The error is logged and not rethrown, so the close or test event handler returns
                // normally.
                LogingShelf.CreateLogInformation(toAdd, false, ex);
            }
        }

        private void CmbxTypeByClose_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PossibleTypeOpenIsZero();
        }

        /// <summary>
        /// When the position is closed before the candle closes (first item), no time before the candle close is
        /// left for opening: the opening time becomes 0 and can't be edited.
        /// </summary>
        private void PossibleTypeOpenIsZero()
        {
            // Runs on each close-type change and from SetCollapseControl; leaving item 0
            // re-enables the box but keeps the 0 until it is edited.
            var isZero = CmbxTypeByClose.SelectedIndex == 0;
            if (isZero) TxbxTimeBeforeCloseCandleForOpenPos.Text = "0";
            TxbxTimeBeforeCloseCandleForOpenPos.IsEnabled = !isZero;
        }
    }
}
