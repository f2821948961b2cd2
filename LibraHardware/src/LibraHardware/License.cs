/*
 * Answers license queries, and sets or reads license keys, by sending commands to the device
 * through the channel assigned to Communication. When that channel is a SimulatedCommunication,
 * every check passes and the key reads as an empty string. SetLicenseKey and GetLicenseKey send
 * the module recorded by the last plain IsLicensed query, so a query should come first; before any
 * query, InvalidModule is sent.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ZALNERO.Common.License;
using ZALNERO.Common.License.Enumerators;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Common.StandardCommunication.Tools;
using Seldavex.Common.HardwareTools.Auxillary;

namespace ZALNERO.Libra.Common.LibraHardware {
    /// <summary>
    /// Libra's license implemention
    /// </summary>
    internal class License : ILicense {
        private IStandardCommunication comm;

        public IStandardCommunication Communication {
            set { comm = value; }
        }

        public bool IsLicensed(Types module, Types features) {
            if (comm is SimulatedCommunication) {
                return true;
            }
            // Features from License through SoftwareDemo are sent as SetLicense, features first
            // and then module, and do not update lastModule. All other features use GetLicense
            // with module first. In both cases the reply's first Int16 must equal 1.
            if (features >= Types.License && features <= Types.SoftwareDemo) {
                var controlParameters = new Parameters();

                controlParameters.Write((UInt16)features);
                controlParameters.Write((UInt16)module);

                comm.SendCommand((ushort)Command.SetLicense, ref controlParameters);

                return (controlParameters.ReadInt16() == 1);
            }

            lastModule = module;

            var parameters = new Parameters();

            parameters.Write((UInt16)module);
            parameters.Write((UInt16)features);

            comm.SendCommand((ushort)Command.GetLicense, ref parameters);

            return (parameters.ReadInt16() == 1);
        }

        public bool SetLicenseKey(string licenseKey) {
            if (comm is SimulatedCommunication) {
                return true;
            }

            var stream = new MemoryStream(32);

            // ASCII encoding turns non-ASCII characters into '?'. SetLength pads with zero bytes
            // or cuts to exactly 32, so a 20-character key is sent as 20 bytes plus 12 zeros.
            var data = Encoding.ASCII.GetBytes(licenseKey);
            stream.Write(data, 0, data.Length);
            stream.SetLength(32);
            stream.Position = 0;

            var parameters = new Parameters();
            parameters.Write((UInt16)lastModule);

            comm.SendCommand((ushort)Command.SetLicenseKey, ref parameters, stream, 32);

            return (parameters.ReadInt16() == 1);
        }

        public string GetLicenseKey() {
            if (comm is SimulatedCommunication) {
                return "";
            }

            var stream = new MemoryStream(32);

            var parameters = new Parameters();
            parameters.Write((UInt16)lastModule);

            comm.SendCommand((ushort)Command.GetLicenseKey, ref parameters, stream);

            // GetBuffer returns the whole internal buffer, not just the reply length, so unused
            // bytes decode as NUL characters.
            return Encoding.ASCII.GetString(stream.GetBuffer());
        }

        public bool IsLicensedGeneral(GeneralTypes module, GeneralTypes features) {
            return IsLicensed(ConvertLicense(module), ConvertLicense(features));
        }

        /// <summary>
        /// Converts the general's types to this specific hardware types
        /// </summary>
        /// <param name="generalType">The general type to convert</param>
        /// <returns>Equivalent type</returns>
        private static Types ConvertLicense(GeneralTypes generalType) {
            switch (generalType) {
                // Invalid, None and PidP3 map to default(Types), not to InvalidModule.
                case GeneralTypes.Invalid:
                    return default(Types);
                case GeneralTypes.None:
                    return default(Types);
                case GeneralTypes.PidP3:
                    return default(Types);
                default:
                    // Picks the first Types name that equals the general name after 'Libra' is
                    // removed, compared case-insensitively. No match gives InvalidModule.
                    Types? type = (from s in Enum.GetNames(typeof(Types)) where s.Replace("Libra", "").ToLower(CultureInfo.InvariantCulture) == generalType.ToString().ToLower(CultureInfo.InvariantCulture) select (Types?)(Types)Enum.Parse(typeof(Types), s)).FirstOrDefault();
                    return type ?? Types.InvalidModule;
            }
        }

        /// <summary>
        /// Module sent by the key methods; set only by the GetLicense path of IsLicensed.
        /// </summary>
        private Types lastModule = Types.InvalidModule;
    }
}
