/*
 * Turns a 32-bit error code into readable text by splitting it into a type (low 16 bits) and an
 * info value (high 16 bits), each named through resource-backed enum wrappers.
 */
namespace ZALNERO.Libra.Common.LibraHardware
{
	using System.Resources;

	using ZALNERO.Common.Logic.Tools;

	public class ErrorCodeTranslator
	{
		static ErrorCodeTranslator()
		{
			EnumWrapper<ErrorInfo>.SetResourceManager(ZALNERO.Libra.Common.LibraHardware.Properties.Resources.ResourceManager);
			EnumWrapper<ErrorType>.SetResourceManager(ZALNERO.Libra.Common.LibraHardware.Properties.Resources.ResourceManager);
		}

		/// <summary>
		/// For example, 0x00020001 gives type 1 and info 2. When a wrapper's text is empty, the raw
		/// decimal number is shown instead.
		/// </summary>
		public static string Translate(uint errorCode)
		{
			EnumWrapper<ErrorType> errorType = new EnumWrapper<ErrorType>((ErrorType)(errorCode & 0x0000ffff));

			EnumWrapper<ErrorInfo> errorInfo = new EnumWrapper<ErrorInfo>((ErrorInfo)((errorCode & 0xffff0000) >> 16));

			string errorTypeString = errorType.ToString();
			string errorInfoString = errorInfo.ToString();
			if (errorInfoString == "")
				errorInfoString = (errorCode >> 16).ToString();
			if (errorTypeString == "")
				errorTypeString = (errorCode & 65535).ToString();

			return "Error code: 0x" + errorCode.ToString("x") + "\nError type: " + errorTypeString + "\nError info: " + errorInfoString;
		}
	}
}
