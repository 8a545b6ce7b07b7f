/*
 * Edits the chart display settings held in the ChartModelSet of the given MainSettingsModel. The
 * constructor copies the candle count, two visibility flags and four profit and loss colours into
 * the controls. When the control is unloaded, the values are written back and the main setting
 * object is asked to reload. Colours are stored as packed ARGB integers and shown as button
 * backgrounds, which the colour buttons overwrite with the picker's current colour.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Adapter.Properties;
using Adapter.Utilites;
using Adapter.ViewModel;
using NLog;
using BelbeNor;
using BelbeNor.CommonSettings;

namespace TerminalZenravo.View.MainSettingWizard
{
    /// <summary>
    /// Interaction logic for UcChartSettings.xaml
    /// </summary>
    public partial class UcChartSetting 
    {
        #region Поля =======================================================================
        private MainSetting _main;
        private MainSettingsModel _mainSettingsModel;
        Button _lastSelectedBtn;
        #endregion

        #region Конструктор ==============================================================================================
        public UcChartSetting(MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();
            DataContext = setting;
            _main = main;
            _mainSettingsModel = setting;
            // LoadSetting must come after InitializeComponent, because it writes into the named
            // controls that the markup creates.
            LoadSetting();
            Unloaded += UcChartSetting_OnUnloaded;
        }

        private void UcChartSetting_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseUcTrading();
        }
        #endregion

        #region Обработчики назначенные в XMLетс

        #region Загрузка данных об настройках
        private void LoadSetting()
        {
            var chart = _mainSettingsModel.ChartModelSet;
            TxbxCandleCount.Value = chart.CandelCount;
            ChbxVisibleVolumeOnChart.IsChecked = chart.IsVisibleVolumeOnChart;
            ChbxVisibleInfoTableRight.IsChecked = chart.IsVisibleInfoTableRight;
            // The two arrays pair by index, so colours[0] goes to BtnProfitLong, colours[1] to
            // BtnLossLong and so on.
            var colors = new[] { chart.ColorLongProfit, chart.ColorLongLoss, chart.ColorShortProfit, chart.ColorShortLoss };
            var buttons = new[] { BtnProfitLong, BtnLossLong, BtnProfitShort, BtnLossShort };
            // A stored 0 is read as no saved colour and leaves the background from the markup. Any
            // other value is unpacked as A, R, G, B from the high byte to the low one, the reverse
            // of ToArgb; for example 0xFF008000 gives A=255, R=0, G=128, B=0.
            for (int i = 0; i < buttons.Length; i++)
                if (colors[i] != 0)
                    buttons[i].Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(colors[i] >> 24), (byte)(colors[i] >> 16), (byte)(colors[i] >> 8), (byte)colors[i]));
            TxbxCandleCount.IsZeroEnable = false;

            foreach (var child in new[] { BtnProfitLong, BtnLossLong, BtnProfitShort, BtnLossShort })
            {
                var btnColor = child as Button;
                if (btnColor != null)
                {
                    // Shows the brush's text form, the hex string such as #FF008000, so the saved
                    // value is readable on the button.
                    btnColor.Content = btnColor.Background.ToString();
                }
            }
        }
        #endregion

        #region CloseUcTrading - Закрытие SettingsWindow
        private void CloseUcTrading()
        {
            // Save runs before the main setting call so the model already holds the edited values
            // when that call is made.
            Save();
            _main.ReloaderControlMainSetting();
        }
        #endregion

        #region Обработчик кнопки сохранения и применения настроек и закрытия окна
        private void Save()
        {
            var chart = _mainSettingsModel.ChartModelSet;
            chart.CandelCount = (int)TxbxCandleCount.Value;
            // Comparing with true maps both an unchecked box and an indeterminate (null) box to
            // false.
            chart.IsVisibleVolumeOnChart = ChbxVisibleVolumeOnChart.IsChecked == true;
            chart.IsVisibleInfoTableRight = ChbxVisibleInfoTableRight.IsChecked == true;
            chart.ColorLongProfit = ToArgb(BtnProfitLong);
            chart.ColorLongLoss = ToArgb(BtnLossLong);
            chart.ColorShortProfit = ToArgb(BtnProfitShort);
            chart.ColorShortLoss = ToArgb(BtnLossShort);
        }

        /// <summary>
        /// Packs the background into one int with alpha in the top byte; A=255, R=0, G=128, B=0
        /// gives 0xFF008000, which is a negative int. The background must be a SolidColorBrush, or
        /// the cast throws.
        /// </summary>
        private static int ToArgb(Button button)
        {
            var color = ((SolidColorBrush)button.Background).Color;
            return color.A << 24 | color.R << 16 | color.G << 8 | color.B;
        }
        #endregion
        #endregion

        private void CledColor_ColorChanged(object sender, RoutedEventArgs e)
        {
        }

        private void BtnColor_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button takes the picker's colour as it is at click time, and its text is
            // refreshed the same way as in LoadSetting.
            _lastSelectedBtn = (Button) sender;
            _lastSelectedBtn.Background = new SolidColorBrush(CledColor.Color);
            _lastSelectedBtn.Content = _lastSelectedBtn.Background.ToString();
        }

        private void BtnColorDefault_Click(object sender, RoutedEventArgs e)
        {
            _lastSelectedBtn = (Button)sender;
            _lastSelectedBtn.Background = new SolidColorBrush(CledColor.Color);
            _lastSelectedBtn.Content = _lastSelectedBtn.Background.ToString();
        }
    }
}
