/*
 * Declares licence checks and key storage for a hardware, with module and features given as
 * general licence values.
 */
using ZALNERO.Common.License.Enumerators;

namespace ZALNERO.Common.License
{
    /// <summary>The licences stored in the hardware.</summary>
    public interface ILicense
    {
        bool IsLicensedGeneral(GeneralTypes module, GeneralTypes features);
        bool SetLicenseKey(string licenseKey);
        string GetLicenseKey();
    }
}
