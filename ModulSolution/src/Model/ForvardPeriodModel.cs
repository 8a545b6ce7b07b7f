/*
 * Declares an empty public model with only a parameterless constructor.
 */
namespace ModulSolution.Model
{
    public class ForvardPeriodModel
    {
        public ForvardPeriodModel() { }
    }
}
