// Stand-in for the OtoAccess host's plug-in base class (ZALNERO.Common.OtoAccessModuleProxyNext.Mint2Adapter.ModuleAdapter):
// a plug-in's loader derives from it and sets mia2Module, which the host then uses to start the module.
namespace ZALNERO.Common.OtoAccessModuleProxyNext.Mint2Adapter
{
    /// <summary>
    /// Base of a module loader that the host creates by reflection.
    /// </summary>
    public class ModuleAdapter
    {
        /// <summary>
        /// The module the loader hands to the host; null when the loader found none.
        /// </summary>
        protected ModuleWrapper mia2Module;

        /// <summary>
        /// The module the host starts.
        /// </summary>
        public ModuleWrapper Module
        {
            get { return this.mia2Module; }
        }
    }
}
