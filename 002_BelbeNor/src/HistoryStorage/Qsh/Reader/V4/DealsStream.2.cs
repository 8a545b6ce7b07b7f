using System;

namespace HistoryStorage.Qsh.Reader.V4
{
    /// <summary>
    /// Raises Handler with recorded trades of the single instrument given by Security.
    /// </summary>
    internal sealed class DealsStream : QshStream, IDealsStream, ISecurityStream, IQshStream
    {
        public event Action<Deal> Handler;

        public Security Security { get; private set; }

        public override void Read (DateTime currentTime)
        {

        }
    }
}
