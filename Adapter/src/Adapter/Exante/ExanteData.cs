/*
 * Declares an empty data class with only a parameterless constructor.
 */
namespace Adapter.Exante
{
    public class ExanteData
    {
        public ExanteData()
        {
        }
    }
}
