/*
 * Splits raw IPv4 packets read from a stream, and the UDP datagrams they carry, into header and
 * payload byte arrays. Ip.Parse reads exactly one packet and returns null at end of stream or on
 * an impossible length. Udp.Parse then works on the Ip payload.
 */
using System;
using System.Linq;
using System.IO;

namespace CyleVia.UdpIp
{
    public class Ip
    {
        byte[] _header;
        byte[] _data;

        public byte[] Header
        {
            get
            {
                return _header;
            }
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked, so this loops until count bytes arrive.
        /// It returns false if the stream ends first.
        /// </summary>
        private static bool ReadFully(Stream s, byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int n = s.Read(buf, offset, count);
                if (n <= 0) return false;
                offset += n;
                count -= n;
            }
            return true;
        }

        public static Ip Parse(Stream ist)
        {
            Ip ip = new Ip();

            int b1 = ist.ReadByte();
            if (b1 == -1) return null;

            int tipVer = b1;

            int version = (byte)((tipVer & 0xF0) >> 4);
            // Header length is counted in 32-bit words, so a first byte of 0x45 gives 5, a 20-byte
            // header.
            int ihl = (byte)((tipVer & 0x0F));

            if (ihl < 5)
                return null;

            ip._header = new byte[ihl * 4];
            ip._header[0] = (byte)b1;

            if(!ReadFully(ist, ip._header, 1, ip._header.Length - 1))
                return null;

            // The total length is big-endian and covers header and payload: 48 with a 20-byte
            // header leaves 28 data bytes.
            int packetLength = ip._header[2] << 8;
            packetLength +=ip._header[3]; 

            int dataLength = packetLength - ip._header.Length;
            if (dataLength < 0)
                return null;
            ip._data=new byte[dataLength];

            if(!ReadFully(ist, ip._data, 0, ip._data.Length))
                return null;

            return ip;
        }
    }

    public class Udp
    {
        byte[] _header;
        byte[] _data;

        public byte[] Header
        {
            get
            {
                return _header;
            }
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }
        }

        public static Udp Parse(byte[] ipdata)
        {
            Udp udp = new Udp();

            int dataLength = 0;
            udp._header = new byte[8];

            Array.Copy(ipdata, udp._header, Math.Min(ipdata.Length, udp._header.Length));

            // The UDP length field also counts its own 8-byte header. The payload is clamped
            // between 0 and the bytes present, so a length of 28 with 30 bytes given yields 20.
            dataLength = ((udp._header[4] << 8) + udp._header[5]) - udp._header.Length;
            dataLength = Math.Max(0, Math.Min(dataLength, ipdata.Length - udp._header.Length));

            udp._data = new byte[dataLength];
            Array.Copy(ipdata, udp._header.Length, udp._data, 0, dataLength);
            return udp;
        }
    }

}
