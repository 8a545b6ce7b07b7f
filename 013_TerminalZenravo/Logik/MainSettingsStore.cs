using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Chart;
using BelbeNor.CommonSettings.Common;
using BelbeNor.CommonSettings.DataSource;
using BelbeNor.CommonSettings.Forvard;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.CommonSettings.Proxy;
using BelbeNor.CommonSettings.Storages;
using BelbeNor.CommonSettings.Terminals;
using BelbeNor.CommonSettings.Testing;
using BelbeNor.CommonSettings.Trading;
using ModulSolution.Config;

namespace TerminalZenravo.Logik
{
    /// <summary>
    /// Главные настройки программы в файле (сохраняет History); при первом запуске каждая группа
    /// настроек создается пустой
    /// </summary>
    public static class MainSettingsStore
    {
        public static MainSettingsModel Load(string path)
        {
            var settings = new History().LoadMainSetting(path) ?? new MainSettingsModel();
            settings.ComSetting = settings.ComSetting ?? new CommonSetting();
            settings.StoragesSetting = settings.StoragesSetting ?? new StoragesSettingModel();
            settings.TestingSetting = settings.TestingSetting ?? new TestSetting();
            settings.ForvardSetting = settings.ForvardSetting ?? new ForvardSettingModel();
            settings.OptimizationSetting = settings.OptimizationSetting ?? new OptimizationSettingModel();
            settings.ComisTestSetting = settings.ComisTestSetting ?? new TestComisSetting();
            settings.CommonTradingSet = settings.CommonTradingSet ?? new CommonTradingSetting();
            settings.ChartModelSet = settings.ChartModelSet ?? new SettingChartModel();
            settings.TerminalSettng = settings.TerminalSettng ?? new TerminalSettngModel();
            settings.ProxySettings = settings.ProxySettings ?? new ProxySettingModel();
            settings.DataSourceSetting = settings.DataSourceSetting ?? new DataSourceSettingModel();
            var notice = settings.NoticeSet = settings.NoticeSet ?? new NoticeSetting();
            notice.EmailNoticeSet = notice.EmailNoticeSet ?? new EmailNotice();
            notice.MessageNoticeSet = notice.MessageNoticeSet ?? new MessageNotice();
            notice.MusicNoticeSet = notice.MusicNoticeSet ?? new MusicSignalNotice();
            notice.SmsNoticeSet = notice.SmsNoticeSet ?? new SmsSignalNotice();
            notice.TelegramNoticeSet = notice.TelegramNoticeSet ?? new TelegramNotice();
            notice.TxtNoticeSet = notice.TxtNoticeSet ?? new TxtxNoticeModel();
            notice.SettingNoticesModels = notice.SettingNoticesModels ?? new System.Collections.Generic.List<SettingNoticesModel>();
            return settings;
        }

        public static void Save(MainSettingsModel settings, string path)
        {
            new History().SaveMainSettingsModel(settings, path);
        }
    }
}
