/*
 * Image identifiers sent as the first parameter when a memory write starts.
 */
namespace ZALNERO.Common.FirmwareUpdate.Libra
{
	enum CodeType
	{
		McuCode = 2,
		McuCodeUi = 12,
		DspCodeImp = 3,
		DspCodeCalibration = 5,
		DspCodeDpoae = 6,
		DspCodeTeoae = 7,
	}
}
