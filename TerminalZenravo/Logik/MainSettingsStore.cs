using System.Linq;
using Adapter.Config;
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
        public static string PathSetting = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "MainSetting.xml");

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
            settings.TerminalSettng.QuikSetting = settings.TerminalSettng.QuikSetting ?? new QuikSettingModel();
            settings.TerminalSettng.TrConSetting = settings.TerminalSettng.TrConSetting ?? new TrConSettingModel();
            settings.TerminalSettng.CgateSetting = settings.TerminalSettng.CgateSetting ?? new CgateSettingModel();
            settings.CommonTradingSet.ComissionCommon = settings.CommonTradingSet.ComissionCommon ?? new ComissionCommonSettingModel();
            settings.CommonTradingSet.ComissionCommon.ComisModelList = settings.CommonTradingSet.ComissionCommon.ComisModelList ?? new System.Collections.ObjectModel.ObservableCollection<ComissionSettingModel>();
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
            foreach (var name in ConfigTermins.NoticeList.Where(n => notice.SettingNoticesModels.All(s => s.Name != n)))
                notice.SettingNoticesModels.Add(new SettingNoticesModel { Name = name });
            return settings;
        }

        public static void Save(MainSettingsModel settings, string path)
        {
            new History().SaveMainSettingsModel(settings, path);
        }
    }
}
