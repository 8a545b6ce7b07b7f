namespace TerminalZenravo.Model
{
    /// <summary>
    /// Стратегия, к которой относится ключ и контейнер
    /// </summary>
    public class GuidStrat
    {
        /// <summary>
        /// Used as the file name of the strategy's .key and .container files in the Container
        /// folder.
        /// </summary>
        public string Guid { get; set; }
    }

    /// <summary>
    /// Ключ контейнера стратегии
    /// </summary>
    public class Key
    {
        /// <summary>
        /// Base64 text of the 16-byte salt, written unchanged to the .key file.
        /// </summary>
        public string data { get; set; }
    }

    /// <summary>
    /// Параметры контейнера стратегии: пароль и ограничения работы робота
    /// </summary>
    public class ContainerTransKey
    {
        /// <summary>
        /// Derives the encryption key. After decryption it must match the password given, or the
        /// parameters are rejected.
        /// </summary>
        public string Password { get; set; }
        public string PathSaveKey { get; set; }
        public string PathSaveCon { get; set; }
        public string UserName { get; set; }
        public string SelectItemStrategy { get; set; }
        public string BindingToAccount { get; set; }
        public string DateEndWorkRobot { get; set; }
        public bool StatusWork { get; set; }
        public bool BlockControlTriggerBalance { get; set; }
        public double ValueControlTriggerBalance { get; set; }
        public bool BlockControlTriggerContracts { get; set; }
        public int ValueControlTriggerContracts { get; set; }
        public bool BlockControlTriggerOutAccount { get; set; }
        public string ValueControlTriggerOutAccount { get; set; }
        public bool BlockControlTriggerCountRobots { get; set; }
        public int ValueControlTriggerCountRobots { get; set; }
        public bool BlockRobotOptimization { get; set; }
        public bool BlockOverheatApp { get; set; }
        public int ValueOverheatApp { get; set; }
        public bool IsShowMessageControlMode { get; set; }
        public bool LimitLossSession { get; set; }
        public bool LimitNetLoss { get; set; }
    }
}
