using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>A patient with the sessions of tests stored for him.</summary>
    public interface IPatient : IPropertyCollection, INotifyPropertyChanged
    {
        int Id { get; }
        string FirstName { get; set; }
        string LastName { get; set; }
        DateTime BirthDate { get; set; }
        Gender Gender { get; set; }
        string Address { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string ZipCode { get; set; }
        string County { get; set; }
        Guid UniqueId { get; set; }
        DateTime CreateDate { get; set; }
        bool? Active { get; set; }
        string Email { get; set; }
        string Initials { get; set; }
        string State { get; set; }
        int CountryId { get; set; }
        DateTime UpdateDate { get; set; }
        string Title { get; set; }
        IImage Image { get; set; }
        IClinic Clinic { get; }

        /// <summary>The patient's sessions.</summary>
        IEnumerable<ISession> Sessions { get; }

        /// <summary>The session selected for the patient.</summary>
        ISession SelectedSession { get; set; }

        /// <summary>Raised when the list of sessions changes.</summary>
        event Action SessionsChanged;

        /// <summary>Creates a new item belonging to the patient, e.g. an <see cref="ISession"/>.</summary>
        T GetInstance<T>() where T : class;

        void Save(bool isLogging = true);
        void Delete();
    }
}
