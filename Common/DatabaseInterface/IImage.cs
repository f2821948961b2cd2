namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>An image stored with a database item.</summary>
    public interface IImage
    {
    }
}
