using System.Collections.Generic;

namespace BelbeNor.UserConnector
{
    /// <summary>
    /// Общие настройки коннекторов: параметры и их варианты
    /// </summary>
    public static class BaseUserConnector
    {
        /// <summary>
        /// There is one static instance shared by every caller, so a CurrentValue set anywhere is
        /// seen everywhere.
        /// </summary>
        public static UserConnectorSetting BaseSetting { get; } = new UserConnectorSetting
        {
            ListPrams =
            {
                new UserConnectorParam
                {
                    Name = "Режим перезаписи ордера",
                    ParamItems = { new UserConnectorParamItem { Value = "Overwrite", Description = "Перезаписывать заявку при изменении цены и объема" } }
                }
            }
        };
    }

    public class UserConnectorSetting
    {
        public List<UserConnectorParam> ListPrams { get; } = new List<UserConnectorParam>();
    }

    /// <summary>
    /// Параметр коннектора, его варианты и выбранное значение
    /// </summary>
    public class UserConnectorParam
    {
        public string Name { get; set; }

        public List<UserConnectorParamItem> ParamItems { get; } = new List<UserConnectorParamItem>();

        /// <summary>
        /// This stays null until a value is chosen; nothing here fills it from ParamItems.
        /// </summary>
        public string CurrentValue { get; set; }
    }

    public class UserConnectorParamItem
    {
        public string Value { get; set; }

        public string Description { get; set; }
    }
}
