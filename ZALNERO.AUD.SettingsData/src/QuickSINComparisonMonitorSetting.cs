/*
 * Stores the position, size, window state and read-panel flag of a window under an Id, for use as
 * ITesterSettings. Save writes one QuickSINComparisonMonitorSettings element with a child per
 * value. Load expects that element itself, so a round trip passes Load the element Save created,
 * not its parent. The id constructor leaves the geometry at zero and WindowState at Normal until
 * they are set.
 */
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.XmlTools;
using System;
using System.Windows.Forms;
using System.Xml;

namespace ZALNERO.AUD.SettingsData
{
    public class QuickSINComparisonMonitorSetting : ITesterSettings
    {
        public const string xmlName = "QuickSINComparisonMonitorSettings";

        /// <summary>
        /// Set only by the constructors or Load; the Id property has no setter.
        /// </summary>
        private string id;
        public String Id
        {
            get
            {
                return id;
            }
        }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public FormWindowState WindowState { get; set; }
        public bool ExpandReadPanel { get; set; }

        public QuickSINComparisonMonitorSetting(string id)
        {
            this.id = id;
        }

        /// <summary>
        /// element must be the QuickSINComparisonMonitorSettings element itself, not the parent
        /// that was passed to Save.
        /// </summary>
        public QuickSINComparisonMonitorSetting(XmlElement element)
        {
            Load(element);
        }

        /// <summary>
        /// Id, X, Y, Width, Height and WindowState must all exist. XmlConvert.ToInt32 throws on
        /// non-integer text, and WindowState must be a member name as written by Save.
        /// ExpandReadPanel may be missing (older files) and then reads as false.
        /// </summary>
        public void Load(XmlElement rootElement)
        {
            id = XmlHelper.SelectSingleNode(rootElement, "Id").InnerText;
            X = XmlConvert.ToInt32(XmlHelper.SelectSingleNode(rootElement, "X").InnerText);
            Y = XmlConvert.ToInt32(XmlHelper.SelectSingleNode(rootElement, "Y").InnerText);
            Width = XmlConvert.ToInt32(XmlHelper.SelectSingleNode(rootElement, "Width").InnerText);
            Height = XmlConvert.ToInt32(XmlHelper.SelectSingleNode(rootElement, "Height").InnerText);
            WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), XmlHelper.SelectSingleNode(rootElement, "WindowState").InnerText);
            ExpandReadPanel = rootElement.ReadValue("ExpandReadPanel", false);
        }

        public void Save(XmlElement parent)
        {
            XmlElement elm = XmlHelper.AddElement(parent, xmlName);
            XmlHelper.AddElement(elm, "Id", Id);
            // Numbers are written with int.ToString and WindowState as its member name, e.g.
            // Maximized, which Enum.Parse in Load turns back into the value.
            XmlHelper.AddElement(elm, "X", X.ToString());
            XmlHelper.AddElement(elm, "Y", Y.ToString());
            XmlHelper.AddElement(elm, "Width", Width.ToString());
            XmlHelper.AddElement(elm, "Height", Height.ToString());
            XmlHelper.AddElement(elm, "WindowState", WindowState.ToString());
            XmlHelper.AddElement(elm, "ExpandReadPanel", ExpandReadPanel.ToString());
        }
    }
}
