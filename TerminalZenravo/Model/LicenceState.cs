namespace TerminalZenravo.Model
{
    /// <summary>
    /// Тарифы продукта
    /// </summary>
    public enum TypeProductLicense
    {
        simple,
        advanced,
        profession,
        demo
    }

    public enum StateLicense
    {
        demo,
        license
    }

    /// <summary>
    /// Учетные данные компьютера для сервера лицензий
    /// </summary>
    public class ControllerTrModel
    {
        /// <summary>
        /// Defaults to the NetBIOS name of this computer.
        /// </summary>
        public string Comp { get; set; } = System.Environment.MachineName;
        public string AccessToken { get; set; }
        public string UserName { get; set; } = "0";
        /// <summary>
        /// Get-only: the instance is created with the model and never replaced. Only its fields
        /// change.
        /// </summary>
        public UserDataModel UserData { get; } = new UserDataModel();
    }

    public class UserDataModel
    {
        /// <summary>
        /// Тариф клиента
        /// </summary>
        public string NameClient { get; set; } = "";
    }

    internal class TerminalActionRegModel
    {
        public RegInfoModulModel RegInfoModul { get; } = new RegInfoModulModel();
    }

    public class RegWindowModel
    {
        /// <summary>
        /// A new window starts on the simple tariff until it is set.
        /// </summary>
        public TypeProductLicense CurrentStateLicense { get; set; } = TypeProductLicense.simple;
    }

    public class ActionWithTerminalServer
    {
        /// <summary>
        /// Отпечаток компьютера
        /// </summary>
        public string Digest { get; set; } = TerminalAdapterAndCore.Security.Encrypt.GetHash(System.Environment.MachineName);
    }
}
