/*
 * Pairs an integer FIX tag with an untyped, mutable value.
 */
namespace CyleVia.Model
{
    public class FixTuple
    {
        private int _tag;

        private object _value;

        public int Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public FixTuple(int tag, object value)
        {
            _tag = tag;
            _value = value;
        }

        public override string ToString()
        {
            // Formats as tag=value, e.g. 35=A; a null value leaves the right side empty.
            return _tag + "=" + _value;
        }
    }
}
