namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>What the device reports about itself.</summary>
    public class ProductInformation
    {
        public string Manufacturer { get; set; }
        public string Product { get; set; }
    }
}
