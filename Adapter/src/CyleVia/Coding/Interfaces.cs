using System.IO;
using CyleVia.Model;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Оператор поля шаблона FAST: пишет и читает поле сообщения, возвращая смещение за ним
    /// </summary>
    public interface IOperator
    {
        int Encode(FixMessage msg, int offset, MemoryStream encoded);

        int Decode(byte[] encoded, int offset, PresenseMap pmap, FixMessage msg);

        void Reset();

        bool IsPMapBitExist();

        bool IsFieldNullable();
    }
}

namespace CyleVia.Coding.Coders
{
    /// <summary>
    /// Кодирование значения поля (item.Current) в байты потока FAST и обратно
    /// </summary>
    public interface ICoder
    {
        int Encode(FastTemplateItem item, Stream ost);

        /// <summary> Читает значение в item.Current и возвращает смещение за ним </summary>
        int Decode(byte[] encoded, int offset, FastTemplateItem item);
    }
}
