using ConstructorLib.Config;
using ConstructorLib.View.Contorols;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Provider is the single object every helper holds; each helper gets this instance in its
    /// constructor.
    /// </summary>
    public class Provider
    {
        /// <summary>
        /// Основная вкладка, на которой происходит работа
        /// </summary>
        public ConstructorTab ConstTab { get; set; }
        /// <summary>
        /// Sorce and Drop операции для блока в NoSuggestBlockList
        /// </summary>
        public DragAndDrop DnD { get; set; }
        /// <summary>
        /// Операции с выделением блоков
        /// </summary>
        public MouseSelection MouseSelect { get; set; }
        /// <summary>
        /// Операции для проверки наличия подсказок для добаления элемена в строку
        /// </summary>
        public BlockLanguage BL { get; set; }
        /// <summary>
        /// Объект потом, который следит за наличием подсказок блоков для добавления в строку
        /// </summary>
        public RowSuggestions RowSuggestions { get; set; }

        public Provider(ConstructorTab constTab)
        {
            ConstTab = constTab;
            // RowSuggestions is created before the other helpers so it exists if their
            // constructors reach for it through this Provider.
            RowSuggestions = new RowSuggestions(this);
            DnD = new DragAndDrop(this);
            MouseSelect = new MouseSelection(this);
            BL = new BlockLanguage(this);
        }
    }
}
