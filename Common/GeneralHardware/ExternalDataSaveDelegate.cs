namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Calibration data was saved outside the hardware.</summary>
    public delegate void ExternalDataSaveDelegate(ImportExportOption options);
}
