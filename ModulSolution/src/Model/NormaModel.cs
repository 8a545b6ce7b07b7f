/*
 * Holds one double on a ViewModelBase subclass; its setter just stores the value.
 */
namespace ModulSolution.Model
{
    public class NormaModel : BelbeNor.ViewModelBase
    {
        public NormaModel()
        {
        }

        private double _norma;
        public double Norma
        {
            get { return _norma; }
            set { _norma = value; }
        }
    }
}
