/*
 * A WPF user control edits one LevelModel, which holds the settings for one level. LoadSetting
 * copies the model's numbers and flag into text boxes and a checkbox, and fills six price-type
 * combo boxes from ConfigTermins.StopsTypePriceList. SaveSetting parses those controls back into
 * the same model. Each combo box's selection handler sets the IsDouble flag of its paired text
 * box, depending on whether the chosen type is StopsTypePricePoint. The checkbox handlers turn the
 * activation-price controls on and off. SaveSetting reads every combo box's SelectedItem, and
 * LoadSetting is what gives each one a selection.
 */
namespace ModulStops.UserControls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using ModulStops.Models;

    /// <summary>
    /// Логика взаимодействия для UcManyLevelStop.xaml
    /// </summary>
    public partial class UcManyLevelStop : UserControl
    {
        public UcManyLevelStop()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills every control from the model; the model itself is not changed here.
        /// </summary>
        public void LoadSetting(LevelModel model)
        {
            TxbxPosSize.Text = model.PositionSize.ToString();

            CmbxSlTypeSpred.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            // Index 0 is selected first, so a model with an empty or null type string still leaves
            // the first list entry selected.
            CmbxSlTypeSpred.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.SlSpreadType))
                CmbxSlTypeSpred.SelectedItem = model.SlSpreadType;

            CmbxSlOtstupType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxSlOtstupType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.SlOtstupType)) 
                CmbxSlOtstupType.SelectedItem = model.SlOtstupType;

            TxbxSlOtstup.Text = model.SlOtstup.ToString();

            TxbxSlSpred.Text = model.SlSpread.ToString();

            CmbxTpSpredType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxTpSpredType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.TpSpreadType))
                CmbxTpSpredType.SelectedItem = model.TpSpreadType;

            CmbxTpActivationPriceType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxTpActivationPriceType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.TpPriceActivationType))
                CmbxTpActivationPriceType.SelectedItem = model.TpPriceActivationType;

            CmbxTpOtstupFromMinMaxType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxTpOtstupFromMinMaxType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.TpOtstupType))
                CmbxTpOtstupFromMinMaxType.SelectedItem = model.TpOtstupType;

            // TpIsActivation fills the checkbox that the Checked and Unchecked handlers below use
            // to enable or disable the activation-price controls.
            ChbxTpIsActivationTpAtOnce.IsChecked = model.TpIsActivation;

            TxbxTpActivationPrice.Text = model.TpPriceActivation.ToString();

            TxbxTpOtstupFromMinMaxType.Text = model.TpOtstup.ToString();

            TxbxTpSpred.Text = model.TpSpread.ToString();

            CmbxLimitPriceType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxLimitPriceType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.ProfitOtstupType))
                CmbxLimitPriceType.SelectedItem = model.ProfitOtstupType;

            TxbxLimitPrice.Text = model.ProfitOtstup.ToString();

        }

        /// <summary>
        /// Writes the controls back into the model, overwriting every field that LoadSetting read.
        /// </summary>
        public void SaveSetting(LevelModel model)
        {
            // Convert.ToInt32 throws FormatException for text that is not a whole number, such as
            // "1.5". It throws OverflowException for values outside the Int32 range.
            model.PositionSize      = Convert.ToInt32(TxbxPosSize.Text);

            model.ProfitOtstupType    = CmbxLimitPriceType.SelectedItem.ToString();
            model.SlOtstupType        = CmbxSlOtstupType.SelectedItem.ToString();
            model.SlSpreadType        = CmbxSlTypeSpred.SelectedItem.ToString();
            model.TpSpreadType      = CmbxTpSpredType.SelectedItem.ToString();
            model.TpOtstupType        = CmbxTpOtstupFromMinMaxType.SelectedItem.ToString();
            model.TpPriceActivationType = CmbxTpActivationPriceType.SelectedItem.ToString();

            model.SlOtstup          = Convert.ToDouble(TxbxSlOtstup.Text);
            model.TpOtstup          = Convert.ToDouble(TxbxTpOtstupFromMinMaxType.Text);
            model.SlSpread          = Convert.ToDouble(TxbxSlSpred.Text);
            model.TpSpread          = Convert.ToDouble(TxbxTpSpred.Text);
            model.TpPriceActivation = Convert.ToDouble(TxbxTpActivationPrice.Text);
            model.ProfitOtstup      = Convert.ToDouble(TxbxLimitPrice.Text);
            // IsChecked is a nullable bool; when boxed, a null (indeterminate) state is converted
            // to false.
            model.TpIsActivation    = Convert.ToBoolean(ChbxTpIsActivationTpAtOnce.IsChecked);
        }

        /// <summary>
        /// The six selection handlers below share one pattern. Each clears its paired text box's
        /// IsDouble when the selected type equals StopsTypePricePoint, and sets it for any other
        /// type.
        /// </summary>
        private void CmbxLimitPriceType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null) return;
            TxbxLimitPrice.IsDouble = comboBox.SelectedItem.ToString() != Adapter.Config.ConfigTermins.StopsTypePricePoint;
        }

        private void CmbxSlOtstupType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null) return;
            TxbxSlOtstup.IsDouble = comboBox.SelectedItem.ToString() != Adapter.Config.ConfigTermins.StopsTypePricePoint;
        }

        private void CmbxTpSlTypeSpred_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null) return;
            // Despite the Tp in the handler's name, the box it updates is the stop-loss spread
            // box, TxbxSlSpred.
            TxbxSlSpred.IsDouble = comboBox.SelectedItem.ToString() != Adapter.Config.ConfigTermins.StopsTypePricePoint;
        }

        private void CmbxTpActivationPriceType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null) return;
            TxbxTpActivationPrice.IsDouble = comboBox.SelectedItem.ToString() != Adapter.Config.ConfigTermins.StopsTypePricePoint;
        }

        private void CmbxTpOtstupFromMinMaxType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null) return;
            TxbxTpOtstupFromMinMaxType.IsDouble = comboBox.SelectedItem.ToString() != Adapter.Config.ConfigTermins.StopsTypePricePoint;
        }

        private void CmbxTpSpredType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null) return;
            TxbxTpSpred.IsDouble = comboBox.SelectedItem.ToString() != Adapter.Config.ConfigTermins.StopsTypePricePoint;
        }


        /// <summary>
        /// Checking the box disables the activation-price combo box, its text box and both of its
        /// text blocks, so none of them can be edited.
        /// </summary>
        private void ChbxTpIsActivationTpAtOnce_OnChecked(object sender, RoutedEventArgs e)
        {
            CmbxTpActivationPriceType.IsEnabled = false;
            TxbxTpActivationPrice.IsEnabled = false;
            TxblTpActivationPrice.IsEnabled = false;
            TxblTpActivationPriceV.IsEnabled = false;
        }

        /// <summary>
        /// Unchecking re-enables the same four controls. The values they held while disabled are
        /// still saved by SaveSetting.
        /// </summary>
        private void ChbxTpIsActivationTpAtOnce_OnUnchecked(object sender, RoutedEventArgs e)
        {
            CmbxTpActivationPriceType.IsEnabled = true;
            TxbxTpActivationPrice.IsEnabled = true;
            TxblTpActivationPrice.IsEnabled = true;
            TxblTpActivationPriceV.IsEnabled = true;   
        }
    }
}
