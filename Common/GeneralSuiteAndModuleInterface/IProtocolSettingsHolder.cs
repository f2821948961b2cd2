using System.Collections.Generic;

namespace ZALNERO.Common.GeneralSuiteAndModuleInterface
{
    /// <summary>
    /// Keeps the protocols of a module and which of them are shown, for the show/hide protocols
    /// dialog.
    /// </summary>
    public interface IProtocolSettingsHolder
    {
        /// <summary>Protocol names per region, each with true when it is shown.</summary>
        SortedList<RegionCode, SortedList<string, bool>> GetGroupedProtocolList();

        /// <summary>The names of the shown protocols, in their order.</summary>
        List<string> GetNamesOfProtocols();

        void UpdateHiddenProtocolList(List<string> hiddenProtocols);

        void UpdateShownProtocolList(List<string> shownProtocols);
    }
}
