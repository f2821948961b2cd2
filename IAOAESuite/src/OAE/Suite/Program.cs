#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SELDAVEX.Database.NoahDatabaseNext;
using SELDAVEX.Database.NoahDatabaseNext.Interfaces;
using ZALNERO.Libra.Suite.UI;
using ZALNERO.OAE.Suite.Properties;
using ZALNERO.Common.Logic.Tools;
using ZALNERO.SuiteCommon.SuiteCommonLibrary;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Enums;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.ModuleSelection;
using ZALNERO.SuiteCommon.SuiteLogic;
using OAEConfiguration;

#endregion

namespace ZALNERO.OAE.Suite
{
    /// <summary>
    /// Handles the -regserver and -unregserver switches and picks the Noah3 or Noah4 path from the
    /// detected engine version.
    /// </summary>
    public static class NoahRegistrationTools
    {
        #region Public Methods

        #region IsRegistrationRequsted

        /// <summary>
        /// This method determines whether or not a requiest for registration is applicable based on the source data.
        /// </summary>
        /// <param name="args">Array with commandline arguments has to be passed.</param>
        public static bool IsRegistrationRequsted(string[] args)
        {
            // Only the first argument is inspected, case-insensitively; an empty array yields
            // false.
            return IsNoahRegistrationRequested(args) || IsNoahDeregistratinRequested(args);
        }

        #endregion

        #region Register

        /// <summary>
        /// This method attempts to register the instance of Noah against the module
        /// based on the module configuration embedded in the suite.
        /// The method determines the type of Noah instance itself. (Noah3 or Noah4)
        /// </summary>
        /// <param name="args">List of options passed to Noah.</param>
        /// <param name="suiteConfiguration">Configuration to be used for registration.</param>
        /// <returns>True if the registration was succesfull, otherwise false.</returns>
        public static bool Register(string[] args, IConfiguration suiteConfiguration)
        {
            // Registration is tested before deregistration. The result is false when neither
            // switch is given.
            if (IsNoahRegistrationRequested(args))
            {
                INoahVersionInformation noahVersionInformation = VersionInfoFactory.Create();
                Trace.WriteLine( noahVersionInformation.IsNoahEngine3 ? "Noah3 detected" : "Noah4 detected");
                return noahVersionInformation.IsNoahEngine3 ? RegisterNoah3(suiteConfiguration) : RegisterNoah4(suiteConfiguration);
            }

            return IsNoahDeregistratinRequested(args) &&
                   (VersionInfoFactory.Create().IsNoahEngine3 ? DeregisterNoah3(suiteConfiguration) : DeregisterNoah4(suiteConfiguration));
        }

        #endregion

        #endregion

        #region Private Methods

        #region Helpers

        #region BuildSuiteVersion

        /// <summary>
        /// This method builds the suite version, needed for Noah during registration.
        /// </summary>
        /// <param name="suiteConfiguration">Configuration passed to registry.</param>
        private static string BuildSuiteVersion(IConfiguration suiteConfiguration)
        {
            string result;

            // Only Major.Minor.Build is used and Revision is dropped. For 4.2.17 in Beta the
            // result is "4.2.17 BETA"; a state other than Alpha, Beta or ReleaseCandidate adds no
            // suffix.
            result = suiteConfiguration.SuiteVersion.Major.ToString() + "." + suiteConfiguration.SuiteVersion.Minor.ToString() + "." +
                     suiteConfiguration.SuiteVersion.Build.ToString();
            if (suiteConfiguration.DevelopmentState == DevelopmentState.Alpha ) result += " ALPHA";
            if (suiteConfiguration.DevelopmentState == DevelopmentState.Beta) result += " BETA";
            if (suiteConfiguration.DevelopmentState == DevelopmentState.ReleaseCandidate) result += " RC";
            return result;
        }

        #endregion

        #endregion

        #region Noah4

        #region RegisterNoah4

