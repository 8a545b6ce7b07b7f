/*
 * Empty settings page whose constructor only loads its XAML layout; it has no fields, handlers or
 * settings of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Adapter;
using Adapter.TransaqConnector;
using BelbeNor.CommonSettings;
using TerminalZenravo.WorkForm;

namespace TerminalZenravo.View.MainSettingWizard.UcSetting
{
    /// <summary>
    /// Логика взаимодействия для UcStratetgyParam.xaml
    /// </summary>
    public partial class UcStratetgyParamTrade : UserControl
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public UcStratetgyParamTrade()
        {
            InitializeComponent();
        }
    }
}
