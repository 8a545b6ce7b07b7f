/*
 * Offers one static method that takes a BaseRobotModel; as shown, the call returns without reading
 * or changing the model.
 */
using DralaTec.Model;

namespace DralaTec.Config
{
    public static class LogicDefaultParam
    {
        #region PUBLIC METHOD

        #region setDefaultParam

        /// <summary>
        /// Установка параметра по-умолчанию
        /// </summary>
        /// <param name="brm"></param>
        public static void SetDefaultParam(BaseRobotModel brm)
        {
        }

        #endregion

        #endregion
    }
}
