/*
 * Gathers a protocol's sixteen test setups together with its name, Guid, print template,
 * visibility, market and read-only flag. The constructor creates every setup, and Load then hands
 * each one its own child of the Settings element. GetSettingsAsXml writes the same element names
 * back into a given parent, so the two must stay in step. A protocol comes either from an XML
 * element holding ProtocolName and Settings, or from a database session whose protocol bytes are
 * parsed as XML. Clone copies the protocol with its own setup copies, and setting a print template
 * on a factory protocol raises a save request.
 */
using ZALNERO.Common.GeneralSuiteAndModuleInterface;
using ZALNERO.Common.XmlTools;
using System;
using System.IO;
using System.Xml;

namespace ZALNERO.AUD.SettingsData
{
    public class Protocol : ICloneable
    {
        /// <summary>
        /// Null until a name is set or loaded, so ToString can return null.
        /// </summary>
        private String protocolName = null;
        private Guid guid = Guid.Empty;

        private string printTemplateID = "";

        private RegionCode market = (RegionCode)(-1); //Not checked
        private bool isVisible = true;
        public SpeechPerceptionInNoiseSetup SpeechPerceptionInNoiseSettings { get; set; }


        /// <summary>
        /// Creates every setup so that Load, GetSettingsAsXml and Clone, which call into each one
        /// without a null check, work on a fresh protocol. Load fills these objects in place rather
        /// than replacing them.
        /// </summary>
        public Protocol()
        {
            common = new CommonSetup();
            tone = new ToneSetup();
            speech = new SpeechSetup();
            quicksin = new QuickSinSetup();
            mld = new MLDSetup();
            anl = new ANLSetup();
            SpeechPerceptionSettings = new SpeechPerceptionSetup();
            SpeechPerceptionInNoiseSettings = new SpeechPerceptionInNoiseSetup();
            weber = new WeberSetup();
            sisi = new SISISetup();
            hls = new HLSSetup();
            mha = new MHASetup();
            knaster = new KnasterSetup();
            waveSpeech = new WaveSpeechSettingsSetup();
            multifrequency = new MultifrequencySetup();
            highfrequency = new HighfrequencySetup();
        }

        /// <summary>
        /// Clears all audiometer keyboards
        /// </summary>
        public void ClearProtocol()
        {
            // The quicksin, speech, mld, anl, weber, sisi, hls, mha and knaster setups each get an
            // empty keypad of their test type; every setup stays, so Load, GetSettingsAsXml and
            // Clone still work afterwards. The speech perception keypads are kept.
            if (quicksin != null)
            {
                // The new keypad keeps only the old one's test type, so the old keypad must exist
                // when this runs.
                quicksin.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(quicksin.AudiometerKeyboardSettings.TestType);
            }

            if (speech != null)
            {
                speech.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(speech.AudiometerKeyboardSettings.TestType);
            }

            if (mld != null)
            {
                mld.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(mld.AudiometerKeyboardSettings.TestType);
            }

            if (anl != null)
            {
                anl.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(anl.AudiometerKeyboardSettings.TestType);
            }

            if (weber != null)
            {
                weber.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(weber.AudiometerKeyboardSettings.TestType);
            }

            if (sisi != null)
            {
                sisi.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(sisi.AudiometerKeyboardSettings.TestType);
            }

            if (hls != null)
            {
                hls.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(hls.AudiometerKeyboardSettings.TestType);
            }

            if (mha != null)
            {
                mha.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(mha.AudiometerKeyboardSettings.TestType);
            }

            if (knaster != null)
            {
                knaster.AudiometerKeyboardSettings = new KeyboardHandling.AudiometerKeyboardSettings(knaster.AudiometerKeyboardSettings.TestType);
            }
        }

