namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    using System;
    using System.Collections.Generic;
    using Common.DatabaseInterface;

    /// <summary>
    /// Represents an psycologist or other person performing a hearing test.
    /// </summary>
    public class Examiner : EternalMarshalByRefObject, IExaminer
    {
        /// <summary>Gets the names of all properties held in this property collection item.</summary>
        public IEnumerable<string> PropertyNames => new string[0];

        /// <summary>Returns true if a property with the name provided as an argument exists.</summary>
        public bool PropertyExists(string propertyName)
        {
            // The dynamic property bag is empty. PropertyNames lists nothing, no name is reported
            // as existing, and the indexer rejects every name.
            return false;
        }

        /// <summary>Gets the property type of a named property.</summary>
        public Type GetPropertyType(string propertyName)
        {
            // Returns null for any name rather than throwing.
            return null;
        }

        /// <summary>Dynamically gets or set a property.</summary>
        public object this[string propertyName]
        {
            // Both get and set throw for every name, so callers must use the typed properties
            // instead.
            get { throw new NotSupportedException("The property is not supported."); }
            set { throw new NotSupportedException("The property is not supported."); }
        }
        /// <summary>The name of the psycologist. Typically the first and last name, but can also be an ID or issue number.</summary>
        public string Name { get; set; }
        /// <summary>The initials of the psycologist.</summary>
        public string Initials { get; set; }
        /// <summary>
        /// Nothing in this class raises PropertyChanged, so changes to the auto-properties below
        /// are not announced.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>The ID of the psycologist in the database that was last assigned when saving to a database.</summary>
        public int Id { get; }
        /// <summary>The unique ID of the psycologist that was assigned, when the object was created.</summary>
        public Guid UniqueId { get; set; }
        /// <summary>The date when the psycologist was added to the database.</summary>
        public DateTime CreateDate { get; set; }
        /// <summary>Marking the psycologist as enabled will make the user appear in lists, e.g. for selection in SimpleHearingTest.</summary>
        public bool IsEnabled { get; set; }
        /// <summary>The username of the equipment user.</summary>
        public string UserName { get; set; }
        /// <summary>The personal id equipment user.</summary>
        public string Pid { get; set; }
        /// <summary>
        /// A free-text title, held only in memory like the other auto-properties.
        /// </summary>
        public string Title { get; set; }
        /// <summary>The department that the psycologist works for.</summary>
        public string Department { get; set; }
        /// <summary>The data when the psycologist was last updated.</summary>
        public DateTime UpdateDate { get; set; }
        /// <summary>The home address street of the psycologist</summary>
        public string Address { get; set; }
        /// <summary>The second home address line of the psycologist</summary>
        public string Address2 { get; set; }
        /// <summary>The state (U.S)</summary>
        public string State { get; set; }
        /// <summary>The county</summary>
        public string County { get; set; }
        /// <summary>The home address city of the psycologist</summary>
        public string City { get; set; }
        /// <summary>The home address zip code of the psycologist</summary>
        public string ZipCode { get; set; }
        /// <summary>The country of the residence of the psycologist</summary>
        public int CountryId { get; set; }
        /// <summary>
        /// Country has no setter and nothing here assigns it, so it stays null. CountryId is set
        /// separately and does not affect it.
        /// </summary>
        public string Country { get; }
        /// <summary>The work mobile/cell phone number of the psycologist</summary>
        public string WorkMobile { get; set; }
        /// <summary>The work (landline) phone number of the psycologist</summary>
        public string WorkPhone { get; set; }
        /// <summary>The direct work (landline) phone number of the psycologist</summary>
        public string WorkPhoneDirect { get; set; }
        /// <summary>The work (e-mail) address of the psycologist</summary>
        public string WorkEmail { get; set; }
        /// <summary>The telephone number of the psycologist</summary>
        public string Telephone { get; set; }
        /// <summary>The fax number of the psycologist</summary>
        public string Fax { get; set; }
        /// <summary>The e-mail address of the psycologist</summary>
        public string Email { get; set; }
        /// <summary>Specified if the user is the person performing the measurement and saving it in the database.</summary>
        public bool IsEvaluator { get; set; }
        /// <summary>Optional xml info stored with the psycologist</summary>
        public string XmlInfo { get; set; }
        /// <summary>User remarks for the psycologist</summary>
        public string Remarks { get; set; }
        /// <summary>
        /// Clinic and Sessions below have no setter and are never assigned here, so they are always
        /// null.
        /// </summary>
        public IImage Image { get; set; }
        /// <summary>The clinic (or company etc) of the psycologist was last saved for</summary>
        public IClinic Clinic { get; }
        /// <summary>Gets the client test sessions for all test made using this psycologist.</summary>
        public IEnumerable<ISession> Sessions { get; }
        /// <summary>
        /// Save and Delete both throw NotSupportedException, so values set on an examiner stay in
        /// memory and are never persisted.
        /// </summary>
        public void Save() => throw new NotSupportedException("Save is not supported.");
        public void Delete() => throw new NotSupportedException("Delete is not supported.");
    }
}
