using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using HistoryStorage.Qsh.Reader.V4;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader
{
    /// <summary>
    /// A QSH version 4 file, plain or packed with gzip: the header, one stream per instrument and
    /// data type, then the frames of all streams in time order.
    /// </summary>
    public sealed class FileStreamSecurity : IDisposable
    {
        private const string Prefix = "QScalp History Data";

        private readonly DataReader _dataReader;
        private readonly List<QshStream> _streams = new List<QshStream>();
        private readonly DataFile _data;
        private long _lastMilliseconds;

        public FileStreamSecurity(Stream stream)
        {
            var signature = new byte[2];
            stream.Read(signature, 0, 2);
            stream.Position = 0;
            if (signature[0] == 0x1F && signature[1] == 0x8B)
                stream = new GZipStream(stream, CompressionMode.Decompress);

            _dataReader = new DataReader(stream);
            if (Encoding.ASCII.GetString(_dataReader.ReadBytes(Prefix.Length)) != Prefix)
                throw new FormatException("Not a QSH file");
            int version = _dataReader.ReadByte();
            if (version != 4)
                throw new NotSupportedException("QSH version " + version + " is not supported");

            _data = new DataFile(_dataReader.ReadString(), _dataReader.ReadString(), new DateTime(_dataReader.ReadInt64()));
            _lastMilliseconds = _data.RecDateTime.Ticks / TimeSpan.TicksPerMillisecond;

            int count = _dataReader.ReadByte();
            for (int i = 0; i < count; i++)
            {
                var type = (StreamType)_dataReader.ReadByte();
                switch (type)
                {
                    case StreamType.Quotes:
                        var quotes = new QuotesStream(_dataReader);
                        quotes.Handler += q => _data.AddQuotes(quotes.Security, new List<Quote>(q));
                        _streams.Add(quotes);
                        break;
                    case StreamType.Deals:
                        var deals = new DealsStream(_dataReader);
                        deals.Handler += deal => _data.AddDeal(deals.Security, deal);
                        _streams.Add(deals);
                        break;
                    case StreamType.OrdLog:
                        var ordLog = new OrdLogStream(_dataReader);
                        ordLog.Handler += order => _data.AddOrder(ordLog.Security, order);
                        _streams.Add(ordLog);
                        break;
                    default:
                        throw new NotSupportedException("QSH stream " + type + " is not supported");
                }
            }
        }

        /// <summary>
        /// Each frame starts with its time, growing in milliseconds, and, when the file has more
        /// than one stream, the stream's index.
        /// </summary>
        public DataFile ReadToEnd()
        {
            while (true)
            {
                try
                {
                    _lastMilliseconds = _dataReader.ReadGrowing(_lastMilliseconds);
                }
                catch (EndOfStreamException)
                {
                    return _data;
                }
                var stream = _streams[_streams.Count > 1 ? _dataReader.ReadByte() : 0];
                stream.Read(new DateTime(_lastMilliseconds * TimeSpan.TicksPerMillisecond));
            }
        }

        public void Dispose()
        {
            _dataReader.Dispose();
        }
    }
}
