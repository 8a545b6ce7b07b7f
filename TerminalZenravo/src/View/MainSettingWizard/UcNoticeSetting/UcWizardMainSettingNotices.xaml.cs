/*
 * Wizard page that lists the program's notice settings in a data grid. When it is unloaded, it
 * asks the owning MainSetting window to reload; it writes nothing itself.
 */
using System.Windows.Controls;
using Ets.Model.DataModel.NoticeSettingsModel;
using TerminalZenravo.ModelMenu;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для UCWizardMainSettingNotices.xaml
    /// </summary>
    public partial class UcWizardMainSettingNotices : UserControl
    {
        private BelbeNor.CommonSettings.MainSettingsModel _setting;

        /// <summary>
        /// Окно для отслеживания дат доступа!
        /// </summary>
        private MainSetting _main;

        public UcWizardMainSettingNotices(BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();
            _setting = setting;
            _main = main;
            // The grid receives the model's own SettingNoticesModels collection as its source
            // rather than a copy, and the Unloaded handler below has no save step.
            DtgdNotice.ItemsSource = _setting.NoticeSet.SettingNoticesModels;
            FormLoader.ApplyAccess(_main.Title, this);
            FormLoader.AddLoadedAndUnloadedEvents(this, true);
            Unloaded += UcWizardMainSettingNotices_OnUnloaded;
        }

        /// <summary>
        /// Закрывает форму
        /// </summary>
        public void CloseFormMainSettingNotices()
        {
            var main = FormLoader.CloseForm(Parent, this, typeof(StackPanel));
        }

        /// <summary>
        /// Вызывается при закрытии страницы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcWizardMainSettingNotices_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _main.ReloaderControlMainSetting();
        }
    }
}
