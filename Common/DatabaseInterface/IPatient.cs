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
        Guid UniqueId { get; set; }
        DateTime CreateDate { get; set; }
        bool? Active { get; set; }
        string Initials { get; set; }
        IImage Image { get; set; }

        /// <summary>The patient's sessions.</summary>
        IEnumerable<ISession> Sessions { get; }

        /// <summary>The session selected for the patient.</summary>
        ISession SelectedSession { get; set; }

        /// <summary>Raised when the list of sessions changes.</summary>
        event Action SessionsChanged;

        /// <summary>Creates a new item belonging to the patient, e.g. an <see cref="ISession"/>.</summary>
        T GetInstance<T>() where T : class;

        void Delete();
    }
}
