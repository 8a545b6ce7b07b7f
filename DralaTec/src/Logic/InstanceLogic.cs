namespace DralaTec.Logic
{
    using DralaTec.Data;
    using DralaTec.Model.Interfaces;

    /// <summary>
    /// Логика создания экземпляра скрипта.
    /// </summary>
    public class InstanceLogic
    {
        /// <summary>
        /// Вернуть заготовку скрпита для бэктестинга
        /// </summary>
        public virtual Script GetScriptForTest()
        {
            // Returns null, so callers must check the result or override this method to supply a
            // script.
            return null;
        }
    }
}
