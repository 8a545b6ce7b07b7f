/*
 * Plain data holder pairing an integer, a price and a running sum. Its setters only store the
 * value, with no validation, no change notification and nothing keeping LastSum in step with
 * Price.
 */
namespace DralaTec.Model
{
    public class Collection
    {
        private int _numberSecond;
        public int NumberSecond
        {
            get { return _numberSecond; }
            set
            {
                _numberSecond = value;
            }
        }

        private double _price;
        public double Price
        {
            get { return _price; }
            set
            {
                _price = value;
            }
        }
        private double _lastSum;
        public double LastSum
        {
            get { return _lastSum; }
            set
            {
                _lastSum = value;
            }
        }

    }
}
