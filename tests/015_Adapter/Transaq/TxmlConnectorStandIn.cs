using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Builds the native stand-in stubs/txmlconnector for the test run next to the loaded Adapter.dll,
/// where Mono looks for the library.
/// </summary>
internal static class TxmlConnectorStandIn
{
    private static bool _built;

    public static void Build()
    {
        if (_built || Environment.OSVersion.Platform == PlatformID.Win32NT) return;
        var dir = Path.GetDirectoryName(typeof(Adapter.TransaqConnector.TransaqConnectorClass).Assembly.Location);
        var root = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs", "txmlconnector")))
            root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
        var source = Path.Combine(root, "stubs", "txmlconnector", "txmlconnector.c");
        for (var n = 2; n <= 5; n++)
        {
            var gcc = Process.Start(new ProcessStartInfo("gcc",
                $"-shared -fPIC -o \"{Path.Combine(dir, $"libtxmlconnector64_{n}.so")}\" \"{source}\"") { UseShellExecute = false });
            gcc.WaitForExit();
        }
        _built = true;
    }
}
