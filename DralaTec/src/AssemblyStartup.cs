/*
 * Its static constructor calls one external routine once, when the class is first used.
 */
using MetadataSupport;
using DralaTec.Model.Interfaces;
using RuntimeSupport;
using DralaTec.Model.OrderAndStopOrderModels;

class AssemblyStartup
{
    static AssemblyStartup()
    {
        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.QZ27eK9Zf();
    }
}
