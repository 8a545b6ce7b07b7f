/*
 * Dialog for editing one violation condition: the constructor fills the controls from the model,
 * the save handler validates the text fields and only then writes every value back into that model
 * and reports success through DialogResult, and cancel closes without writing anything. Choosing
 * an action in the combo box enables only the limit and pause inputs that the action uses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ModulRiskManager.Models;

namespace ModulRiskManager.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewViolation.xaml
    /// </summary>
    public partial class AddNewViolation
    {
        private RmViolationModel _model;

        public AddNewViolation(RmViolationModel model)
        {
            InitializeComponent();

            _model = model;
            // The window title is replaced only when the model's number is positive; otherwise the
            // title set in the markup stays.
            if (model.NumberViolation > 0)
                Title = "Параметры условия";
            TxbxNumberViolation.Text = model.NumberViolation.ToString();
            TxbxPeriodDecreaseLimit.Text = model.PeriodDecreaseLimit.ToString();
            TxbxDecreaseLimit.Text = model.DecreaseLimit.ToString();
            TxbxPausa.Text = model.Pausa.ToString();
            ChbxClosePos.IsChecked = model.ClosePos;
            CmbxActionViolation.ItemsSource = Config.CfgModulRm.TypeActionViolationList;
            // Index 0 is the default action when the model has no action text.
            CmbxActionViolation.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.ActionVioaltion))
                CmbxActionViolation.SelectedItem = model.ActionVioaltion;
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            // Empty or non-numeric text in any field stops the save with a message, before the
            // model is touched.
            int number, period, decrease, pausa;
            // The || chain stops at the first field that fails to parse. Disabled fields are
            // parsed too, so they must still hold integers.
            if (!int.TryParse(TxbxNumberViolation.Text, out number) || !int.TryParse(TxbxPeriodDecreaseLimit.Text, out period)
                || !int.TryParse(TxbxDecreaseLimit.Text, out decrease) || !int.TryParse(TxbxPausa.Text, out pausa))
            {
                new ClassControlsAndStyle.Dialogs.DialogMessage("Предупреждение", "Поля условия должны быть целыми числами");
                return;
            }
            // Only the condition number must be positive; period, decrease and pause may be zero
            // or negative.
            if (number <= 0)
            {
                new ClassControlsAndStyle.Dialogs.DialogMessage("Предупреждение", "Номер условия должен быть больше 0");
                return;
            }

            _model.NumberViolation = number;
            _model.PeriodDecreaseLimit = period;
            _model.DecreaseLimit = decrease;
            _model.Pausa = pausa;
            // IsChecked is a nullable bool, and a null (indeterminate) state converts to false.
            _model.ClosePos = Convert.ToBoolean(ChbxClosePos.IsChecked);
            // The combo box's displayed text is stored, not its SelectedItem object.
            _model.ActionVioaltion = CmbxActionViolation.Text;
            // The caller sees true only on this path; cancel leaves DialogResult unset.
            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // The model keeps the values it had when the dialog opened.
            Close();
        }

        private void CmbxActionViolation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var parametr = sender as ComboBox;

            if (parametr == null) return;
            if (parametr.SelectedItem == null) return;
            // Both decrease-limit inputs and their labels are enabled for the decrease-limit
            // action and for the combined action, and the pause inputs for the pause action and
            // the combined action. For example, choosing the pause action enables only TxbxPausa
            // and TxblPausa.
            TxbxDecreaseLimit.IsEnabled = (parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationDecreaseLimit ||
                                     parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausaAndDecreaseLimit);

            TxblDecreaseLimit.IsEnabled = (parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationDecreaseLimit ||
                                     parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausaAndDecreaseLimit);

            TxbxPeriodDecreaseLimit.IsEnabled = (parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationDecreaseLimit ||
                                     parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausaAndDecreaseLimit);

            TxblPeriodDecreaseLimit.IsEnabled = (parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationDecreaseLimit ||
                                     parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausaAndDecreaseLimit);

            TxbxPausa.IsEnabled = (parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausa ||
                                  parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausaAndDecreaseLimit);

            TxblPausa.IsEnabled = (parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausa ||
                                  parametr.SelectedItem.ToString() == Config.CfgModulRm.TypeActionViolationPausaAndDecreaseLimit);
        }
    }
}
