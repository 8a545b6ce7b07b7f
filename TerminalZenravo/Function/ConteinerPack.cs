using TerminalZenravo.Model;

namespace ModulSolution.Function
{
    /// <summary>
    /// Контейнер стратегии на диске и пароль к нему
    /// </summary>
    public class ConteinerPack
    {
        public string PathUnPack { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// true - файл является контейнером и пароль его открывает
        /// </summary>
        public bool CheckPassworConteiner()
        {
            var type = StrategyItemToSer.GetTypeFromScript(PathUnPack);
            if (type == null || type.Name != "ConteinerToStratetgy")
                return false;
            return Service.ReadContainerParameters((string)type.GetField("Key").GetValue(null),
                (string)type.GetField("Data").GetValue(null), Password) != null;
        }
    }
}
