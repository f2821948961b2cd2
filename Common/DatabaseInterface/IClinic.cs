using System;
using System.ComponentModel;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>The clinic (or company) the database belongs to.</summary>
    public interface IClinic : IPropertyCollection, INotifyPropertyChanged
    {
        int Id { get; }
        Guid UniqueId { get; set; }
        DateTime CreateDate { get; set; }
        string Name { get; set; }
        string Address { get; set; }
        string Address2 { get; set; }
        string ZipCode { get; set; }
        string City { get; set; }
        string State { get; set; }
        string County { get; set; }
        string Fax { get; set; }
        IImage Image { get; set; }
        void Save();
    }
}
