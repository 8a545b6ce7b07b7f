// Stand-in for DevExpress.XtraSplashScreen and namespaces the program imports without using anything from them.
namespace DevExpress.XtraSplashScreen
{
    /// <summary>The wait form's manager; no wait form is shown, the description is only kept.</summary>
    public class SplashScreenManager
    {
        public static SplashScreenManager Default { get; } = new SplashScreenManager();

        internal string WaitFormDescription { get; private set; }

        public void SetWaitFormDescription(string description) => WaitFormDescription = description;
    }
}

// A namespace exists only while it holds a type.
namespace DevExpress.Data { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.CodedUISupport { internal static class NamespaceMarker { } }
