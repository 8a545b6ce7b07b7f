/*
 * Describes one template field: its .NET type, name, tag id, initial value, optional and nilable
 * flags, and a current value. Its helpers parse text into the field's type, give that type's zero,
 * and work out a delta or an increment, both returned as decimal. Only int, long, uint, ulong,
 * string and decimal are recognized; any other Type gives null.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace CyleVia.Coding
{
    public class FastTemplateItem
    {
        private Type _type;
        private string _name;
        private int _id;
        private Object _initial;
        private bool _optional;
        private bool _nilable;
        /// <summary>
        /// Holds a value across calls; nothing in this class reads or writes it apart from the
        /// property.
        /// </summary>
        private Object _current;

        public Type Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _type = value; }
        }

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

        public Object Initial
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _initial; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _initial = value; }
        }

        public Boolean Optional
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _optional; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _optional = value; }
        }

        public Boolean Nilable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _nilable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _nilable = value; }
        }

        public Object Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _current; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _current = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object GetValueRelated(String obj)
        {
            // The integer conversions use the current culture, while decimal uses the invariant
            // culture, so "1.5" parses the same on every machine.
            if (Type == typeof(int))
            {
                return Convert.ToInt32(obj.ToString());
            }
            else if (Type == typeof(long))
            {
                return Convert.ToInt64(obj.ToString());
            }
            else if (Type == typeof(uint))
            {
                return Convert.ToUInt32(obj.ToString());
            }
            else if (Type == typeof(ulong))
            {
                return Convert.ToUInt64(obj.ToString());
            }
            else if (Type == typeof(string))
            {
                return obj.ToString();
            }
            else if (Type == typeof(decimal))
            {
                return Convert.ToDecimal(obj.ToString(), CultureInfo.InvariantCulture);
            }

            return null;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object GetBaseValue()
        {
            if (Type == typeof(int))
            {
                return 0;
            }
            else if (Type == typeof(long))
            {
                return (long)0;
            }
            else if (Type == typeof(uint))
            {
                return (uint)0;
            }
            else if (Type == typeof(ulong))
            {
                return (ulong)0;
            }
            else if (Type == typeof(string))
            {
                // For a string field the base value is the text "0".
                return "0";
            }
            else if (Type == typeof(decimal))
            {
                return (decimal)0;
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object CalculateDelta(Object current, Object previous)
        {
            // Both values are turned into invariant text, parsed as the field's Type and widened
            // to decimal before subtracting. For example, a long field with current 105 and
            // previous 100 gives 5m. An unrecognized Type parses to null, which Convert.ToDecimal
            // turns into 0.
            return (Convert.ToDecimal(GetValueRelated(Convert.ToString(current, CultureInfo.InvariantCulture))) - Convert.ToDecimal(GetValueRelated(Convert.ToString(previous, CultureInfo.InvariantCulture))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object Increment(Object current)
        {
            // Returns a decimal whatever the Type; for example, an int field holding 41 gives 42m.
            return Convert.ToDecimal(GetValueRelated(Convert.ToString(current, CultureInfo.InvariantCulture))) + decimal.Parse("1");
        }
    }
}
