/*
 * Describes an examiner record whose properties can also be read and written by name, with changes
 * announced through PropertyChanged.
 */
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
        IImage Image { get; set; }
        /// <summary>
        /// The sessions are only exposed as a read-only sequence; there is no way to add them
        /// through it.
        /// </summary>
        IEnumerable<ISession> Sessions { get; }
        void Delete();
    }
}
