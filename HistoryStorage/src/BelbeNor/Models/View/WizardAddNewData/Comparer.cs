namespace BelbeNor.Models.View.WizardAddNewData.Comparer
{
    // A namespace exists only while it holds a type.
    internal static class NamespaceMarker { }
}
