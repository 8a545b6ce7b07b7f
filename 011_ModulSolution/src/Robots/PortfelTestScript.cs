using DralaTec;

namespace ModulSolution.Robots
{
    /// <summary>
    /// Test portfolio robot whose overrides are both empty, so running it reads no attributes and
    /// performs no actions.
    /// </summary>
    public class PortfelTestScript : PortfelScript
    {
        /// <summary>
        /// Получение атрибутов инструмента
        /// </summary>
        public override void GetAttributesPortfel()
        {

        }
        /// <summary>
        /// Выполнение робота
        /// </summary>
        public override void Execute()
        {
            
        }
    }
}
