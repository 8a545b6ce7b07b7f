// Пространства имён, которые файлы модуля подключают, не беря из них ни одного типа:
// в сборке пространство имён есть, лишь пока в нём есть тип.
namespace BelbeNor.Logic { internal static class NamespaceMarker { } }
namespace ModulRebalance.ModelData { internal static class NamespaceMarker { } }
namespace ModulRebalance.ViewModel.StatisticMoney { internal static class NamespaceMarker { } }
