/*
 * Keeps three separate sets of ambient-noise limits: air conduction, bone conduction and insert
 * phones. It also holds an on/off flag and the chosen standard. The per-frequency methods pick one
 * set by their ConductionTypes argument and return that set's value. LoadSettings and SaveSettings
 * map the sets to Phone, Bone and Insert children of an AmbientNoise element, and
 * AmbientNoiseLimits reads and writes each child. Clone copies by saving into a detached XML
 * element and loading it into a new instance; ConductionTypes is not part of that XML and is
 * copied separately.
 */
using System;
using System.Xml;
using ZALNERO.Common.XmlTools;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    public sealed class AmbientNoiseSetup: ICloneable
    {
        /// <summary>
        /// Getter-only, so the three objects are fixed for the life of the instance and loading
        /// fills them in place.
        /// </summary>
        public AmbientNoiseLimits ACLimits { get; }
        public AmbientNoiseLimits BCLimits { get; }
        public AmbientNoiseLimits IPLimits { get; }

        public AmbientNoiseSetup()
        {
            ACLimits = new AmbientNoiseLimits();
            BCLimits = new AmbientNoiseLimits();
            IPLimits = new AmbientNoiseLimits();
        }

        /// <summary>
        /// Starts as Custom; in this class, changing Standard does not change any limit value.
        /// </summary>
        public AmbientNoiseStandard Standard { get; set; } = AmbientNoiseStandard.Custom;
        /// <summary>
        /// Not written by SaveSettings or read by LoadSettings; Clone copies it explicitly.
        /// </summary>
        public ConductionTypes ConductionTypes { get; set; }

        /// <summary>
        /// LoadSettings reads it with false as the fallback.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Bone and insert conduction each choose their own set, and every other value falls to
        /// ACLimits. For example, Limit125Hz(BoneConduction) returns BCLimits.Limit125Hz, which is
        /// 80 unless loaded otherwise. The result is null when that set holds no value.
        /// </summary>
        public int? Limit125Hz(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.Limit125Hz;
                case ConductionTypes.InsertConduction:
                    return IPLimits.Limit125Hz;
                default:
                    return ACLimits.Limit125Hz;
            }
        }

        public int? Limit250Hz(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.Limit250Hz;
                case ConductionTypes.InsertConduction:
                    return IPLimits.Limit250Hz;
                default:
                    return ACLimits.Limit250Hz;
            }
        }

        public int? Limit500Hz(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.Limit500Hz;
                case ConductionTypes.InsertConduction:
                    return IPLimits.Limit500Hz;
                default:
                    return ACLimits.Limit500Hz;
            }
        }

        public int? Limit1000Hz(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.Limit1000Hz;
                case ConductionTypes.InsertConduction:
                    return IPLimits.Limit1000Hz;
                default:
                    return ACLimits.Limit1000Hz;
            }
        }

        public int? Limit2000Hz(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.Limit2000Hz;
                case ConductionTypes.InsertConduction:
                    return IPLimits.Limit2000Hz;
                default:
                    return ACLimits.Limit2000Hz;
            }
        }

        public int? Limit4000Hz(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.Limit4000Hz;
                case ConductionTypes.InsertConduction:
                    return IPLimits.Limit4000Hz;
                default:
                    return ACLimits.Limit4000Hz;
            }
        }

        public int? Limit8000Hz(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.Limit8000Hz;
                case ConductionTypes.InsertConduction:
                    return IPLimits.Limit8000Hz;
                default:
                    return ACLimits.Limit8000Hz;
            }
        }

        /// <summary>
        /// Returns the total limit, stored in the XML under Frequency 0, and chooses the set the
        /// same way as the per-frequency methods.
        /// </summary>
        public int? LimitTotal(ConductionTypes conduction)
        {
            switch (conduction)
            {
                case ConductionTypes.BoneConduction:
                    return BCLimits.LimitTotal;
                case ConductionTypes.InsertConduction:
                    return IPLimits.LimitTotal;
                default:
                    return ACLimits.LimitTotal;
            }
        }

        /// <summary>
        /// Active and Standard are read from the AmbientNoise child with false and Custom as
        /// fallbacks.
        /// </summary>
        public void LoadSettings(XmlElement parent)
        {
            var ambientNoiseSettings = XmlHelper.SelectSingleNode(parent, "AmbientNoise");
            Active = ambientNoiseSettings.ReadValue("Active", false);
            Standard = ambientNoiseSettings.ReadValue("Standard", AmbientNoiseStandard.Custom);
            var phone = XmlHelper.SelectSingleNode(ambientNoiseSettings, "Phone");

            // The sets are loaded in the order Phone, Bone, Insert, and loading stops at the first
            // missing child. A missing Phone leaves all three sets unchanged, and a missing Bone
            // leaves both the bone and the insert limits as they were.
            if (phone == null) return;

            ACLimits.LoadSettings(phone);

            var bone = XmlHelper.SelectSingleNode(ambientNoiseSettings, "Bone");

            if (bone == null) return;

            BCLimits.LoadSettings(bone);

            var insert = XmlHelper.SelectSingleNode(ambientNoiseSettings, "Insert");

            if (insert == null) return;

            IPLimits.LoadSettings(insert);
        }

        public void SaveSettings(XmlElement parent)
        {
            var ambientNoiseSettings = parent.AutoGetElement("AmbientNoise");
            ambientNoiseSettings.WriteValue("Active", Active);
            ambientNoiseSettings.WriteValue("Standard", Standard);
            // Each set is written under its own child, in the Phone, Bone, Insert order that
            // LoadSettings reads.
            var phoneSettings = ambientNoiseSettings.AutoGetElement("Phone");
            ACLimits.SaveSettings(phoneSettings);
            var boneSettings = ambientNoiseSettings.AutoGetElement("Bone");
            BCLimits.SaveSettings(boneSettings);
            var insertSettings = ambientNoiseSettings.AutoGetElement("Insert");
            IPLimits.SaveSettings(insertSettings);
        }

        public object Clone()
        {
            // Saved and loaded back, so the copy gets its own three AmbientNoiseLimits objects.
            var clone = new AmbientNoiseSetup { ConductionTypes = ConductionTypes };
            // The element is created but never added to the document; it only carries the data
            // from SaveSettings to LoadSettings.
            XmlElement root = new XmlDocument().CreateElement("tmp");
            SaveSettings(root);
            clone.LoadSettings(root);
            return clone;
        }
    }
}
