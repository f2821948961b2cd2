/*
 * Adapts a ZALNERO client record to the IPatient interface, so reads and most personal-data writes
 * go straight to the wrapped client. Each forwarded setter assigns one field and calls
 * stdClient.Save at once, so setting five fields causes five saves. Test sessions are loaded from
 * the client into a cached list on first read. The client's SessionListUpdated event drops that
 * cache through FireSessionsChanged, which then raises SessionsChanged unless LockEvents is set on
 * the database. Members with no client counterpart are plain auto-properties held only in this
 * object.
 */
namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.DatabaseInterface;

    /// <summary>
    /// Represents the patient making the tests and having the results stored in the database.
    /// </summary>
    class Patient : EternalMarshalByRefObject, IPatient
    {
        /// <summary>
        /// Consulted only for LockEvents, to decide whether session-list updates are passed on to
        /// SessionsChanged listeners.
        /// </summary>
        readonly OtoAccessDatabase database;
        readonly ZALNERO.Common.DatabaseInterface.IClient stdClient;

        public Patient(OtoAccessDatabase database, ZALNERO.Common.DatabaseInterface.IClient stdClient)
        {
            this.database = database;
            this.stdClient = stdClient;
            // Through this handler the client holds a reference to this patient. A null stdClient
            // throws NullReferenceException here, after both fields have been set.
            this.stdClient.SessionListUpdated += FireSessionsChanged;
        }

        /// <summary>
        /// The only two names recognised by the indexer, PropertyExists and GetPropertyType.
        /// Matching is exact and case-sensitive.
        /// </summary>
        public IEnumerable<string> PropertyNames => new[] { "Id", "EditAllowed" };

        public object this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case "Id":
                        // The dynamic "Id" is the social security number string, not the int Id
                        // property.
                        return SocialSecurityNumber;
                    case "EditAllowed":
                        // Always true on read. The setter has no case for "EditAllowed", so
                        // assigning it throws NotSupportedException.
                        return true;
                }
                throw new NotSupportedException("The property is not supported.");
            }
            set
            {
                switch (propertyName)
                {
                    case "Id":
                        // The cast accepts a string or null and throws InvalidCastException for
                        // any other type. The assignment goes through the SocialSecurityNumber
                        // setter, so it also saves the client.
                        SocialSecurityNumber = (string)value;
                        return;
                }
                throw new NotSupportedException($"Property {propertyName} can not be set.");
            }
        }

        public bool PropertyExists(string propertyName)
        {
            return PropertyNames.Any(t => t == propertyName);
        }

        public Type GetPropertyType(string propertyName)
        {
            switch (propertyName)
            {
                case "EditAllowed": return typeof(bool);
                // nameof(Id) is "Id", which matches the string returned by the indexer for that
                // name.
                case nameof(Id): return typeof(string);
            }
            return null;
        }

        public string FirstName
        {
            get { return stdClient.FirstName; }
            // Saves straight after assigning, so an exception from Save surfaces from the property
            // assignment itself.
            set { stdClient.FirstName = value; stdClient.Save(); }
        }

        public string LastName
        {
            get { return stdClient.LastName; }
            set { stdClient.LastName = value; stdClient.Save(); }
        }

        public DateTime BirthDate
        {
            get { return stdClient.BirthDate; }
            set { stdClient.BirthDate = value; stdClient.Save(); }
        }

        public Gender Gender
        {
            get { return stdClient.Gender; }
            set { stdClient.Gender = value; stdClient.Save(); }
        }

        public string Address
        {
            // Address maps to the client's Address1. Below, Phone maps to Telephone1, Mobile to
            // Telephone2 and SocialSecurityNumber to PersonNumber.
            get { return stdClient.Address1; }
            set { stdClient.Address1 = value; stdClient.Save(); }
        }

        public string Address2
        {
            get { return stdClient.Address2; }
            set { stdClient.Address2 = value; stdClient.Save(); }
        }

        public string City
        {
            get { return stdClient.City; }
            set { stdClient.City = value; stdClient.Save(); }
        }

        public string ZipCode
        {
            get { return stdClient.ZipCode; }
            set { stdClient.ZipCode = value; stdClient.Save(); }
        }

        public string County
        {
            get { return stdClient.County; }
            set { stdClient.County = value; stdClient.Save(); }
        }

        public string Phone
        {
            get { return stdClient.Telephone1; }
            set { stdClient.Telephone1 = value; stdClient.Save(); }
        }

        public string Mobile
        {
            get { return stdClient.Telephone2; }
            set { stdClient.Telephone2 = value; stdClient.Save(); }
        }

        public string SocialSecurityNumber
        {
            get { return stdClient.PersonNumber; }
            set { stdClient.PersonNumber = value; stdClient.Save(); }
        }

        public Guid UniqueId
        {
            get { return stdClient.UniqueId; }
            // Assigned values are discarded, here and in CreateDate, because both come from the
            // client.
            set { }
        }

        public DateTime CreateDate
        {
            get { return stdClient.CreateDate; }
            set { }
        }

        /// <summary>
        /// Null means the sessions are not loaded yet. FireSessionsChanged sets it back to null, so
        /// the next read of Sessions reloads them.
        /// </summary>
        List<ISession> sessions;
        /// <summary>
        /// Only ISession is supported, and any other T returns null. Each call loads the stored
        /// sessions if they are not yet cached, asks the client for a new standard-audiometry
        /// session with an empty name and puts it first in the cached list (unless a session list
        /// update has dropped the cache meanwhile, after which the next read loads it too).
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            if (typeof(T) == typeof(ISession))
            {
                _ = Sessions;
                var stdSession = stdClient.NewSession("", ModuleId.StandardAudiometry);
                var session = new Session(this, stdSession);
                sessions?.Insert(0, session);
                return session as T;
            }
            return null;
        }

        /// <summary>
        /// Gets the sessions.
        /// </summary>
        public IEnumerable<SELDAVEX.Common.DatabaseInterface.ISession> Sessions
        {
            get
            {
                // Sessions load on the first read after none are cached. A read gathers them for
                // every ModuleId except Unspecified and any member whose value is -1. Later reads
                // reuse this cache until SessionListUpdated drops it.
                if (this.sessions == null)
                {
                    sessions = new List<ISession>();
                    foreach (var moduleId in (ModuleId[])Enum.GetValues(typeof(ModuleId)))
                    {
                        if (moduleId == ModuleId.Unspecified || (int)moduleId == -1) continue;
                        var s = stdClient.GetSessions(moduleId);
                        sessions.AddRange(s.Select(x => new Session(this, x)));
                    }
                }

                // Hides sessions whose Id is 0. The filter runs lazily over the list instance
                // cached at the time of this call. A result enumerated after the cache is dropped
                // still walks the old list. One enumerated while GetInstance inserts into that
                // list throws InvalidOperationException.
                return sessions.Where(x => x.Id != 0);
            }
        }

        public event Action SessionsChanged;

        /// <summary>
        /// Never assigned in this class, so it stays 0. The identifier returned for the indexer's
        /// "Id" is the social security number instead.
        /// </summary>
        public int Id { get; private set; }
        /// <summary>
        /// From here on the properties have no client counterpart. Values set on them live only in
        /// this object.
        /// </summary>
        public bool? Active { get; set; }
        public string PatientNo { get; set; }
        public string Middlename { get; set; }
        public string Address3 { get; set; }
        public string Physician { get; set; }
        public string Email { get; set; }
        public string Insurer { get; set; }
        public string InsuranceNumber { get; set; }
        public bool IsInsured { get; set; }
        public string ReferredBy { get; set; }
        public string Initials { get; set; }
        public string Municipal { get; set; }
        public string State { get; set; }
        public int CountryId { get; set; }
        public string Country { get; private set; }
        public string Fax { get; set; }
        public DateTime UpdateDate { get; set; }
        public string MothersName { get; set; }
        public string Occupation { get; set; }
        public string Remarks { get; set; }
        public string BillingNumber { get; set; }
        public string XmlInfo { get; set; }
        public bool IsImported { get; set; }
        public string ImportSource { get; set; }
        public string Salutation { get; set; }
        public string Title { get; set; }
        public string Other1 { get; set; }
        public string Other2 { get; set; }
        public IImage Image { get; set; }
        public DateTime ExpectedBirthDate { get; set; }

        public IClinic Clinic { get; private set; }

        public void Delete() => throw new NotImplementedException();

        /// <summary>
        /// Writes nothing. The forwarded setters have already saved through stdClient, and the
        /// auto-properties are not passed anywhere, so isLogging has no effect.
        /// </summary>
        public void Save(bool isLogging = true)
        {
        }

        SELDAVEX.Common.DatabaseInterface.ISession selectedSession;
        public ISession SelectedSession
        {
            get { return selectedSession; }
            set
            {
                // Fires on every assignment, even of the same session, and ignores
                // database.LockEvents, unlike FireSessionsChanged. The session cache is left in
                // place.
                selectedSession = value;
                if (SessionsChanged != null)
                    SessionsChanged();
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void FireSessionsChanged()
        {
            // The cached sessions are dropped in any case, so the next read loads the new list.
            // While database.LockEvents is true, notifications are dropped, not queued.
            sessions = null;
            if (SessionsChanged != null && !database.LockEvents)
                SessionsChanged();
        }
    }
}
