// Stands in for the OtoAccess host's logged-in user, whom the database client shows as the examiner.
namespace ZALNERO.Common.MIA2
{
    /// <summary>The user logged in to the host.</summary>
    public interface IUser
    {
        string Name { get; }
        string Initials { get; }
    }
}
