/*
 * Hands out device specifications by requested type: IDPSpecs yields a new DPSpecs on every call,
 * and any other type, including non-interfaces, yields default.
 */
namespace ZALNERO.Libra.Common.LibraHardware
{
	using ZALNERO.Common.GeneralHardware;
	using ZALNERO.Common.GeneralHardware.OAE;
	using ZALNERO.Libra.Common.LibraHardware.Oae;

	class DeviceSpecs : IDeviceSpecs
	{
		private readonly IHardware hardware;

		#region IDeviceSpecs Members

		public T GetSpecifications<T>()
		{
			if (!typeof(T).IsInterface)
				return default(T);

			if (typeof(T) == typeof(IDPSpecs))
			{
				return (T)(object)new DPSpecs();
			}

			return default(T);
		}

		#endregion

		public DeviceSpecs(IHardware hardware)
		{
			this.hardware = hardware;
		}
	}
}
