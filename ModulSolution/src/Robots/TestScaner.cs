/*
 * Subclass of Scaner that adds no members and only calls its base constructor.
 */
using DralaTec;

namespace ModulSolution.Robots
{
    public class TestScaner : Scaner 
    {
        public TestScaner() : base() { }
    }
}
