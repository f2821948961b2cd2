namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>The patient database the suite works with.</summary>
    public interface IDatabase
    {
        /// <summary>The patient currently selected in the database; null when none is.</summary>
        IPatient CurrentPatient { get; }

        /// <summary>The examiner using the database.</summary>
        IExaminer CurrentExaminer { get; }

        /// <summary>The clinic the database belongs to.</summary>
        IClinic CurrentClinic { get; }
    }
}
