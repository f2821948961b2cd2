namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>A database item whose properties can also be read and written by name.</summary>
    public interface IPropertyCollection
    {
        /// <summary>Gets or sets a property by name.</summary>
        object this[string propertyName] { get; set; }
    }
}
