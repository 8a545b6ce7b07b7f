using System;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
    /// <summary>
    /// One stream of a QSH version 4 file; Read takes the stream's next frame from the file's
    /// reader.
    /// </summary>
    internal abstract class QshStream : IQshStream
    {
        protected readonly DataReader DataReader;

        protected QshStream(StreamType type, DataReader dataReader)
        {
            Type = type;
            DataReader = dataReader;
        }

        public StreamType Type { get; }

        public abstract void Read(DateTime currentTime);
    }
}
