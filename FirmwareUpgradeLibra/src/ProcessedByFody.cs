/// <summary>
/// Marker class holding build-tool version strings as internal constants.
/// </summary>
internal class ProcessedByFody
{
	internal const string FodyVersion = "4.2.1.0";
	internal const string DotNetReactor = "1.0.10.0";
	internal const string Costura = "3.3.3.0";
}
