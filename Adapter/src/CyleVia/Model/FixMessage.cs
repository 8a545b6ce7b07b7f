/*
 * Holds one FIX message as an ordered list of tag/value tuples. Duplicate tags are allowed, so the
 * fields of a repeating group can sit one after another. Fields are added through the indexer,
 * AddTuple and the Set overloads, and read either by first match or by FindByTag scanning from a
 * position. Parse builds a message from SOH-separated bytes. StringEncode renders it through the
 * FAST template whose id is in UsedFastTplID, or else as plain tuples each followed by SOH.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyleVia.Coding;

namespace CyleVia.Model
{
    public class FixMessage
    {
        /// <summary>
        /// Kept in insertion order; encoding, FindByTag and the group layout written by the Set
        /// overload with index all depend on that order.
        /// </summary>
        List<FixTuple> _data;

        /// <summary>
        /// The value -1 means no template. StringEncode looks up any other value, and both the
        /// constructor and Parse leave it at 0.
        /// </summary>
        int _usedFastTplId;
        public int UsedFastTplID
        {
            get { return _usedFastTplId; }
            set { _usedFastTplId = value; }
        }

        public FixMessage()
        {
            _data = new List<FixTuple>();
        }

        /// <summary>
        /// Значение первого поля с тегом; запись добавляет поле (так пишутся и повторяющиеся группы)
        /// </summary>
        public object this[int tag]
        {
            get
            {
                return FindFirstByTag(tag);
            }
            set
            {
                // Always appends, so assigning msg[55] twice leaves two tag-55 fields instead of
                // replacing the first.
                AddTuple(tag, value);
            }
        }

        /// <summary> Номер шаблона FAST, по которому сообщение разобрано </summary>
        public int MsgType
        {
            // Reads the same field as UsedFastTplID; it is not taken from tag 35.
            get { return _usedFastTplId; }
        }

        public List<FixTuple> Fields
        {
            // Returns the live list, so adding or removing through it changes the message itself.
            get { return _data; }
        }

        /// <summary>
        /// Записывает поле: заменяет значение первого поля с этим тегом или добавляет новое.
        /// Дата пишется в формате FIX.
        /// </summary>
        public void Set(int tag, object value)
        {
            if (value is DateTime)
                value = Utils.DateTimeToTagToStr((DateTime)value);
            // Only the first tuple with the tag is replaced; later duplicates keep their values.
            var tuple = _data.FirstOrDefault(t => t.Tag == tag);
            if (tuple == null)
                AddTuple(tag, value);
            else
                tuple.Value = value;
        }

        /// <summary>
        /// Поле записи index повторяющейся группы groupTag: поля групп идут подряд, поэтому
        /// добавляется новое поле
        /// </summary>
        public void Set(int tag, object value, int index, int groupTag, int level)
        {
            // index, groupTag and level are not used; the group layout comes solely from the order
            // of the calls.
            AddTuple(tag, value);
        }

        /// <summary> Текст первого поля с тегом или null; числа пишутся с точкой (инвариантная культура) </summary>
        public string GetValue(int tag)
        {
            var value = FindFirstByTag(tag);
            // Formatting is culture-invariant, so 1.5m reads as "1.5". A field stored with a null
            // value reads the same as a missing one.
            return value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool GetValue(int tag, out string value)
        {
            value = GetValue(tag);
            return value != null;
        }

        public object FindFirstByTag(int tag)
        {
            FixTuple tuple;
            for (int i = 0; i < _data.Count; i++)
            {
                tuple = _data[i];
                if (tuple.Tag == tag)
                {
                    return tuple.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// start is read and written. The scan begins at start, and on a match start becomes the
        /// match's index, so the caller must add one before the next call or the same field comes
        /// back. On a miss start is left unchanged.
        /// </summary>
        public object FindByTag(int tag, ref int start)
        {
            FixTuple tuple;
            for (int i = start; i < _data.Count; i++)
            {
                tuple = _data[i];
                if (tuple.Tag == tag)
                {
                    start = i;
                    return tuple.Value;
                }
            }
            return null;
        }

        public void AddTuple(int tag, object value)
        {
            _data.Add(new FixTuple(tag, value));
        }

        public void AddTuple(string tuple)
        {
            // Only tags[1] is kept, so a value containing '=' loses everything from its second '='
            // on. int.Parse throws FormatException on a non-numeric tag, and the value is stored
            // as a string.
            string[] tags = tuple.Split('=');
            _data.Add(new FixTuple(int.Parse(tags[0]), tags[1]));
        }

        public FixTuple LastTuple()
        {
            // Throws InvalidOperationException when the message has no fields.
            return _data.Last();
        }

        public int Count()
        {
            return _data.Count;
        }

        public string StringEncode()
        {
            if (_usedFastTplId != -1)
            {
                FastTemplate usedTpl =
                    ChannelManager.Instance().GetTemplate(_usedFastTplId);

                if (usedTpl != null)
                {
                    return usedTpl.Print(this);
                }
            }

            // Reached when the id is -1 or the template lookup returns null.
            return StringEncoding();

        }

        public byte[] FixEncode()
        {
            return Encoding.UTF8.GetBytes(StringEncode());
        }

        public string StringEncoding()
        {
            StringBuilder strBuilder = new StringBuilder();
            FixTuple tuple;
            for (int i = 0; i < _data.Count; i++)
            {
                tuple = _data[i];
                strBuilder.Append(tuple.ToString());
                // A SOH follows every tuple, including the last one.
                strBuilder.Append(FixConstants.SOH);
            }
            return strBuilder.ToString();
        }

        public static FixMessage Parse(byte[] data)
        {
            FixMessage msg = new FixMessage();

            int startPos = 0;
            int delimPos = 0;
            int delimLen = 1;
            // Each pass takes the bytes up to the next SOH as one segment and moves startPos past
            // the one-byte delimiter.
            while (startPos < data.Length && (delimPos = Array.IndexOf(data, (byte)FixConstants.SOH, startPos)) != -1)
            {
                string tuple = Encoding.ASCII.GetString(data, startPos, delimPos - startPos);
                startPos = delimPos + delimLen;
                string[] tags = tuple.Split('=');
                // Segments that don't split into exactly two parts are dropped, such as the empty
                // one between two adjacent SOH bytes or a value containing '='.
                if (tags.Length == 2)
                {
                    msg.AddTuple(tuple);
                }
            }

            // Bytes after the last SOH still form a field, so "35=A<SOH>49=X" with no trailing SOH
            // yields two fields.
            if (startPos < data.Length)
            {
                string tuple = Encoding.ASCII.GetString(data, startPos, data.Length - startPos);
                string[] tags = tuple.Split('=');
                if (tags.Length == 2)
                {
                    msg.AddTuple(tuple);
                }
            }

            return msg;
        }
    }
}
