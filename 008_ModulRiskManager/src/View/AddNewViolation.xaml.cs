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
            // A positive number marks an existing rule, so the dialog is titled for editing
            // instead of creation.
            if (model.NumberViolation > 0)
                Title = "Параметры условия";
            TxbxNumberViolation.Text = model.NumberViolation.ToString();
            TxbxPeriodDecreaseLimit.Text = model.PeriodDecreaseLimit.ToString();
            TxbxDecreaseLimit.Text = model.DecreaseLimit.ToString();
            TxbxPausa.Text = model.Pausa.ToString();
            ChbxClosePos.IsChecked = model.ClosePos;
            CmbxActionViolation.ItemsSource = Config.CfgModulRm.TypeActionViolationList;
            // Setting the index raises SelectionChanged, so the enabled state of the pause and
            // decrease fields is set before the dialog is shown.
            CmbxActionViolation.SelectedIndex = 0;
            // The first action in the list stays selected unless the model already holds a saved
            // action.
            if (!string.IsNullOrEmpty(model.ActionVioaltion))
                CmbxActionViolation.SelectedItem = model.ActionVioaltion;
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            // Convert.ToInt32 throws on empty or non-numeric text, so non-digit input stops the
            // save with an exception rather than a message.
            if (Convert.ToInt32(TxbxNumberViolation.Text) <= 0)
            {
                new ClassControlsAndStyle.Dialogs.DialogMessage("Предупреждение", "Номер условия должен быть больше 0");
                return;
            }

            // The model is changed in place and only here, so Cancel leaves the caller's object
            // untouched.
            _model.NumberViolation = Convert.ToInt32(TxbxNumberViolation.Text);
            _model.PeriodDecreaseLimit = Convert.ToInt32(TxbxPeriodDecreaseLimit.Text);
            _model.DecreaseLimit = Convert.ToInt32(TxbxDecreaseLimit.Text);
            _model.Pausa = Convert.ToInt32(TxbxPausa.Text);
            // Convert.ToBoolean maps an unset (null) check state to false.
            _model.ClosePos = Convert.ToBoolean(ChbxClosePos.IsChecked);
            // Text is the displayed string of the selected item, the same strings the handler
            // below compares against.
            _model.ActionVioaltion = CmbxActionViolation.Text;
            // True tells the ShowDialog caller to keep the edited model; Cancel closes without
            // setting it.
            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CmbxActionViolation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var parametr = sender as ComboBox;

            if (parametr == null) return;
            if (parametr.SelectedItem == null) return;
            // The decrease fields apply to the decrease and combined actions, and the pause fields
            // to the pause and combined ones. Values in disabled fields are still saved.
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
