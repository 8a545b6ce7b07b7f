// Пространства имён, которые части подключают, не беря из них ни одного типа:
// в сборке пространство имён есть, лишь пока в нём есть тип.
namespace StyleAndControls.MessageBoxShow { internal static class NamespaceMarker { } }
namespace StyleAndControls.Views.Alerts { internal static class NamespaceMarker { } }
namespace StyleAndControls.Event { internal static class NamespaceMarker { } }
namespace StyleAndControls.ViewModel { internal static class NamespaceMarker { } }
namespace StyleAndControls.Messages { internal static class NamespaceMarker { } }
namespace StyleAndControls.Message { internal static class NamespaceMarker { } }
namespace StyleAndControls.Enum { internal static class NamespaceMarker { } }
namespace StyleAndControls.WindowsScript { internal static class NamespaceMarker { } }
namespace StyleAndControls.Model { internal static class NamespaceMarker { } }
namespace StyleAndControls.Timer { internal static class NamespaceMarker { } }
namespace StyleAndControls.DesktopWindow.General { internal static class NamespaceMarker { } }
namespace StyleAndControls.Components.ViewModels { internal static class NamespaceMarker { } }
namespace StyleAndControls.Dialogs { internal static class NamespaceMarker { } }
