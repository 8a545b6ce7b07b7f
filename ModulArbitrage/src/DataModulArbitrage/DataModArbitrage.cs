/*
 * An empty class: no fields, and its constructor does nothing.
 */
namespace ModulArbitrage.DataModulArbitrage
{
    public class DataModArbitrage
    {
        public DataModArbitrage()
        {
        }
    }
}
