using System.Text.RegularExpressions;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary
{
    /// <summary>
    /// Helpers for suites started from Noah.
    /// </summary>
    public static class NoahHelpers
    {
        /// <summary>
        /// Reads the Noah action id from a whole command line: the number in <c>-action:N</c>, or 0 when there is none.
        /// </summary>
        /// <param name="commandLine">The process's command line.</param>
        public static int GetNoahActionIdFromCommandLineArguments(string commandLine)
        {
            Match match = Regex.Match(commandLine, @"-action:(\d+)", RegexOptions.IgnoreCase);
            return match.Success ? int.Parse(match.Groups[1].Value) : 0;
        }
    }
}
