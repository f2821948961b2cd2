// Stands in for the OtoAccess host's clinic interface, as the database client's Clinic reads it.
namespace ZALNERO.Common.MIA2
{
    /// <summary>The clinic the host's database belongs to; dates are text.</summary>
    public interface IClinic
    {
        int ClinicId { get; }
        string CreateDate { get; }
        string UpdateDate { get; }
        string Name { get; }
        string Address { get; }
        string Address2 { get; }
        string ZipCode { get; }
        string City { get; }
        string State { get; }
        string County { get; }
        int CountryId { get; }
        string Telephone { get; }
        string FaxNumber { get; }
        string Email { get; }
    }
}
