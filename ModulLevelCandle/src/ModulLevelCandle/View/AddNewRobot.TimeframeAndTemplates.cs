/*
 * Handles part of the robot-creation window: editing the position size and showing it as text,
 * enabling and filling the timeframe compression controls, passing the chosen instrument's minimum
 * price step to the stops view, and managing template events. Choosing a timeframe type enables
 * the compression controls and rebuilds the list of compression types, and choosing a compression
 * type fills the compression values. Template handling keeps one subscribed robot in
 * templateRobot: SetTemplateRobot stores and subscribes it, ApplyTemplates unsubscribes it, and
 * closing the window unsubscribes. Export builds a fresh strategy model and collects its indicator
 * and optimization fields by reflection before saving.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CandlePatternTrading;
using ModulSolution.View;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.Portfels;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.Config;


namespace ModulLevelCandle.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobot.xaml
    /// </summary>
    public partial class AddNewRobot 
    {
        #region Метод
        
        /// <summary>
        /// Отображение формы для настройки размера позиции.
        /// </summary>
        private void OpenPositionSizeClick(object sender, RoutedEventArgs e)
        {
            // PosSize is created from robotModel.PosSize only on first use and then kept, so edits
            // made in the dialog carry over to later openings.
            if (PosSize == null)
            {
                PosSize = new PositionSizeModel(robotModel.PosSize);
            }

            // The dialog is first built without an instrument; when InstrumentKey is set it is
            // replaced by one that gets the instrument and client code.
            PositionSize szPos = new PositionSize(PosSize, terminals, robotModel.PortfelMoney, string.Empty, string.Empty, true);
            if (InstrumentKey != null)
            {
                szPos = new PositionSize(PosSize, terminals, robotModel.PortfelMoney, InstrumentKey, ClientCodeKey, true);
            }
            szPos.ShowDialog();

            // ShowDialog blocks until the dialog closes, so the text is refreshed with the values
            // the user just set.
            UpdatePositionSizeText();
        }

        /// <summary>
        /// Отобразить позиционирование.
        /// </summary>
        private void UpdatePositionSizeText()
        {
            if (PosSize == null)
            {
                PosSize = new PositionSizeModel(robotModel.PosSize);
            }

            // These checks are independent ifs, so if several flags are set the last matching one
            // wins, with fixed sum overriding all others; if none is set the text is left
            // unchanged.
            if (PosSize.IsFixContract)
            {
                TxbxPosSize.Text = LocalizedStrings.Messages.GetString(1474) + string.Format(LocalizedStrings.Messages.GetString(1506), PosSize.FixContract);
            }

            if (PosSize.IsPercentsOfDeposit)
            {
                TxbxPosSize.Text = LocalizedStrings.Messages.GetString(1560) + PosSize.PercentsOfDeposit;
            }

            if (PosSize.IsCalcFromGo)
            {
                TxbxPosSize.Text = LocalizedStrings.Messages.GetString(1590);
            }

            if (PosSize.IsFixSumm)
            {
                TxbxPosSize.Text = LocalizedStrings.Messages.GetString(1658) + PosSize.FixSumm + LocalizedStrings.Messages.GetString(1704);
            }
        }

        /// <summary>
        /// Аккумулятор выбора вариантов на таймфреймов и их тип
        /// </summary>
        private void OnTypeTimeframeChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // A null selection is treated like the "not used" type and disables the compression
            // group and the timeframe input.
            if (combo.SelectedItem != null && combo.SelectedItem.ToString() != CfgBelbeNor.TypeTimeFrameNotUse)
            {
                GpbxCompress.IsEnabled = true;
                FillCompressTimeframes(combo.SelectedItem.ToString(), null);
                TxblTimeframe.IsEnabled = true;
                TxbxTimeframe.IsEnabled = true;
            }
            else
            {
                GpbxCompress.IsEnabled = false;
                TxblTimeframe.IsEnabled = false;
                TxbxTimeframe.IsEnabled = false;
            }
        }

        /// <summary>
        /// Заполнение типов таймфрейма, доступных для сжатия.
        /// </summary>
        private void FillCompressTimeframes(string typeTimeframe, string compressTimeframe)
        {
            // Ticks is always offered, and each coarser type is added only while the chosen type
            // is coarser still: Ticks or Seconds gives only Ticks, Days gives Ticks, Minutes,
            // Days, and any type past Week also gets Month.
            List<string> compress = new List<string>();
            compress.Add(CfgBelbeNor.TypeTimeFrameTicks);
            if (typeTimeframe != CfgBelbeNor.TypeTimeFrameTicks && typeTimeframe != CfgBelbeNor.TypeTimeFrameSeconds)
            {
                compress.Add(CfgBelbeNor.TypeTimeFrameMinutes);
                if (typeTimeframe != CfgBelbeNor.TypeTimeFrameMinutes)
                {
                    compress.Add(CfgBelbeNor.TypeTimeFrameDays);
                    if (typeTimeframe != CfgBelbeNor.TypeTimeFrameDays)
                    {
                        compress.Add(CfgBelbeNor.TypeTimeFrameWeek);
                        if (typeTimeframe != CfgBelbeNor.TypeTimeFrameWeek)
                        {
                            compress.Add(CfgBelbeNor.TypeTimeFrameMonth);
                        }
                    }
                }
            }

            // The old index is read before ItemsSource is replaced and is restored only if it is
            // above zero and still inside the new list; for example, index 3 (Week) after
            // switching to Minutes, which has two items, falls back to 0 (Ticks).
            int indexCmbxC = CmbxTypeTimeframeCompress.SelectedIndex;
            CmbxTypeTimeframeCompress.ItemsSource = compress;
            if (CmbxTypeTimeframeCompress.Items.Count - 1 >= indexCmbxC && indexCmbxC > 0)
            {
                CmbxTypeTimeframeCompress.SelectedIndex = indexCmbxC;
            }
            else
            {
                CmbxTypeTimeframeCompress.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Выбор значений сжатия для выбранного типа.
        /// Для минут задается список значений, для остальных типов - значение 1.
        /// </summary>
        private void OnCompressTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            List<int> tfs = new List<int>();
            // Editing is switched back on before the null check, so a cleared selection leaves the
            // combo editable; only the minutes case locks it.
            CmbxTimeframeCompress.IsEditable = true;

            ComboBox combo = (ComboBox)sender;
            if (combo.SelectedItem == null)
            {
                return;
            }

            // Minutes get a fixed, non-editable list from 1 to 240; every other type gets the
            // single value 1 in an editable combo, so the user can type another value.
            if (combo.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameMinutes)
            {
                tfs.Add(1);
                tfs.Add(5);
                tfs.Add(10);
                tfs.Add(15);
                tfs.Add(30);
                tfs.Add(60);
                tfs.Add(120);
                tfs.Add(240);
                CmbxTimeframeCompress.IsEditable = false;
            }
            else
            {
                tfs.Add(1);
            }

            CmbxTimeframeCompress.ItemsSource = tfs;
            // The first value is selected, so the compression defaults to 1 for every type.
            CmbxTimeframeCompress.SelectedIndex = 0;
        }

        private void OnTimeframeTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Выбор инструмента, передача его данных в настройки стопов.
        /// </summary>
        private void OnSecurityChanged(object sender, SelectionChangedEventArgs e)
        {
            // The security is looked up by the selected code together with the selected class
            // code, so a class code is expected to be selected already; if the lookup returns null
            // the stops keep their current step.
            ComboBox combo = (ComboBox)sender;
            if (combo.SelectedItem != null && !string.IsNullOrEmpty(combo.SelectedItem.ToString()))
            {
                var security = terminals.GetSecurity(combo.SelectedItem.ToString(),
                    CmbxTypeClassCode.SelectedItem.ToString());
                if (security != null)
                {
                    StopsView.SetMinStep(security.MinStep);
                }
            }
        }

        /// <summary>
        /// Отписка от событий шаблона текущего робота.
        /// </summary>
        private void ApplyTemplates()
        {
            // Despite its name this only removes the three handlers from the current template
            // robot and does not clear templateRobot; removing works with new delegate instances
            // because delegates compare by target and method.
            if (templateRobot != null)
            {
                templateRobot.OrderOpenCloseType.Templates.OnExportTemplate -= new TemplateModel.ExportTemplate(ExportRobotFields);
                templateRobot.OrderOpenCloseType.Templates.OnImportTemplate -= new TemplateModel.ImportTemplate(OnImportTemplate);
                templateRobot.OrderOpenCloseType.Templates.OnApplayTemplate -= new TemplateModel.ApplayTemplate(ApplyRobotTemplate);
            }
        }

        /// <summary>
        /// Подписка на события шаблона робота.
        /// </summary>
        private void SetTemplateRobot(BaseRobotModel robot)
        {
            // No earlier subscription is removed here, so callers must call ApplyTemplates first
            // or the handlers of the old robot stay attached.
            templateRobot = robot;
            robot.OrderOpenCloseType.Templates.OnExportTemplate += new TemplateModel.ExportTemplate(ExportRobotFields);
            robot.OrderOpenCloseType.Templates.OnImportTemplate += new TemplateModel.ImportTemplate(OnImportTemplate);
            robot.OrderOpenCloseType.Templates.OnApplayTemplate += new TemplateModel.ApplayTemplate(ApplyRobotTemplate);
        }

        /// <summary>
        /// Закрыть окно.
        /// </summary>
        private void OnWindowActionClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// При закрытии окна отписаться от событий шаблона.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Unsubscribing on close stops the template model from calling back into a window that
            // has been closed.
            ApplyTemplates();
        }

        /// <summary>
        /// Загрузка данных.
        /// </summary>
        private void OnImportTemplate(string text)
        {

        }

        /// <summary>
        /// Сохранение индикаторов и параметров оптимизации стратегии в шаблон.
        /// </summary>
        private void ExportRobotFields(string fileName)
        {
            // The export uses a new robot model with a new strategy, not robotModel, so its
            // indicators take the new model's instrument and timeframe.
            BaseRobotModel robot = new BaseRobotModel();
            robot.ScriptRobot = new CandlePatternStrategy();
            FieldInfo[] fields = robot.ScriptRobot.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                object value = field.GetValue(robot.ScriptRobot);
                // Each indicator's parameters get the field name as their Name, and the interval
                // is copied only when the timeframe is positive, otherwise the indicator's own
                // interval stays.
                if (value is CreateInidicator)
                {
                    CreateInidicator createIndicator = value as CreateInidicator;
                    createIndicator.param.Symbol = robot.Instrument;
                    if (robot.Timeframe > 0)
                    {
                        createIndicator.param.Interval = robot.Timeframe;
                    }
                    createIndicator.param.TypeInterval = robot.TypeTimeframe;
                    createIndicator.param.Name = field.Name;
                    robot.IndicatorsRobot.Add(createIndicator.param);
                }

                if (value is ParamOptimization)
                {
                    ParamOptimization optimization = value as ParamOptimization;
                    // The field name is stored as the variable name so the optimization parameter
                    // can be matched to its strategy field.
                    optimization.NameVariable = field.Name;
                    robot.ParamOptimizationsRobot.Add(optimization);
                }
            }

            // The robot is passed to SaveRobot before being written to the template file.
            SaveRobot(robot);
            SaveTemplate(robot, fileName);
        }

        /// <summary>
        /// Применение шаблона к роботу.
        /// </summary>
        private void ApplyRobotTemplate(BaseRobotModel robot)
        {
            // The order matters: the old robot is unsubscribed, the template's parameters are
            // applied, and only then is the new robot subscribed, so no handler is attached twice.
            ApplyTemplates();
            ApplyRobotParams(robot);
            SetTemplateRobot(robot);
        }

        /// <summary>
        /// Включение настроек сжатия.
        /// </summary>
        private void ShowCompressGrid(object sender, RoutedEventArgs e)
        {
            // Only GridCompress is toggled here; the compression group box is enabled separately
            // by the timeframe type choice.
            GridCompress.IsEnabled = true;
        }

        /// <summary>
        /// Отключение настроек сжатия.
        /// </summary>
        private void HideCompressGrid(object sender, RoutedEventArgs e)
        {
            GridCompress.IsEnabled = false;
        }
        #endregion
    }
}
