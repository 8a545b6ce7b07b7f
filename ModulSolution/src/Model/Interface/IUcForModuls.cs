using BelbeNor.Models;

namespace ModulSolution.Model.Interface
{
/// <summary>
/// Описывает методы для модулей
/// </summary>
    public interface IUcForModuls
    {
        /// <summary>
        /// Обновление инструмента для тестирования робота.
        /// </summary>
        /// <param name="symbolDetail"></param>
        void UpdateSymbolTest(ISymbolDetailModel symbolDetail);
    }
}
