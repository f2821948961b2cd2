namespace ZALNERO.Common.CommonTools.CollectionTools
{
    using System.Collections;
    using System.Windows.Controls;

    /// <summary>
    /// Collection extensions for WPF item collections.
    /// </summary>
    public static class ItemCollectionExtentions
    {
        /// <summary>
        /// Adds every item to the item collection.
        /// </summary>
        public static void AddRange(this ItemCollection collection, IEnumerable items)
        {
            foreach (object item in items)
            {
                collection.Add(item);
            }
        }
    }
}
