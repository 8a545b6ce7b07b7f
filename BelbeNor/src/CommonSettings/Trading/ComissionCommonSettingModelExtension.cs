using System.Collections.ObjectModel;

namespace BelbeNor.CommonSettings.Trading
{
    public static class ComissionCommonSettingModelExtension
    {
        /// <summary>
        /// Настройки комиссий по умолчанию: общий расчёт, пустой список правил.
        /// </summary>
        public static ComissionCommonSettingModel GetComissionCommonSetting()
        {
            return new ComissionCommonSettingModel
            {
                ComisModelList = new ObservableCollection<ComissionSettingModel>()
            };
        }
    }
}
