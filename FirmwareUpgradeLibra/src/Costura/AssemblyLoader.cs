/*
 * Resolves assemblies the runtime cannot find by loading them from manifest resources of the
 * executing assembly. Attach registers ResolveAssembly on AppDomain.AssemblyResolve once. Each
 * request then checks nullCache for earlier misses, then the assemblies already loaded in the
 * domain, then the name-to-resource map that the static constructor fills. A resource whose name
 * ends in ".compressed" is inflated with DeflateStream into memory. Its bytes go to Assembly.Load,
 * together with symbol bytes when symbolNames has the same key. Misses are remembered by full
 * requested name, so a repeated request returns null at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Guards nullCache, because AssemblyResolve can be raised from several threads at once.
        /// </summary>
        private static object nullCacheLock = new object();
        /// <summary>
        /// Keys are full display names exactly as given in ResolveEventArgs.Name that found no
        /// embedded resource; only presence matters, the value is always true.
        /// </summary>
        private static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Key is the lowercase simple name, prefixed by the unchanged culture name and a dot for
        /// culture-specific requests, such as "de-DE.dgscommoncontrols.resources"; value is the
        /// manifest resource name.
        /// </summary>
        private static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        /// <summary>
        /// Same key shape as assemblyNames; an entry makes ReadFromEmbeddedResources load debug
        /// symbols alongside the image.
        /// </summary>
        private static Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        /// <summary>
        /// The runtime runs this before any member is used, so the map is complete before
        /// ResolveAssembly can be called.
        /// </summary>
        static AssemblyLoader()
        {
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
            assemblyNames.Add("hr-HR.dgscommoncontrols.resources", "costura.hr-HR.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("it-IT.dgscommoncontrols.resources", "costura.it-IT.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("ja-JP.dgscommoncontrols.resources", "costura.ja-JP.dgscommoncontrols.resources.dll.compressed");
            assemblyNames.Add("ko-KR.dgscommoncontrols.resources", "costura.ko-KR.dgscommoncontrols.resources.dll.compressed");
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
            assemblyNames.Add("zh-CN.dgscommoncontrols.resources", "costura.zh-CN.dgscommoncontrols.resources.dll.compressed");
        }

        public static void Attach()
        {
            // Exchange stores 1 and returns the previous value, so only the first of any number of
            // repeated or concurrent calls subscribes; a second subscription would run each
            // resolution twice.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
        private static string CultureToString(CultureInfo culture)
        {
            // A null culture and the invariant culture both give "", so they compare equal in
            // ReadExistingAssembly.
            if (culture == null)
            {
                return "";
            }

            return culture.Name;
        }
        /// <summary>
        /// Returns the first loaded assembly whose simple name and culture match, ignoring case;
        /// version and public key token are not compared, so any loaded version satisfies the
        /// request.
        /// </summary>
        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (var assembly in currentAssemblies)
            {
                var assemblyName = assembly.GetName();

                if (!string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                if (!string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Not Matching Culture
                    continue;
                }

                return assembly;
            }

            return null;
        }
        private static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }
        private static Stream LoadStream(string fullName)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();

            // Compressed resources are raw deflate data, inflated into a MemoryStream rewound to
            // 0; the resource stream and DeflateStream are disposed on leaving the using blocks,
            // the returned MemoryStream is not.
            if (fullName.EndsWith(".compressed"))
            {
                using (var stream = executingAssembly.GetManifestResourceStream(fullName))
                using (var decompressStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(decompressStream, memStream);

                    memStream.Position = 0;
                    return memStream;
                }
            }

            // Uncompressed resources are returned as the resource stream itself, which is null
            // when no resource has that name.
            return executingAssembly.GetManifestResourceStream(fullName);
        }
        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }
        /// <summary>
        /// Sizes the buffer from stream.Length and fills it with one Read; for the MemoryStream
        /// returned for compressed resources, that single call copies every byte.
        /// </summary>
        private static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }
        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            // Satellite requests get the culture prefix without lowercasing it:
            // "DgsCommonControls.resources, Culture=de-DE" becomes
            // "de-DE.dgscommoncontrols.resources".
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = requestedAssemblyName.CultureInfo.Name + "." + name;
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, name))
            {
                if (stream == null)
                {
                    return null;
                }

                assemblyData = ReadStream(stream);
            }

            // Symbols are optional; without an entry the image is loaded alone.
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
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var requestedAssemblyName = new AssemblyName(e.Name);

            // Reusing an already loaded assembly keeps one copy per name and culture; loading the
            // bytes again would give a second assembly with distinct types.
            var existingAssembly = ReadExistingAssembly(requestedAssemblyName);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);
            if (assembly == null)
            {
                // The miss is cached before the retargetable fallback, so a later request with the
                // same name returns null without trying Assembly.Load again.
                lock (nullCacheLock)
                {
                    nullCache[e.Name] = true;
                }

                // For a retargetable reference, loading by name hands the request back to the
                // runtime's own binding instead of returning null.
                if ((requestedAssemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    return Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        private static int isAttached;
    }
}
