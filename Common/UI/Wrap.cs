namespace ZALNERO.Common.UI
{
    /// <summary>
    /// How a group box caption is laid out.
    /// </summary>
    public enum Wrap
    {
        None,
        WrapContent,
    }
}