        /// <summary>
        /// Registers against a Noah4 instance.
        /// </summary>
        /// <param name="suiteConfiguration">Configuration to be used for registration.</param>
        private static bool RegisterNoah4(IConfiguration suiteConfiguration)
        {
            bool result = false;

            try
            {
                IModuleRegistration registration = ModuleRegistrationFactory.Create();

                registration.ModuleData.ModuleName = suiteConfiguration.SuiteName;
                // NoahModuleId packs two 16-bit ids: the upper half is the manufacturer and the
                // lower half the module. For 0x00120034 that gives ManufacturerId 0x12 (18) and
                // ManufacturerModuleId 0x34 (52).
                registration.ModuleData.ManufacturerId = (suiteConfiguration.NoahConfiguration.NoahModuleId >> 16) & 0xFFFF;
                registration.ModuleData.ManufacturerModuleId = suiteConfiguration.NoahConfiguration.NoahModuleId & 0xFFFF;
                // Both paths are resolved against the startup folder, so the configured names must
                // be relative to it.
                registration.ModuleData.ExePath = Path.Combine(Application.StartupPath, suiteConfiguration.NoahConfiguration.Executable);
                registration.ModuleData.ButtonDLLPath = Path.Combine(Application.StartupPath, suiteConfiguration.NoahConfiguration.Logofile);
                registration.ModuleData.Version = BuildSuiteVersion(suiteConfiguration);

                result = registration.Register();
            }
            catch (Exception e)
            {
                // Any exception from the factory or the registration leaves the result false and
                // is logged to Trace only.
                Trace.WriteLine("Registration failed sue to; " + e.Message);
            }

            return result;
        }

        #endregion

        #region CreateSupportedRemProtocols

        private static System.Collections.Generic.List<IModuleRegistrationProtocol> CreateSupportedRemProtocols(IModuleRegistration reg)
        {
            System.Collections.Generic.List<IModuleRegistrationDataType> dataTypeFirstItems =
                new System.Collections.Generic.List<IModuleRegistrationDataType>(2);

            dataTypeFirstItems.Add(reg.CreateDateType(100, 2));
            dataTypeFirstItems.Add(reg.CreateDateType(100, 3));

            System.Collections.Generic.List<IModuleRegistrationProtocol> result =
                new System.Collections.Generic.List<IModuleRegistrationProtocol>(1);

            result.Add(reg.CreateProtocol(1, dataTypeFirstItems));

            return result;
        }

        #endregion

        #region CreateSupportedRemDataypes

        private static System.Collections.Generic.List<IModuleRegistrationDataType> CreateSupportedRemDataypes(IModuleRegistration reg)
        {
            System.Collections.Generic.List<IModuleRegistrationDataType> result = new System.Collections.Generic.List<IModuleRegistrationDataType>(3);

            result.Add(reg.CreateDateType(200, 1));
            result.Add(reg.CreateDateType(100, 3));
            result.Add(reg.CreateDateType(100, 4));

            return result;
        }

        #endregion

        #region DeregisterNoah4

        /// <summary>
        /// This method deregisters a suite from a noah instance against Noah 4 using .NET code.
        /// </summary>
        /// <param name="suiteConfiguration">Configuration to be used for registration.</param>
        /// <returns>True if registration was successfull</returns>
        private static bool DeregisterNoah4(IConfiguration suiteConfiguration)
        {
            bool result = false;
            try
            {
                IModuleRegistration registration = ModuleRegistrationFactory.Create();

                // Unregistering identifies the module by the same id split as RegisterNoah4, so
                // the two must stay in step.
                registration.ModuleData.ManufacturerId = (suiteConfiguration.NoahConfiguration.NoahModuleId >> 16) & 0xFFFF;
                registration.ModuleData.ManufacturerModuleId = suiteConfiguration.NoahConfiguration.NoahModuleId & 0xFFFF;

                result = registration.Unregister();
            }
            catch (Exception e)
            {
                Trace.WriteLine("Deregistration failed due to : " + e.Message);
            }

            return result;
        }

        #endregion

        #endregion

        #region Noah3

        #region RegisterNoah3

        /// <summary>
        /// Registers against a Noah3 instance.
        /// </summary>
        /// <param name="suiteConfiguration">Configuration to be used for registration.</param>
        private static bool RegisterNoah3(IConfiguration suiteConfiguration)
        {
            string serverArguments = @"-regserver " + "Titan";
            // The Noah3 server performs the registration in its own process.
            return RunServer(suiteConfiguration.NoahConfiguration.ExecutableNoah3Server, serverArguments);
        }

        #endregion

        #region DeregisterNoah3

        /// <summary>
        /// This method deregisters a suite from a noah instance against Noah 3 using the server.
        /// </summary>
        /// <param name="suiteConfiguration">Configuration to be used for registration.</param>
        /// <returns>True if registration was successfull</returns>
        private static bool DeregisterNoah3(IConfiguration suiteConfiguration)
        {
            string serverArguments = @"-unregserver";
            return RunServer(suiteConfiguration.NoahConfiguration.ExecutableNoah3Server, serverArguments);
        }

        #endregion

        #region RunServer

