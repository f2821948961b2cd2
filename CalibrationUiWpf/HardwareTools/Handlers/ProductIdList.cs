namespace Seldavex.Common.HardwareTools.Handlers
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// The USB product ids a hardware model accepts, in the order they are tried.
    /// </summary>
    public class ProductIdList : ReadOnlyCollection<int>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductIdList"/> class.
        /// </summary>
        public ProductIdList(int[] productIds) : base(productIds)
        {
        }
    }
}
