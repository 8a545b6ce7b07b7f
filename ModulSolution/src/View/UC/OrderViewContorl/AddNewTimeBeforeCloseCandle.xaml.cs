/*
 * Edits one TimeBefore entry in a modal form. The constructor shows the model's start and close
 * times as hours and minutes and offers the given strings as descriptions. Save checks the text,
 * writes the parsed times and the chosen description into the same model object, and then sets
 * DialogResult to true. Cancel only sets DialogResult to false, so the model changes only on a
 * successful save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using StyleAndControls.Controls;
using ModulSolution.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    /// Interaction logic for AddNewTimeBeforeCloseCandle.xaml
    /// </summary>
    public partial class AddNewTimeBeforeCloseCandle
    {
        private List<string> _list;
        /// <summary>
        /// The entry being edited. BtnSave_Click writes into this same instance, so the caller sees
        /// the new values without any return value.
        /// </summary>
        private TimeBefore _model;

        public AddNewTimeBeforeCloseCandle(TimeBefore model, List<string> list)
        {
            InitializeComponent();

            _list = list;
            _model = model;
                        
            TxbxStartTime.Text = _model.TimeStart.ToString("HH:mm");
            TxbxEndTime.Text = _model.CloseTime.ToString("HH:mm");

            CmbxDescription.ItemsSource = _list;            

            // If the model's description is not among the list values, nothing is selected, and
            // Save refuses until a description is picked.
            CmbxDescription.SelectedValue = _model.Description;
            QuanelinHelperService.Localization(this);
        }



        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (CmbxDescription.SelectedValue == null || CmbxDescription.SelectedValue.ToString() == "" || TxbxStartTime.Text == "" || TxbxEndTime.Text == "")
            {
                var mBox = new MyMessageBox("Field start time (minutes), end time (minutes) and description cannot be empty!", "Hint", TypeMessage.Warning);
                mBox.ShowDialog();
                return;
            }

            DateTime startTime;

            // "H:mm" accepts both "9:00" and "09:00", so the "HH:mm" text written by the
            // constructor parses back. The format has no date part, so the parsed value carries
            // the current date.
            if (!DateTime.TryParseExact(TxbxStartTime.Text, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out startTime))
            {
                var mBox = new MyMessageBox("Field 'Start time' can contain only dates! Example 9:00 (do not use dots)!", "Hint", TypeMessage.Warning);
                mBox.ShowDialog();
                return;
            }

            DateTime endTime;

            if (!DateTime.TryParseExact(TxbxEndTime.Text, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out endTime))
            {
                var mBox = new MyMessageBox("Field 'End time' can contain only dates! Example 9:00 (do not use dots)!", "Hint", TypeMessage.Warning);
                mBox.ShowDialog();
                return;
            }

            // Equal times pass. A range across midnight, such as 23:00 to 0:30, fails here because
            // both values carry the same date.
            if (endTime < startTime)
            {
                var mBox = new MyMessageBox("Field 'End time' cannot be less than 'Start time'!", "Hint", TypeMessage.Warning);
                mBox.ShowDialog();
                return;
            }

            _model.TimeStart = startTime;
            _model.CloseTime = endTime;
            _model.Description = CmbxDescription.SelectedValue.ToString();

            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
