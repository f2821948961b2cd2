/*
 * Tells the hardware which ear is under test by sending SetTestEar with the ear as one short.
 */
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Impedance;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.Impedance
{
	class SetTestEar : ISetTestEar
	{
		private IGeneralHardware hardware;

		public SetTestEar(IGeneralHardware hardware)
		{
			this.hardware = hardware;
		}

		public void SetTestEarSide(Ear ear)
		{
			Parameters parameters = new Parameters();
			parameters.Write<short>(ear);

			// The cast throws if the hardware does not implement ICommunicationControl; when there
			// is no communication object or no connection, the command is skipped silently.
			var control = ((ICommunicationControl)hardware);
			if (control.Communication != null && hardware.Connected)
			{
				control.Communication.SendCommand((ushort)Command.SetTestEar, ref parameters);
			}
		}
	}
}
