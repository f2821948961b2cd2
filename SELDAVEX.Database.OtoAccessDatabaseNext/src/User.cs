/*
 * Holds an examiner's name and initials behind the IExaminer interface, and nothing more. Name and
 * Initials read and write private fields, and PropertyExists answers false for every name. Every
 * other property, the indexer, GetPropertyType, Save and Delete throw NotImplementedException.
 * Code that receives a User may therefore touch only Name, Initials, PropertyExists and the
 * PropertyChanged event.
 */
namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    using System;
    using System.Collections.Generic;
    using Common.DatabaseInterface;

    /// <summary>
    /// Unlike Examiner, this type does not derive from EternalMarshalByRefObject.
    /// </summary>
    class User : IExaminer
    {
        /// <summary>
        /// Even reading PropertyNames throws, so code that lists property names before browsing
        /// them cannot be used with a User.
        /// </summary>
        public IEnumerable<string> PropertyNames => throw new NotImplementedException();

        public object this[string propertyName] { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// Returns false for every name, which agrees with the indexer and GetPropertyType, since
        /// both throw for any name.
        /// </summary>
        public bool PropertyExists(string propertyName)
        {
            return false;
        }

        public Type GetPropertyType(string propertyName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Declared to satisfy the interface but never raised, so setting Name or Initials notifies
        /// no subscriber.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reading Id throws, so a User cannot be looked up or compared by database id.
        /// </summary>
        public int Id => throw new NotImplementedException();

        public Guid UniqueId { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// A plain backing field with no validation. Null and empty values are stored as given, and
        /// both fields start out null.
        /// </summary>
        private string name;
        public string Name { get => this.name; set => name = value; }
        private string initials;
        public string Initials { get => this.initials; set => initials = value; }
        public DateTime CreateDate { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool IsEnabled { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string UserName { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Pid { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Title { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Department { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public DateTime UpdateDate { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Address { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Address2 { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string State { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string County { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string City { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string ZipCode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int CountryId { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// Country has no setter, but reading it still throws like the other members.
        /// </summary>
        public string Country => throw new NotImplementedException();
        public string WorkMobile { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string WorkPhone { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string WorkPhoneDirect { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string WorkEmail { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Telephone { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Fax { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Email { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool IsEvaluator { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string XmlInfo { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Remarks { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public SELDAVEX.Common.DatabaseInterface.IImage Image { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// Clinic and Sessions are read-only and throw on read, so navigating from a User to
        /// related records fails.
        /// </summary>
        public SELDAVEX.Common.DatabaseInterface.IClinic Clinic => throw new NotImplementedException();
        public IEnumerable<SELDAVEX.Common.DatabaseInterface.ISession> Sessions => throw new NotImplementedException();
        /// <summary>
        /// Save and Delete only throw, so a User is never written to or removed from any store
        /// through this type.
        /// </summary>
        public void Save() => throw new NotImplementedException();
        public void Delete() => throw new NotImplementedException();
    }
}
