// Stand-in for the string-hiding runtime that an obfuscator added to the program (its lookup
// classes are not part of the source). The program's strings stay hidden: every lookup returns
// its key as text ("#142"), nothing is decoded, and the start-up hooks do nothing.
namespace HiddenStrings
{
    internal static class Key
    {
        public static string Text(int key) => "#" + key;
    }
}

namespace StringLookup
{
    public static class ResourceStrings
    {
        public static string pZ0Ujplrmx(int key) => HiddenStrings.Key.Text(key);
        public static string GetString(int key) => HiddenStrings.Key.Text(key);
    }
}

namespace fSxStKlmqHyEdGRUYu
{
    public static class m4bpguG5abU260W8Ln
    {
        public static string iAGT7PZUW(int key) => HiddenStrings.Key.Text(key);
        public static void QZ27eK9Zf() { }
    }
}

namespace App.Startup
{
    public static class Bootstrapper
    {
        public static void Warmup() { }
        public static void RegisterInstance(object instance) { }
        public static void InitializeInstance(object instance) { }
    }
}

namespace XI7o9RRkw1I6Plj98o
{
    public static class aiaawKLbNOQOxRpMCf
    {
        public static void uG7sdYVzwsylP() { }
        public static void InitializeLogic(object instance) { }
    }
}

namespace StartupHelpers
{
    public static class Bootstrap2
    {
        public static string lcuRkMbWU7(int key) => HiddenStrings.Key.Text(key);
    }
}

public static class StringResources
{
    public static class Instance
    {
        public static string GetString(int key) => HiddenStrings.Key.Text(key);
    }

    public static class Decoder
    {
        public static string GetString(int key) => HiddenStrings.Key.Text(key);
    }

    public static class xhR7vtXlhLwIkFNbsl
    {
        public static string iAiMFDGUIv(int key) => HiddenStrings.Key.Text(key);
    }
}

namespace ModulSolution.Config
{
    /// <summary>Text by number (the stops module's robot dialog).</summary>
    public static class Config
    {
        public static string GetCodeEts(int key) => HiddenStrings.Key.Text(key);
    }
}

namespace LocalizedStrings
{
    public static class Messages
    {
        public static string GetString(int key) => HiddenStrings.Key.Text(key);
        public static string TdVvQKh4Ar(int key) => HiddenStrings.Key.Text(key);
    }
}

/// <summary>
/// Hidden pieces of the QUIK transaction string (the QUIK connector's order text): each stands
/// as its own name.
/// </summary>
public static class QuikProperyAdapter
{
    public static string Idqfx6NewOrder => "#" + nameof(Idqfx6NewOrder);
    public static string Z8bt3XNewOrder => "#" + nameof(Z8bt3XNewOrder);
    public static string Wwht1UNewOrder => "#" + nameof(Wwht1UNewOrder);
    public static string Ed1vutNewOrder => "#" + nameof(Ed1vutNewOrder);
    public static string Ga6b6JNewOrder => "#" + nameof(Ga6b6JNewOrder);
}
