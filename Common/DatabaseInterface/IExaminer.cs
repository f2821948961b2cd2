using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>A person performing hearing tests.</summary>
    public interface IExaminer : IPropertyCollection, INotifyPropertyChanged
    {
        int Id { get; }
        Guid UniqueId { get; set; }
        string Name { get; set; }
        string Initials { get; set; }
        DateTime CreateDate { get; set; }
        bool IsEnabled { get; set; }
        string Pid { get; set; }
        string Title { get; set; }
        DateTime UpdateDate { get; set; }
        string Address { get; set; }
        string Address2 { get; set; }
        string State { get; set; }
        string County { get; set; }
        string City { get; set; }
        string ZipCode { get; set; }
        int CountryId { get; set; }
        string Telephone { get; set; }
        string Email { get; set; }
        IImage Image { get; set; }
        IClinic Clinic { get; }
        IEnumerable<ISession> Sessions { get; }
        void Save();
        void Delete();
    }
}
