/*
 * Turns shoulder-box push-button events from the hardware into ShoulderBoxButtonPushed calls and
 * drops repeats of the last state. Connect registers the receiver, and the third word of each
 * event is compared with the stored pressed flag.
 */
using System.IO;
using ZALNERO.Common.GeneralHardware.Impedance;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.Impedance
{
	class ShoulderBoxButton : IShoulderBoxButton
	{
		public event ShoulderBoxButtonPushedDeletage ShoulderBoxButtonPushed;

		public ShoulderBoxButton(LibraHardware hardware)
		{
			this.hardware = hardware;
		}

		/// <summary>
		/// Must be called before button events can be received.
		/// </summary>
		public void Connect()
		{
			hardware.Communication.SetEventReceiver(
				(ushort)Events.ShoulderBoxPushButton,
				Event_ShoulderBoxButtonPushed);
		}

		private void Event_ShoulderBoxButtonPushed(
			ushort command, Parameters parameters,
			Stream data, int dataLength)
		{
			int buttonpushed = 0;

			// Unknown parameters
			parameters.ReadInt16();
			parameters.ReadInt16();

			buttonpushed = parameters.ReadInt16();

			// If event is repeated - just return.
			if ((buttonpressed && buttonpushed == 1) ||
				(!buttonpressed && buttonpushed == 2))
				return;

			// A value of 1 sets the flag and any other value clears it. Values other than 1 or 2
			// are never treated as repeats, so they are always forwarded.
			buttonpressed = buttonpushed == 1;

			if (ShoulderBoxButtonPushed != null)
				ShoulderBoxButtonPushed(buttonpushed);
		}

		private LibraHardware hardware;
		private bool buttonpressed;
	}
}
