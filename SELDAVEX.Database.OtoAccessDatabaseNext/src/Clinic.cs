/*
 * Adapts a ZALNERO.Common.MIA2.IClinic to the SELDAVEX.Common.DatabaseInterface.IClinic interface
 * by forwarding each read to the wrapped object. A null wrapped clinic is tolerated. In that case
 * the ids read as -1, the text fields as empty strings and the dates as the current time.
 */
namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Read-only view of a ZALNERO.Common.MIA2.IClinic. Every setter below discards its value, so edits
    /// never reach the wrapped clinic.
    /// </summary>
    class Clinic : SELDAVEX.Common.DatabaseInterface.IClinic
    {
        /// <summary>
        /// The wrapped source, which may be null. Every forwarding getter checks for null before
        /// reading from it.
        /// </summary>
        private ZALNERO.Common.MIA2.IClinic clinic;

        public Clinic(ZALNERO.Common.MIA2.IClinic clinic)
        {
            // Keeps the reference as given, without a null check. Later changes to the wrapped
            // clinic show through the getters.
            this.clinic = clinic;
        }

        public IEnumerable<string> PropertyNames { get; }

        /// <summary>
        /// Falls back to -1 when no clinic is wrapped, so callers can recognise a missing source by
        /// that value.
        /// </summary>
        public int Id => clinic?.ClinicId ?? -1;
        public Guid UniqueId { get; set; }
        public object this[string propertyName]
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        public DateTime CreateDate
        {
            // The wrapped dates are strings parsed by DateTime.Parse under the current culture on
            // every read. Text that is not a recognisable date throws FormatException. With no
            // clinic the value is the current time, so it differs between reads.
            get => clinic != null ? DateTime.Parse(this.clinic.CreateDate) : DateTime.Now;
            set { }
        }

        public DateTime UpdateDate
        {
            get => clinic != null ? DateTime.Parse(this.clinic.UpdateDate) : DateTime.Now;
            set { }
        }
        public string Name
        {
            get => clinic != null ? clinic.Name : string.Empty;
            set { }
        }

        public bool PropertyExists(string propertyName)
        {
            return false;
        }

        public string Address
        {
            get => clinic != null ? clinic.Address : string.Empty;
            set { }
        }

        public string Address2
        {
            get => clinic != null ? clinic.Address2 : string.Empty;
            set { }
        }

        public string ZipCode
        {
            get => clinic != null ? clinic.ZipCode : string.Empty;
            set { }
        }

        public string City
        {
            get => clinic != null ? clinic.City : string.Empty;
            set { }
        }

        public string State
        {
            get => clinic != null ? clinic.State : string.Empty;
            set { }
        }

        public string County
        {
            get => clinic != null ? clinic.County : string.Empty;
            set { }
        }

        public int CountryId
        {
            // Uses the same -1 fallback as Id when no clinic is wrapped.
            get => clinic?.CountryId ?? -1;
            set { }
        }

        public string Country
        {
            // Always empty, whether or not a clinic is wrapped; only CountryId is forwarded.
            get => string.Empty;
            set { }
        }

        public Type GetPropertyType(string propertyName)
        {
            return null;
        }

        public string Telephone
        {
            get => clinic != null ? clinic.Telephone : string.Empty;
            set { }
        }

        public string Fax
        {
            // Read from the wrapped clinic's FaxNumber member.
            get => clinic != null ? clinic.FaxNumber : string.Empty;
            set { }
        }

        public string Email
        {
            get => clinic != null ? clinic.Email : string.Empty;
            set { }
        }

        /// <summary>
        /// These three auto-properties, and Image below, do keep an assigned value, but only in
        /// this wrapper. Nothing is passed on to the wrapped clinic.
        /// </summary>
        public string VatNo { get; set; }
        public string Remarks { get; set; }
        public string XmlInfo { get; set; }

        public SELDAVEX.Common.DatabaseInterface.IImage Image { get; set; }

        public void Save()
        {
            throw new NotImplementedException();
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