        /// <summary>
        /// This method allows for the execution of the module registration server.
        /// </summary>
        /// <param name="executable">Executable to run.</param>
        /// <param name="argument">Arguments to be passed.</param>
        /// <returns>True if the server ran and exited with code 0.</returns>
        private static bool RunServer(string executable, string argument)
        {
            try
            {
                //Prefix the executable with the application directory, because we need a fully qualified path
                executable = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), executable);
                // The window is hidden, and WaitForExit below blocks the caller until the server
                // ends.
                using (Process proc = new Process
                               {
                                   StartInfo =
                                   {
                                       FileName = executable,
                                       Arguments = argument,
                                       WindowStyle = ProcessWindowStyle.Hidden
                                   }
                               })
                {
                    // Logging whether the file exists leaves a trace entry before Start throws for a
                    // missing file.
                    Trace.WriteLine(string.Format("Executable \"{0}\" exits : {1}", executable, File.Exists(executable)));
                    proc.Start();
                    Trace.WriteLine("Process started: " + executable);
                    proc.WaitForExit();
                    Trace.WriteLine("Process ended: " + executable);
                    return proc.ExitCode == 0;
                }
            }
            catch (Exception e)
            {
                // Failures are logged and reported as false; nothing is rethrown to the caller.
                Trace.WriteLine("Process failed: " + e.Message);
                return false;
            }
        }

        #endregion

        #endregion

        #region Commandline parsing

        #region IsNoahDeregistratinRequested

        /// <summary>
        /// This method determines whether or nor the user wants to deregister the suite.
        /// </summary>
        /// <param name="arguments">Array of strings with options passed to the software.</param>
        private static bool IsNoahDeregistratinRequested(string[] arguments)
        {
            string option = arguments.Length > 0 ? arguments[0].ToUpper() : "";

            return option.Equals(@"-UNREGSERVER");
        }

        #endregion

        #region IsNoahRegistrationRequested

        /// <summary>
        /// This method determines whether or nor the user wants to register the suite.
        /// </summary>
        /// <param name="arguments">Array of strings with options passed to the software.</param>
        /// <returns>True if registration is required based on the paramters otherwise false.</returns>
        private static bool IsNoahRegistrationRequested(string[] arguments)
        {
            string option = arguments.Length > 0 ? arguments[0].ToUpper() : "";

            return option.Equals(@"-REGSERVER");
        }

        #endregion

        #endregion

        #endregion
    }

    internal static class Program
    {
        #region Main

        /// <summary> 
        /// The main entry point for the application. 
        /// </summary> 
        [STAThread] 
        public static void Main(string[] args) 
        {
            OAEConfiguration.OAEConfiguration suiteConfiguration = new OAEConfiguration.OAEConfiguration();

            // GetProcessesByName includes this process, so a count above one means another
            // instance is already running. This check comes before the registration switches, so a
            // -regserver start while the suite runs is forwarded instead of handled.
            if (Process.GetProcessesByName(suiteConfiguration.SuiteApplicationName).Length > 1) // is there already one instance running ?
            {
                // -> send message to that instance

                int actionId = NoahHelpers.GetNoahActionIdFromCommandLineArguments( Environment.CommandLine);

                // 0xFFFF is HWND_BROADCAST, so the message goes to all top-level windows; the
                // running instance has to recognise windowMessageOAE, and the action id travels in
                // lParam.
                NativeMethods.PostMessage(new IntPtr(0xFFFF), NativeMethods.windowMessageOAE, IntPtr.Zero, (IntPtr) actionId);
                Application.Exit();
                return;
            }
            else
            {
                // -> start UI

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                
                Thread.CurrentThread.Name = "OAE Main UI Thread";

                // Registration runs without creating the main form, and the process then ends.
                if (NoahRegistrationTools.IsRegistrationRequsted(args))
                {
                    NoahRegistrationTools.Register(args, suiteConfiguration);
                }
                else
                {
                    OAEMainForm mainForm = new OAEMainForm(
                        Tools.GetDatabaseType(args),
                        args,
                        suiteConfiguration,
                        new ModuleCreator(),
                        new ModuleUiCreator(),
                        new HardwareCreator(),
                        null, new DefaultModuleSelector());

                    // The form can mark itself Closing during construction; in that case neither
                    // Initialize nor the message loop runs.
                    if (mainForm.Closing == false)
                    {
                        mainForm.Initialize();

                        Application.Run(mainForm);
                    }

                    // Runs after the message loop returns or when it was skipped, but not on the
                    // registration path.
                    AutoDispose.Cleanup();
                }
            }
        }

        #endregion
    }
}
