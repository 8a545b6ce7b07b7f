namespace ConstructorLib.Logic
{
    /// <summary>
    /// Класс, где содержится Id модели "объявление класса" и объявленное в ней имя класса
    /// </summary>
    public class ListClass
    {
        /// <summary>
        /// Id модели "объявление класса"
        /// </summary>
        public string DeclareClassBlockId { get; set; }

        /// <summary>
        /// Объявленное в модели "объявление класса" имя класса
        /// </summary>
        public string ClassName { get; set; }
    }
}
