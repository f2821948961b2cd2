namespace ZALNERO.Common.DatabaseExtensions
{
    public interface IGenericService
    {
        /// <summary>
        /// Returns nothing, so failure can only surface as an exception.
        /// </summary>
        void Ping();

        //Get Public Interface
        T GetInterface<T>();

        //Get Internal Instance
        T GetInstance<T>(string uniqueSuiteId);
    }
}
