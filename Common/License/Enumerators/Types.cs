namespace ZALNERO.Common.License.Enumerators
{
    /// <summary>The licensed modules and features of the Libra; the values go to the device.</summary>
    public enum Types
    {
        None = 0,
        License = 0x0100,
        SoftwareDemo = 0x0101,
        InvalidModule = 0xFFFF,
    }
}
