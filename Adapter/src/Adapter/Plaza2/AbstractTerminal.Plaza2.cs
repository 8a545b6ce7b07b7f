namespace Adapter
{
    public abstract partial class AbstractTerminal
    {
        /// <summary>
        /// Подключение Plaza2 (CGate), если это оно
        /// </summary>
        public Plaza2.Plaza2 CurrentCgate => this as Plaza2.Plaza2;
    }
}
