using System;
using System.IO;
using System.Linq;
using Xunit;
using ZALNERO.AUD.SettingsData;

namespace Tests.Settings
{
    public class GlobalAUDSettingsTests
    {
        [Fact]
        public void SavedOptionsLoadBackFromTheMachineWideFile()
        {
            // The class keeps one fixed file, named here the way the class names it (under Mono,
            // MONO_IOMAP=all maps its backslashes); a file that was there before is put back.
            string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string file = common + @"\Evrovex\Common\AUD\GlobalAUDSettings.xml";
            // The first of its folders that is missing now is removed afterwards, with what Save puts in it.
            string created = new[] { Path.Combine(common, "Evrovex"), Path.Combine(common, "Evrovex", "Common"), Path.Combine(common, "Evrovex", "Common", "AUD") }
                .FirstOrDefault(folder => !Directory.Exists(folder));
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                new GlobalAUDSettings { SaveIPasAC = true, UseGermanSpeechConversion = false }.Save();
                var loaded = new GlobalAUDSettings();
                Assert.True(loaded.SaveIPasAC);
                Assert.False(loaded.UseGermanSpeechConversion);
                loaded.UseGermanSpeechConversion = true;
                loaded.Save();
                Assert.True(new GlobalAUDSettings().UseGermanSpeechConversion);
            }
            finally
            {
                if (before != null)
                    File.WriteAllBytes(file, before);
                else
                    File.Delete(file);
                if (created != null && Directory.Exists(created))
                    Directory.Delete(created, true);
            }
        }
    }
}
