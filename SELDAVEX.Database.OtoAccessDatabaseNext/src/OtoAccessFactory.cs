/*
 * Holds one process-wide IDatabase. Create builds an OtoAccessDatabase only while none is set, but
 * the setter can still replace or clear it.
 */
namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
 using SELDAVEX.Common.DatabaseInterface;

 public static class OtoAccessFactory
 {
  #region Public Properties

  public static IDatabase Instance
  {
   get { return instance; }
   set { instance = value; }
  }

  #endregion Public Properties

  #region Public Methods

  /// <summary>
  /// A repeated call is ignored, even with a different uniqueSuiteId.
  /// </summary>
  public static void Create(string uniqueSuiteId)
  {
   if (Instance == null)
   {
    // set the factory instance to the newly created database.
    Instance = new OtoAccessDatabase(uniqueSuiteId);
   }
  }

  #endregion Public Methods

  #region Private Fields

  private static IDatabase instance = null;

  #endregion Private Fields
 }
}
