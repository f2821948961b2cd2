namespace ZALNERO.SuiteCommon.SuiteCommonLibrary
{
    /// <summary>
    /// How a suite registers itself with Noah.
    /// </summary>
    public class NoahConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoahConfiguration"/> class.
        /// </summary>
        public NoahConfiguration(int noahModuleId, string executable, string logofile, string executableNoah3Server)
        {
            this.NoahModuleId = noahModuleId;
            this.Executable = executable;
            this.Logofile = logofile;
            this.ExecutableNoah3Server = executableNoah3Server;
        }

        /// <summary>Manufacturer id in the upper 16 bits, the module's id in the lower 16.</summary>
        public int NoahModuleId { get; }

        /// <summary>The suite's exe, relative to its folder.</summary>
        public string Executable { get; }

        /// <summary>The module button DLL with the logo, relative to the suite's folder.</summary>
        public string Logofile { get; }

        /// <summary>The Noah 3 registration server, relative to the suite's folder.</summary>
        public string ExecutableNoah3Server { get; }
    }
}
