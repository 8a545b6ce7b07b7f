using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;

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

    /// <summary>
    /// An order of another client (client) sent to the stand-in's server through the connector's library; the server's reply.
    /// </summary>
    public static string NewOrder(Adapter.TransaqConnector.TransaqConnectorClass trCon, string board, string code, string client, char side, double price, int qty)
    {
        return trCon.OConn.SendCommand(string.Format(CultureInfo.InvariantCulture,
            "<command id=\"neworder\"><security><board>{0}</board><seccode>{1}</seccode></security><client>{2}</client>" +
            "<price>{3}</price><quantity>{4}</quantity><buysell>{5}</buysell></command>", board, code, client, price, qty, side));
    }
}
