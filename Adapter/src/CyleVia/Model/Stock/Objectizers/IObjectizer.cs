using System;

namespace CyleVia.Model.Stock.Objectizers
{
    /// <summary>
    /// Разбор сообщения FIX в объект модели
    /// </summary>
    public interface IObjectizer
    {
        Type GetObjectType();

        object ParseObject(FixMessage msg);
    }
}
