using System.Collections.Generic;
using System.Linq;
using ZALNERO.AUD.SettingsData;
using ZALNERO.Common.GeneralSuiteAndModuleInterface;

namespace ZALNERO.Libra.Suite.UI
{
    /// <summary>
    /// Serves the protocols to the show/hide protocols dialog, grouped by their market, and keeps
    /// which of them are shown and in what order.
    /// </summary>
    public class ProtocolSettingsHolder : IProtocolSettingsHolder
    {
        private readonly List<Protocol> protocols;

        private List<string> shownProtocols;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolSettingsHolder"/> class.
        /// </summary>
        public ProtocolSettingsHolder(IEnumerable<Protocol> protocols)
        {
            this.protocols = protocols.ToList();
            this.shownProtocols = this.protocols.Where(p => p.Visible).Select(p => p.ProtocolName).ToList();
        }

        /// <inheritdoc/>
        public SortedList<RegionCode, SortedList<string, bool>> GetGroupedProtocolList()
        {
            var grouped = new SortedList<RegionCode, SortedList<string, bool>>();
            foreach (Protocol protocol in this.protocols)
            {
                // A protocol whose market was never set holds (RegionCode)(-1): it belongs to no known region.
                RegionCode market = System.Enum.IsDefined(typeof(RegionCode), protocol.Market) ? protocol.Market : RegionCode.Unknown;
                if (!grouped.ContainsKey(market))
                {
                    grouped.Add(market, new SortedList<string, bool>());
                }

                grouped[market][protocol.ProtocolName] = protocol.Visible;
            }

            return grouped;
        }

        /// <inheritdoc/>
        public List<string> GetNamesOfProtocols()
        {
            return new List<string>(this.shownProtocols);
        }

        /// <inheritdoc/>
        public void UpdateHiddenProtocolList(List<string> hiddenProtocols)
        {
            this.protocols.Where(p => hiddenProtocols.Contains(p.ProtocolName)).ToList().ForEach(p => p.Visible = false);
        }

        /// <inheritdoc/>
        public void UpdateShownProtocolList(List<string> shownProtocols)
        {
            this.protocols.Where(p => shownProtocols.Contains(p.ProtocolName)).ToList().ForEach(p => p.Visible = true);
            this.shownProtocols = new List<string>(shownProtocols);
        }
    }
}
