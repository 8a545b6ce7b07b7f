using ru.micexrts.cgate.message;

namespace plaza2
{
    public static class Plaza2Helper
    {
        /// <summary>
        /// Значение поля сообщения как число
        /// </summary>
        public static double GetDoubleValue(StreamDataMessage mes, int index)
        {
            return mes.GetDouble(index);
        }
    }
}
