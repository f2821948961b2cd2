// Stand-in for the OtoAccess host's module interface assembly (ZALNERO.Common.MIA.IMia); the plug-in only names the
// interface to find its assembly.
namespace ZALNERO.Common.MIA
{
    /// <summary>
    /// Module interface of the host.
    /// </summary>
    public interface IMia
    {
    }
}
