// Stands in for the OtoAccess host's stored clinic, kept in memory.
using EternalMarshalByRefObject = SELDAVEX.Common.DatabaseInterface.EternalMarshalByRefObject;
using ZALNERO.Common.MIA2;

namespace ZALNERO.Common.DatabaseScheme
{
    /// <summary>The clinic the database belongs to.</summary>
    public class ClinicRecord : EternalMarshalByRefObject, IClinic
    {
        public int ClinicId { get; set; }
        public string CreateDate { get; set; }
        public string UpdateDate { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string County { get; set; }
        public int CountryId { get; set; }
        public string Telephone { get; set; }
        public string FaxNumber { get; set; }
        public string Email { get; set; }
    }
}
