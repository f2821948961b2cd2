/*
 * Describes the clinic record; its properties can also be read and written by name through the
 * inherited indexer.
 */
using System;
using System.ComponentModel;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>The clinic (or company) the database belongs to.</summary>
    public interface IClinic : IPropertyCollection, INotifyPropertyChanged
    {
        /// <summary>
        /// The Id is read-only here, unlike UniqueId, which callers may set.
        /// </summary>
        int Id { get; }
        Guid UniqueId { get; set; }
        DateTime CreateDate { get; set; }
        string Name { get; set; }
        string Fax { get; set; }
        IImage Image { get; set; }
    }
}
