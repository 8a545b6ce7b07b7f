using DralaTec;

namespace ModulSolution.Robots
{
    /// <summary>
    /// Test portfolio robot whose overrides are both empty, so running it reads no attributes and
    /// performs no actions.
    /// </summary>
    public partial class PortfelTestScript : PortfelScript
    {
        /// <summary>
        /// Получение атрибутов инструмента
        /// </summary>
        public override void GetAttributesPortfel()
        {

        }
    }
}
