namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>One test of a session with its settings and result data.</summary>
    public interface ITest
    {
        string Name { get; set; }
        string Settings { get; set; }
        byte[] Data { get; set; }
        int Id { get; }
        string PublicData { get; set; }
        string Image { get; set; }
        int StatusId { get; set; }
        string PathologyInfo { get; set; }
        int EarSideId { get; set; }
        ISession Session { get; }
    }
}
