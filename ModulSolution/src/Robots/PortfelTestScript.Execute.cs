/*
 * Overrides PortfelScript.Execute for the portfolio test script without calling the base
 * implementation.
 */
namespace ModulSolution.Robots
{
    using Adapter;
    using DralaTec;
    using DralaTec.Model;

    /// <summary>
    ///  Скрипт Портфеля
    /// </summary>
    public partial class PortfelTestScript : PortfelScript
    {
        public override void Execute()
        {
        }
    }
}
