/*
 * Turns FIX messages into FAST bytes and back, using templates read from XML. LoadXml builds the
 * template list. Encode picks a template by name, and Decode picks one by the id that follows the
 * presence map. The chosen template then runs its operators in order. A datagram holding several
 * messages is read by calling Decode(buffer, offset, count) once and then alternating
 * MarkOfMessages and Next, which share the buffer, position and end fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;
using CyleVia.Model;
using CyleVia.Coding.Operators;

namespace CyleVia.Coding
{
    public class Fast
    {
        /// <summary>
        /// Null until a load method runs, and each load replaces the whole list.
        /// </summary>
        private List<FastTemplate> _tpls;

        public List<FastTemplate> Tpls
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tpls; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadFromXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            LoadXml(doc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadFromFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            LoadXml(doc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IOperator ParseOperator(XmlElement xtag)
        {
            // Maps an element name to its operator. Any other name returns null, and LoadXml
            // leaves such elements out of the template.
            switch (xtag.Name)
            {
                case "copy":
                    {
                        return new CopyOperator(xtag);
                    }
                case "const":
                    {
                        return new ConstantOperator(xtag);
                    }
                case "default":
                    {
                        return new DefaultOperator(xtag);
                    }
                case "increment":
                    {
                        return new IncrementOperator(xtag);
                    }
                case "delta":
                    {
                        return new DeltaOperator(xtag);
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadXml(XmlDocument doc)
        {
            // A new list is made on every call, so loading again drops the templates of earlier
            // loads.
            _tpls = new List<FastTemplate>();
            // A root <template> element is the only template; otherwise each element under the
            // root is read as one template. Other node types are skipped.
            XmlElement root = doc.DocumentElement;
            foreach (XmlElement xitem in root.Name == "template"
                ? new[] { root } : root.ChildNodes.OfType<XmlElement>().ToArray())
            {
                FastTemplate item = new FastTemplate();

                item.Name = xitem.GetAttribute("name");
                // The id attribute must hold an integer; Decode matches the id read from a message
                // against it.
                item.Id = Convert.ToInt32(xitem.GetAttribute("id"));

                // Operators are kept in document order, which is the order Encode and Decode
                // handle the fields in.
                foreach (XmlElement xtag in xitem.ChildNodes)
                {
                    IOperator oper = ParseOperator(xtag);
                    if (oper != null)
                    {
                        item.Items.Add(oper);
                    }
                }
                _tpls.Add(item);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Encode(string templateName, FixMessage msg)
        {
            // When several templates share a name, the first loaded is used. With no match, tpl[0]
            // throws ArgumentOutOfRangeException.
            var tpl = (from tt in _tpls where tt.Name == templateName select tt).ToList<FastTemplate>();
            var pmap = new PresenseMap();
            pmap.InitiateWriting();
            var ms = new MemoryStream();
            // The id is written as a stop-bit unsigned integer; for example, id 5 becomes the
            // single byte 0x85.
            IntCoder.Encode(ms, (ulong)tpl[0].Id);
            tpl[0].Encode(msg, 0, ms);
            // Each field with a presence bit sets it, in template order, when the message carries
            // the field; otherwise the decoder takes the previous or initial value.
            foreach (var oper in tpl[0].Items.OfType<BaseOperator>().Where(o => o.IsPMapBitExist()))
            {
                if (msg.GetValue(oper.Tag) != null)
                    pmap.SetNextBit();
                else
                    pmap.ResetNextBit();
            }
            // The map bits are only known after the loop, so the body waits in ms and is copied in
            // after the map. The result is presence map, then template id, then field bytes.
            using (var ms2 = new MemoryStream())
            {
                pmap.Write(ms2);
                var b = ms.ToArray();
                ms2.Write(b, 0, b.Length);
                return ms2.ToArray();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FixMessage Decode(byte[] fast)
        {
            int offset = 0;
            return Decode(fast, ref offset);
        }

        /// <summary>
        /// Decodes the message at offset and moves offset past it.
        /// </summary>
        private FixMessage Decode(byte[] fast, ref int offset)
        {
            var pmap = new PresenseMap();
            // Init reads map bytes up to the one with the stop bit and returns the offset just
            // past them.
            offset = pmap.Init(fast, offset);
            // The stream's Position after reading tells how many bytes the id took.
            var idStream = new MemoryStream(fast, offset, fast.Length - offset);
            var templateId = (int)IntCoder.Decode(idStream);
            offset += (int)idStream.Position;
            // Takes the first template with that id; an unknown id makes [0] throw.
            var tpl = (from tt in _tpls where tt.Id == templateId select tt).ToList()[0];
            FixMessage msg = new FixMessage { UsedFastTplID = templateId };
            // The operators consume the fields and return the offset after the message, which
            // reaches the caller through ref offset.
            offset = tpl.Decode(fast, offset, pmap, msg);
            return msg;
        }

        /// <summary>
        /// This datagram state is set by the Decode overload below and advanced by MarkOfMessages
        /// and Next. _end is one past the last byte.
        /// </summary>
        private byte[] _buffer;
        private int _position;
        private int _end;

        /// <summary>
        /// Takes a datagram of the feed: messages that each follow their 4-byte sequence number.
        /// </summary>
        public void Decode(byte[] buffer, int offset, int count)
        {
            _buffer = buffer;
            _position = offset;
            _end = offset + count;
        }

        /// <summary>
        /// Reads the sequence number of the next message of the datagram; false when none is left.
        /// </summary>
        public bool MarkOfMessages(out ulong msgId)
        {
            msgId = 0;
            // More than 4 bytes must remain, so a sequence number with no message bytes after it
            // also ends the datagram. This also returns false before any datagram has been given.
            if (_buffer == null || _end - _position <= 4)
                return false;
            // BitConverter reads the four bytes in the machine's byte order.
            msgId = BitConverter.ToUInt32(_buffer, _position);
            _position += 4;
            return true;
        }

        /// <summary>
        /// The next message of the datagram.
        /// </summary>
        public FixMessage Next()
        {
            // Decodes at _position and moves it past the message, ready for the next
            // MarkOfMessages.
            return Decode(_buffer, ref _position);
        }
    }
}
