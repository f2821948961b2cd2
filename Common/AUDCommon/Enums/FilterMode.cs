namespace ZALNERO.AUD.AUDCommon.Enums
{
    /// <summary>
    /// Where the audiometer's signal filtering is done.
    /// </summary>
    public enum FilterMode
    {
        Filter_Through_SP_PC
    }
}
