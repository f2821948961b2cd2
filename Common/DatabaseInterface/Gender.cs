namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>The gender of a patient.</summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