        public bool Visible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
            }
        }

        public RegionCode Market
        {
            get
            {
                return market;
            }
            set
            {
                market = value;
            }
        }


        private bool factoryProtocol = false;
        private bool factoryProtocolUserDefinedPrintTemplate = false;

        public bool FactoryProtocol
        {
            get { return factoryProtocol; }
            set { factoryProtocol = value; }
        }

        /// <summary>
        /// Raised by the FactoryProtocolUserDefinedPrintTemplate setter.
        /// </summary>
        public event FactoryProtocolUserDefinedPrintTemplateSaveRequestDelegate FactoryProtocolUserDefinedPrintTemplateSaveRequest;

        public bool FactoryProtocolUserDefinedPrintTemplate
        {
            get { return factoryProtocolUserDefinedPrintTemplate; }
            // Raises the save request on every assignment, even when the value is unchanged or set
            // to false.
            set
            {
                factoryProtocolUserDefinedPrintTemplate = value;
                // Save it 
                if (FactoryProtocolUserDefinedPrintTemplateSaveRequest != null) FactoryProtocolUserDefinedPrintTemplateSaveRequest();
            }
        }

        public string PrintTemplateID
        {
            get
            {
                return printTemplateID;
            }
            // On a factory protocol any assignment marks the template as user defined, and through
            // that setter it also raises the save request. Load writes the field directly and so
            // raises nothing.
            set
            {
                printTemplateID = value;
                // If we update the print template we should save it as user defined 
                if (FactoryProtocol) FactoryProtocolUserDefinedPrintTemplate = true;
            }
        }

        /// <summary>
        /// Set by Load when Settings/ReadOnly is true and written back by GetSettingsAsXml.
        /// </summary>
        private bool readonlyProtocol = false;

        public bool Readonly
        {
            get
            {
                return readonlyProtocol;
            }
            set
            {
                readonlyProtocol = value;
            }
        }

        private CommonSetup common;

        public CommonSetup CommonSettings
        {
            get
            {
                return common;
            }
            set
            {
                common = value;
            }
        }

        private ToneSetup tone;

        public ToneSetup ToneSettings
        {
            get
            {
                return tone;
            }
            set
            {
                tone = value;
            }
        }

        private MLDSetup mld;

        public MLDSetup MLDSettings
        {
            get
            {
                return mld;
            }
            set
            {
                mld = value;
            }
        }

        private ANLSetup anl;

        public ANLSetup ANLSettings
        {
            get
            {
                return anl;
            }
            set
            {
                anl = value;
            }
        }

        public SpeechPerceptionSetup SpeechPerceptionSettings { get; set; }


        private WeberSetup weber;

        public WeberSetup WeberSettings
        {
            get
            {
                return weber;
            }
            set
            {
                weber = value;
            }
        }

        private SISISetup sisi;

        public SISISetup SISISettings
        {
            get
            {
                return sisi;
            }
            set
            {
                sisi = value;
            }
        }

        private SpeechSetup speech;

        public SpeechSetup SpeechSettings
        {
            get
            {
                return speech;
            }
            set
            {
                speech = value;
            }
        }

        private QuickSinSetup quicksin;

        public QuickSinSetup QuickSinSettings
        {
            get
            {
                return quicksin;
            }
            set
            {
                quicksin = value;
            }
        }

        private HLSSetup hls;

        public HLSSetup HLSSettings
        {
            get
            {
                return hls;
            }
            set
            {
                hls = value;
            }
        }

        private MHASetup mha;

        public MHASetup MHASettings
        {
            get
            {
                return mha;
            }
            set
            {
                mha = value;
            }
        }

        private KnasterSetup knaster;

        public KnasterSetup KnasterSettings
        {
            get
            {
                return knaster;
            }
            set
            {
                knaster = value;
            }
        }

        private WaveSpeechSettingsSetup waveSpeech;

        public WaveSpeechSettingsSetup WaveSpeechSettings
        {
            get
            {
                return waveSpeech;
            }
            set
            {
                waveSpeech = value;
            }
        }

        private MultifrequencySetup multifrequency;

        public MultifrequencySetup MultifrequencySettings
        {
            get
            {
                return multifrequency;
            }
            set
            {
                multifrequency = value;
            }
        }

        private HighfrequencySetup highfrequency;

        public HighfrequencySetup HighfrequencySettings
        {
            get
            {
                return highfrequency;
            }
            set
            {
                highfrequency = value;
            }
        }

        public String ProtocolName
        {
            get
            {
                return protocolName;
            }
            set
            {
                protocolName = value;
            }
        }


        private bool isTemporary = false;
        public bool Temporary
        {
            get
            {
                return isTemporary;
            }
            set
            {
                isTemporary = value;
            }
        }

        /// <summary>
        /// Filled from the ProtocolName guid attribute or from the session protocol's UniqueId.
        /// </summary>
        public Guid Guid
        {
            get
            {
                return guid;
            }
            set
            {
                guid = value;
            }
        }

        /// <summary>
        /// Not set anywhere in this class; Clone copies it along with the other plain fields.
        /// </summary>
        public Protocol ClonedFrom
        {
            get; set;
        }

        /// <summary>
        /// Expects parent to hold a ProtocolName element whose text is the name and whose guid
        /// attribute is Guid text; new Guid throws FormatException otherwise. The rest comes from
        /// the Settings element via Load.
        /// </summary>
        public Protocol LoadSettings(XmlElement parent)
        {
            ProtocolName = XmlHelper.SelectSingleNode(parent, "ProtocolName").InnerText;
            this.Guid = new Guid(XmlHelper.SelectSingleNode(parent, "ProtocolName").GetAttribute("guid"));
            Load(parent);
            return this;
        }

        /// <summary>
        /// Takes the name from the session and the Guid from its protocol.
        /// </summary>
        public Protocol LoadSettings(SELDAVEX.Common.DatabaseInterface.ISession theSession)
        {
            this.protocolName = theSession.Name;
            this.Guid = theSession.Protocol.UniqueId;

            // The protocol's Settings bytes must form a whole XML document, and its root element
            // plays the part of parent in Load.
            XmlDocument doc = new XmlDocument();
            MemoryStream ms = new MemoryStream(theSession.Protocol.Settings);
            doc.Load(ms);

            Load(doc.DocumentElement);
            return this;
        }

        public void Load(XmlElement parent)
        {
            // A null or childless element leaves every setup as it is.
            if (parent == null || parent.ChildNodes.Count == 0) return;

            // Assigns the field rather than PrintTemplateID, so loading never marks a factory
            // protocol's template as user defined and raises no save request.
            if (XmlHelper.SelectSingleNode(parent, "Settings/PrintTemplateID") != null)
                printTemplateID = XmlHelper.SelectSingleNode(parent, "Settings/PrintTemplateID").InnerText;

            // A missing or content-free Settings element stops here, keeping the setups' current
            // values.
            if (XmlHelper.SelectSingleNode(parent, "Settings") == null || XmlHelper.SelectSingleNode(parent, "Settings").IsEmpty) return;
            // Each setup reads its own child of Settings; SIQSettings feeds
            // SpeechPerceptionSettings and SINSettings feeds SpeechPerceptionInNoiseSettings. How
            // a setup treats a missing child is up to its own LoadSettings.
            this.WaveSpeechSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/WaveSpeechSettings"));
            this.MultifrequencySettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/MultiFrequencySettings"));
            this.HighfrequencySettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/HighFrequencySettings"));
            this.CommonSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/CommonSettings"));
            this.ToneSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/ToneSettings"));
            this.SpeechSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/SpeechSettings"));
            this.QuickSinSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/QuickSinSettings"));
            this.MLDSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/MLDSettings"));
            this.MHASettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/MHASettings"));
            this.KnasterSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/KnasterSettings"));
            this.HLSSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/HLSSettings"));
            this.SISISettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/SISISettings"));
            this.WeberSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/WeberSettings"));
            this.ANLSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/ANLSettings"));
            this.SpeechPerceptionSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/SIQSettings"));
            this.SpeechPerceptionInNoiseSettings.LoadSettings(XmlHelper.SelectSingleNode(parent, "Settings/SINSettings"));

            // bool.Parse ignores case, so the lowercase text that GetSettingsAsXml writes reads
            // back; other text throws FormatException. A false value leaves Readonly as it was, so
            // Load can set the flag but never clears it.
            bool readOnly = bool.Parse(XmlHelper.SelectSingleNode(parent, "Settings/ReadOnly").InnerText);
            if (readOnly) this.Readonly = true;

        }

        /// <summary>
        /// Appends one element per setup, then ReadOnly and PrintTemplateID, directly under parent,
        /// and returns parent itself. The names match the Settings children that Load reads, so
        /// parent is what Load later finds as Settings. Only ToneSettings receives includeImages
        /// and overrideProtocol.
        /// </summary>
        public XmlElement GetSettingsAsXml(XmlElement parent, bool includeImages, Protocol overrideProtocol)
        {

            // elmRoot serves only as a scratch variable; the elements the setups return are not
            // used afterwards.
            XmlElement elmRoot = XmlHelper.AddElement(parent, "CommonSettings");
            elmRoot = CommonSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "ToneSettings");
            elmRoot = ToneSettings.GetSettingsAsXml(elmRoot, includeImages, overrideProtocol);

            elmRoot = XmlHelper.AddElement(parent, "SpeechSettings");
            elmRoot = SpeechSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "QuickSinSettings");
            elmRoot = QuickSinSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "MLDSettings");
            elmRoot = MLDSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "MHASettings");
            elmRoot = MHASettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "KnasterSettings");
            elmRoot = KnasterSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "HLSSettings");
            elmRoot = HLSSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "SISISettings");
            elmRoot = SISISettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "WeberSettings");
            elmRoot = WeberSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "WaveSpeechSettings");
            elmRoot = WaveSpeechSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "MultiFrequencySettings");
            elmRoot = MultifrequencySettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "HighFrequencySettings");
            elmRoot = HighfrequencySettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "ANLSettings");
            elmRoot = ANLSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "SIQSettings");
            elmRoot = SpeechPerceptionSettings.GetSettingsAsXml(elmRoot);

            elmRoot = XmlHelper.AddElement(parent, "SINSettings");
            elmRoot = SpeechPerceptionInNoiseSettings.GetSettingsAsXml(elmRoot);

            // Written as lowercase true or false.
            elmRoot = XmlHelper.AddElement(parent, "ReadOnly", Readonly.ToString().ToLower());

            // Written last, while Load reads it before it checks the rest of Settings.
            XmlHelper.AddElement(parent, "PrintTemplateID", printTemplateID);

            return parent;
        }

        public override string ToString()
        {
            return protocolName;
        }

        public object Clone()
        {
            // MemberwiseClone copies every field, including name, print template, flags, market,
            // ClonedFrom and the subscribers of the save request event. The setup references it
            // copies are then replaced by what each setup's Clone returns, so no setup object is
            // shared with this protocol.
            var clone = MemberwiseClone() as Protocol;

            // The guid is not carried over; the copy gets a default-constructed Guid instead.
            clone.guid = new Guid();

            // Every setup must be non-null here.
            clone.tone = (ToneSetup)this.tone.Clone();
            clone.common = (CommonSetup)this.common.Clone();
            clone.speech = (SpeechSetup)this.speech.Clone();
            clone.quicksin = (QuickSinSetup)this.quicksin.Clone();
            clone.mld = (MLDSetup)this.mld.Clone();
            clone.anl = (ANLSetup)this.anl.Clone();
            clone.SpeechPerceptionSettings = (SpeechPerceptionSetup)this.SpeechPerceptionSettings.Clone();
            clone.SpeechPerceptionInNoiseSettings = (SpeechPerceptionInNoiseSetup)this.SpeechPerceptionInNoiseSettings.Clone();
            clone.weber = (WeberSetup)this.weber.Clone();
            clone.sisi = (SISISetup)this.sisi.Clone();
            clone.hls = (HLSSetup)this.hls.Clone();
            clone.mha = (MHASetup)this.mha.Clone();
            clone.knaster = (KnasterSetup)this.knaster.Clone();
            clone.waveSpeech = (WaveSpeechSettingsSetup)this.waveSpeech.Clone();
            clone.multifrequency = (MultifrequencySetup)this.multifrequency.Clone();
            clone.highfrequency = (HighfrequencySetup)this.highfrequency.Clone();

            return clone;
        }
    }
}
