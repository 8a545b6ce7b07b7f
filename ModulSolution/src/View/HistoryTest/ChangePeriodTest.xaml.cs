/*
 * A WPF dialog that edits a PeriodTestModel in place. The constructor copies the model's period
 * settings into checkboxes, text boxes and a combo box. Save parses them back, writes them to the
 * same model, calls SetStringPeriod and closes with DialogResult true. Cancel only sets
 * DialogResult false, so the model keeps its values. The Checked handlers of the four period-kind
 * checkboxes keep them mutually exclusive through CheckOnly, while the time-of-day checkbox is
 * independent of them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using HistoryStorage;
using HistoryStorage.Model;

namespace ModulSolution.View.HistoryTest
{
    /// <summary>
    /// Логика взаимодействия для ChangePeriodTest.xaml
    /// </summary>
    public partial class ChangePeriodTest
    {
        /// <summary>
        /// The caller's instance, not a copy: Save writes straight into it, so the caller sees the
        /// changes after the dialog returns.
        /// </summary>
        private readonly PeriodTestModel _model;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChangePeriodTest(PeriodTestModel modelPeriodTest)
        {
            // InitializeComponent builds the controls declared in the XAML; named fields such as
            // TxbxBarCount stay null until it runs, so any code touching them must come after it.
            this.InitializeComponent();
            _model = modelPeriodTest;
            ChbxAllPeriod.IsChecked = _model.AllPeriod;
            ChbxBarCountPeriod.IsChecked = _model.BarCountPeriod;
            TxbxBarCount.Text = _model.BarCount.ToString();
            ChbxMostRecentPeriod.IsChecked = _model.MostRecentPeriod;
            TxbxMostRecentCount.Text = _model.MostRecentCount.ToString();
            CmbxMostRecentType.ItemsSource = new[] { PeriodTestModel.MostRecentDay, PeriodTestModel.MostRecentWeek, PeriodTestModel.MostRecentMonth };
            // A null type shows as the day option, so the combo always starts with a selection.
            CmbxMostRecentType.SelectedItem = _model.MostRecentType ?? PeriodTestModel.MostRecentDay;
            ChbxVarPeriod.IsChecked = _model.VarPeriod;
            DttmStartTime.Text = _model.StartVarPeriod.ToString();
            DttmEndTime.Text = _model.EndVarPeriod.ToString();
            ChbxTimeTest.IsChecked = _model.IsTimePeriod;
            // Only the time of day is shown; the date part of the stored values is dropped here
            // and rebuilt on save.
            TxbxStartTime.Text = _model.StartTimePeriod.TimeOfDay.ToString();
            TxbxEndTime.Text = _model.EndTimePeriod.TimeOfDay.ToString();
        }

        /// <summary>
        /// Период теста - один из видов: отметка одного снимает остальные
        /// </summary>
        private void CheckOnly(object sender)
        {
            // Setting the others to false raises Unchecked, not Checked, so this does not re-enter
            // the handlers. ChbxTimeTest is not in the group.
            foreach (var chbx in new[] { ChbxAllPeriod, ChbxBarCountPeriod, ChbxMostRecentPeriod, ChbxVarPeriod })
                if (chbx != sender)
                    chbx.IsChecked = false;
        }

        /// <summary>
        /// These handler names are referenced by Click, Checked and SelectionChanged attributes in
        /// the XAML; renaming one without the markup breaks the build.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            // Return values are ignored, so unparsable text stores the type's default:
            // DateTime.MinValue, TimeSpan.Zero or 0.
            DateTime.TryParse(DttmStartTime.Text, out var start);
            DateTime.TryParse(DttmEndTime.Text, out var end);
            TimeSpan.TryParse(TxbxStartTime.Text, out var startTime);
            TimeSpan.TryParse(TxbxEndTime.Text, out var endTime);
            int.TryParse(TxbxBarCount.Text, out var barCount);
            int.TryParse(TxbxMostRecentCount.Text, out var mostRecentCount);
            // IsChecked is bool?, so both null and false become false.
            _model.AllPeriod = ChbxAllPeriod.IsChecked == true;
            _model.BarCountPeriod = ChbxBarCountPeriod.IsChecked == true;
            _model.BarCount = barCount;
            _model.MostRecentPeriod = ChbxMostRecentPeriod.IsChecked == true;
            _model.MostRecentCount = mostRecentCount;
            _model.MostRecentType = (string)CmbxMostRecentType.SelectedItem;
            _model.VarPeriod = ChbxVarPeriod.IsChecked == true;
            _model.StartVarPeriod = start;
            _model.EndVarPeriod = end;
            _model.IsTimePeriod = ChbxTimeTest.IsChecked == true;
            // The time is placed on DateTime.MinValue. For example, "09:30" becomes MinValue plus
            // 9 hours 30 minutes.
            _model.StartTimePeriod = DateTime.MinValue + startTime;
            _model.EndTimePeriod = DateTime.MinValue + endTime;
            // This is called after every field is assigned, so it works from the new values.
            _model.SetStringPeriod();
            DialogResult = true;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ChbxMostRecentPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
            CheckOnly(sender);
        }

        private void ChbxAllPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
            CheckOnly(sender);
        }

        private void ChbxVarPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
            CheckOnly(sender);
        }

        private void ChbxBarCountPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
            CheckOnly(sender);
        }

        private void CmbxTypePeriod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
