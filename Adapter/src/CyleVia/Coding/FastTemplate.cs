/*
 * A template is a name, a numeric id and an ordered list of operators. Encode and Decode pass a
 * running offset through the operators, each one starting where the previous one stopped. Reset
 * and Print visit the operators in the same order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using CyleVia.Model;
using CyleVia.Coding.Operators;

namespace CyleVia.Coding
{
    public class FastTemplate : BaseOperator
    {
        private string _name;
        private int _id;
        /// <summary>
        /// Starts empty, and LoadXml adds operators in document order.
        /// </summary>
        private List<IOperator> _items = new List<IOperator>();

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _name = value; }
        }

        public int Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _id = value; }
        }

        public List<IOperator> Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _items; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _items = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Encode(FixMessage msg, int offset, MemoryStream encoded)
        {
            foreach (var item in _items)
            {
                // Each operator returns the offset for the next one, so list order is wire order.
                offset = item.Encode(msg, offset, encoded);
            }
            return offset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Decode(byte[] encoded, int offset, PresenseMap pmap, FixMessage msg)
        {
            foreach (var oper in _items)
            {
                // The same presence map object is handed to every operator, so a bit read by one
                // operator moves the position for the next.
                offset = oper.Decode(encoded, offset, pmap, msg);
            }
            return offset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            foreach (var oper in _items)
            {
                oper.Reset();
            }
        }

        /// <summary>
        /// The message as the template's field names with their values, one field a line.
        /// </summary>
        public string Print(FixMessage msg)
        {
            // The first line is the template name. Operators that are not BaseOperator, or that
            // have no Item, are skipped, and a null value prints as nothing after '='.
            var text = new System.Text.StringBuilder(_name).AppendLine();
            foreach (var oper in _items)
            {
                var item = (oper as BaseOperator)?.Item;
                if (item != null)
                    text.Append(item.Name).Append('=').Append(msg.GetValue(item.Id)).AppendLine();
            }
            return text.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsPMapBitExist()
        {
            // The template itself claims no presence map bit and is not nullable.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsFieldNullable()
        {
            return false;
        }
    }
}
