namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>One test of a session with its settings and result data.</summary>
    public interface ITest
    {
        string Name { get; set; }
        string Settings { get; set; }
        byte[] Data { get; set; }
        int Id { get; }
        string Image { get; set; }
    }
}
