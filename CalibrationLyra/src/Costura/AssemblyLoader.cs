/*
 * Resolves assemblies the runtime cannot find by loading them from deflate-compressed manifest
 * resources inside the executing assembly. Attach hooks ResolveAssembly onto the current
 * AppDomain's AssemblyResolve event. Each request is first matched against assemblies already
 * loaded. It is then looked up by a lower-case key, culture-prefixed for satellites, in the static
 * tables the static constructor fills with resource names. The resource bytes, plus symbol bytes
 * when a symbol entry exists, go to Assembly.Load. Full names that fail are remembered in
 * nullCache, shared under nullCacheLock, so later requests for them return null at once.
 */
namespace Costura
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Threading;

    internal static class AssemblyLoader
    {
        /// <summary>
        /// The lock keeps nullCache consistent when resolve requests arrive on more than one
        /// thread.
        /// </summary>
        static object nullCacheLock = new object();
        /// <summary>
        /// Keyed by the full requested name string, not the lower-case resource key; the value is
        /// only a marker, and a present key means the embedded lookup already failed.
        /// </summary>
        static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        /// <summary>
        /// Gives "" for a null culture, so a missing culture and the invariant culture, whose Name
        /// is "", compare equal in ReadExistingAssembly.
        /// </summary>
        static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Matches by simple name and culture only, ignoring case; version and public key token are
        /// not compared, so any loaded version with the same name and culture is returned, and null
        /// when none match.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        { 
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in loadedAssemblies)
            {
                var assemblyName = assembly.GetName();
                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns 0 at the end of the source.
        /// </summary>
        static void CopyTo(Stream source, Stream destination)
        {
            var buff = new byte[81920];
            int read;
            while ((read = source.Read(buff, 0, buff.Length)) != 0)
            {
                destination.Write(buff, 0, read);
            }
        }

        /// <summary>
        /// A name ending in ".compressed" is inflated fully into a MemoryStream rewound to 0; the
        /// resource and deflate streams are disposed before returning, and the caller owns the
        /// memory stream. Any other name returns the raw manifest stream.
        /// </summary>
        static Stream LoadStream(string fullName)
        {
			var executingAssembly = Assembly.GetExecutingAssembly();
            if (fullName.EndsWith(".compressed"))
            {
                using (var stream = executingAssembly.GetManifestResourceStream(fullName))
                using (var compressStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(compressStream, memStream);
                    memStream.Position = 0;
                    return memStream;
                }
            }

            return executingAssembly.GetManifestResourceStream(fullName);
        }

        /// <summary>
        /// Returns null when the key is absent, which ReadFromEmbeddedResources treats as not
        /// embedded.
        /// </summary>
        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Sizes the buffer from Length and issues one Read call; for the MemoryStream built by
        /// LoadStream that call returns the whole content.
        /// </summary>
        static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // Keys are lower-case, and satellite assemblies get the culture name prefixed. For
            // example, culture de-DE with name "SeldavexCommonControls.resources" gives
            // "de-DE.dgscommoncontrols.resources".
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            // A null or invariant culture (Name "") adds no prefix, so a neutral request such as
            // "CommonTools" becomes the key "commontools"; the culture part keeps its case to
            // match the table keys.
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = requestedAssemblyName.CultureInfo.Name + "." + name;
            }
            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, name))
            {
                // Null here lets ResolveAssembly record the miss in nullCache.
                if (stream == null)
                {
                    return null;
                }
                assemblyData = ReadStream(stream);
            }
            // Symbols are looked up with the same key; when found, both byte arrays are loaded
            // together so the assembly comes with its debug symbols.
            using (var stream = LoadStream(symbolNames, name))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            return Assembly.Load(assemblyData);
        }

        /// <summary>
        /// Handler for AppDomain.AssemblyResolve, tried in order: cached miss, already loaded,
        /// embedded resource, then a plain load for retargetable names. Returning null tells the
        /// runtime this handler cannot supply the name.
        /// </summary>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                // A name that failed before returns null without parsing it or reading resources
                // again. The lock is released before the lookup, so two threads may both miss the
                // same name and both write the same marker.
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }
            var name = new AssemblyName(e.Name);
            // Checking loaded assemblies first keeps an embedded assembly from being loaded again
            // from bytes on every request.
            var existingAssembly = ReadExistingAssembly(name);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, name);

            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // The miss is recorded before the retargetable fallback runs, so a later
                    // request for this name returns null even if this fallback succeeds.
                    nullCache[e.Name] = true;
                }

                // Assembly.Load may raise AssemblyResolve again for the same name; because the
                // marker is already set, that nested call returns null at once instead of
                // recursing.
                if ((name.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    assembly = Assembly.Load(name);
                }
            }

            return assembly;
        }

        /// <summary>
        /// Maps the lower-case key built in ReadFromEmbeddedResources to a manifest resource name;
        /// filled once by the static constructor.
        /// </summary>
        static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        /// <summary>
        /// Same keys mapped to symbol resource names; an absent key makes the assembly load without
        /// symbols.
        /// </summary>
        static Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        /// <summary>
        /// 0 until Attach first runs, then 1; an int so Interlocked.Exchange can flip it.
        /// </summary>
        static int isAttached;

        /// <summary>
        /// Runs before the class is first used, so the tables are full before Attach can hook the
        /// handler. Every resource name here ends in ".compressed" and so goes through the inflate
        /// branch of LoadStream.
        /// </summary>
        static AssemblyLoader()
        {
            assemblyNames.Add("calibrationuiwpf", "costura.calibrationuiwpf.dll.compressed");
            assemblyNames.Add("commontools", "costura.commontools.dll.compressed");
            assemblyNames.Add("commonwpftools", "costura.commonwpftools.dll.compressed");
            assemblyNames.Add("communicationtools", "costura.communicationtools.dll.compressed");
            assemblyNames.Add("costura", "costura.costura.dll.compressed");
            assemblyNames.Add("cs-CZ.dgscommoncontrols.resources", "costura.cs-CZ.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("de-DE.dgscommoncontrols.resources", "costura.de-DE.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("dgscommoncontrols", "costura.dgscommoncontrols.dll.compressed");
            assemblyNames.Add("dotnetreactor", "costura.dotnetreactor.dll.compressed");
            assemblyNames.Add("el-GR.dgscommoncontrols.resources", "costura.el-GR.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("es-ES.dgscommoncontrols.resources", "costura.es-ES.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("fr-FR.dgscommoncontrols.resources", "costura.fr-FR.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("generalhardware", "costura.generalhardware.dll.compressed");
            assemblyNames.Add("hardwaretools", "costura.hardwaretools.dll.compressed");
            assemblyNames.Add("hr-HR.dgscommoncontrols.resources", "costura.hr-HR.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("iagraphwpf", "costura.iagraphwpf.dll.compressed");
            assemblyNames.Add("it-IT.dgscommoncontrols.resources", "costura.it-IT.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("ja-JP.dgscommoncontrols.resources", "costura.ja-JP.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("ko-KR.dgscommoncontrols.resources", "costura.ko-KR.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("librahardware", "costura.librahardware.dll.compressed");
            assemblyNames.Add("licenseinterface", "costura.licenseinterface.dll.compressed");
            assemblyNames.Add("mathnet.numerics", "costura.mathnet.numerics.dll.compressed");
            assemblyNames.Add("microsoft.expression.interactions", "costura.microsoft.expression.interactions.dll.compressed");
            assemblyNames.Add("nb-NO.dgscommoncontrols.resources", "costura.nb-NO.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("pl-PL.dgscommoncontrols.resources", "costura.pl-PL.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("pt-BR.dgscommoncontrols.resources", "costura.pt-BR.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("ru-RU.dgscommoncontrols.resources", "costura.ru-RU.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("sharpcompress", "costura.sharpcompress.dll.compressed");
            assemblyNames.Add("sl-SI.dgscommoncontrols.resources", "costura.sl-SI.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("standardcommunication", "costura.standardcommunication.dll.compressed");
            assemblyNames.Add("system.windows.interactivity", "costura.system.windows.interactivity.dll.compressed");
            assemblyNames.Add("tr-TR.dgscommoncontrols.resources", "costura.tr-TR.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("usbcommunication", "costura.usbcommunication.dll.compressed");
            assemblyNames.Add("xmlhelper", "costura.xmlhelper.dll.compressed");
            assemblyNames.Add("zh-CN.dgscommoncontrols.resources", "costura.zh-CN.dgscommoncontrols.resources.dll.compressed");
        }

        public static void Attach()
        {
            // Exchange sets the flag and returns the old value atomically, so only the first
            // caller subscribes and repeated or concurrent calls add no second handler.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
