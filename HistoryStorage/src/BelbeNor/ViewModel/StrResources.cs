namespace BelbeNor.ViewModel.Service
{
    /// <summary>
    /// Тексты сообщений окон хранилища
    /// </summary>
    public static class StrResources
    {
        public const string Note = "Внимание";

        public const string EnterScenaries = "Укажите имя сценария, инструмент, источник и файл";

        public const string SelectSecurity = "Выберите инструменты";
    }
}

namespace BelbeNor.ViewModel.ViewModel
{
    // A namespace exists only while it holds a type.
    internal static class NamespaceMarker { }
}
