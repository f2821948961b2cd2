/*
 * Identifiers for DSP image types; Unknown is the zero default.
 */
namespace ZALNERO.Common.FirmwareUpdate.Libra
{
	enum DspCodeType
	{
		Unknown = 0,
		Calib = 0x302,
		Imp = 0x301,
		Dpoae = 0x303,
		Abr = 0x304,
		Teoae = 0x305,
	}
}
