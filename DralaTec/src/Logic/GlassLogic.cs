namespace DralaTec.Logic
{
    using System.Collections.Concurrent;
    using DralaTec.Data;
    using DralaTec.Model.Interfaces;

    /// <summary>
    /// Как только пришла новая МД, обработаем ее
    /// </summary>
    public class GlassLogic
    {
        /// <summary>
        /// На вход идет финид. Строим объем, который в таблице. По очереди
        /// </summary>
        public void Check(IFinInfoInstrument iFinInfo)
        {
        }

        /// <summary>
        /// Устанавливаем обьем в заявке
        /// </summary>
        public void SetIceBerg(IFinInfoInstrument iFinInfo)
        {
        }
    }
}
