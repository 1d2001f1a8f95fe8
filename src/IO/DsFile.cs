/*
 * Finds and loads assemblies by name and informational version. LoadAssembly tries a given folder,
 * then the Windows assembly folder, then the user's NuGet package cache. Each search goes through
 * GetAssemblyPath, which scans the tree for name.dll and returns the first file whose version
 * passes General.Compare. An empty version in the returned pair means nothing was found. Load and
 * version-read errors are caught, giving null or an empty string instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ValraLin.FrameWork.DebugMessages;
using ValraLin.FrameWork.Testing;

namespace ValraLin.FrameWork.IO
{
    public static class DsFile
    {
        public static Assembly IsAssemblyLoaded(string fullName)
        {
            // Matches the full display name exactly and returns the loaded assembly, or null if
            // none matches.
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.FullName == fullName);
        }
        public static Assembly LoadAssembly(string searchPath, string assemblyName, string version, DsComparision comparision = DsComparision.Equal)
        {
            var (filename, fileVersion) = GetAssemblyPath(searchPath, assemblyName, version, comparision);
            // An empty version string is the not-found signal from GetAssemblyPath, so the next
            // location is tried.
            if (string.IsNullOrWhiteSpace(fileVersion))
                (filename, fileVersion) = GetAssemblyPathFromGac(assemblyName, version, comparision);
            if (string.IsNullOrWhiteSpace(fileVersion))
                (filename, fileVersion) = GetAssemblyPathFromNuGet(assemblyName, version, comparision);
            if (string.IsNullOrWhiteSpace(fileVersion))
                return null;

            return LoadAssembly(filename);
        }
        public static (string, string) GetAssemblyPathFromGac(string assemblyName, string version, DsComparision comparision = DsComparision.Equal)
        {
            // The folder is the "assembly" directory under the Windows directory.
            var gacPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "assembly");
            return GetAssemblyPath(gacPath, assemblyName, version, comparision);
        }
        public static (string, string) GetAssemblyPathFromNuGet(string assemblyName, string version, DsComparision comparision = DsComparision.Equal)
        {
            // The package cache folder is .nuget/packages under the user profile.
            var nuGetPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages");
            return GetAssemblyPath(nuGetPath, assemblyName, version, comparision);
        }
        public static Assembly LoadAssembly(string filename)
        {
            try
            {
                // LoadFile loads the exact file given. Any failure is caught, and the method
                // returns null.
                return Assembly.LoadFile(filename);
            }
            catch (Exception ex)
            {
                DebugWrite.Error(nameof(LoadAssembly), ex);
            }

            return null;
        }
        /// <summary>
        /// Returns a (Path, Assembly version) tuple from an assembly name.
        /// Example: 
        /// (127.0.0.1\c$\Windows\Microsoft.Net\assembly\GAC_MSIL\System.Xml\v4.0_1.0.0.0__b77a5c561934e089\System.Xml.dll, 1.0.0.0)
        /// </summary>
        public static (string, string) GetAssemblyPath(string searchPath, string assemblyName, string version, DsComparision comparision = DsComparision.Equal)
        {
            // A blank or missing search folder gives the empty pair, the same result as no match,
            // so LoadAssembly moves on.
            if (string.IsNullOrWhiteSpace(searchPath))
                return (string.Empty, string.Empty);
            if (!Directory.Exists(searchPath))
                return (string.Empty, string.Empty);

            var filename = assemblyName + ".dll";
            // The search covers all subfolders, and files are checked as they are enumerated. The
            // first file whose version passes the comparison wins, in whatever order the file
            // system lists them.
            var files = Directory.EnumerateFiles(searchPath, filename, SearchOption.AllDirectories);
            foreach (var file in files)
            {
                var assemblyVersion = GetAssemblyInformationalVersion(file);
                if (General.Compare(assemblyVersion, version, comparision))
                    return (file, assemblyVersion);
            }
            return (string.Empty, string.Empty);
        }

        public static string GetAssemblyInformationalVersion(string filename)
        {
            Assert.IsNotNull(filename);
            try
            {
                // The file is loaded reflection-only to read its metadata. Any exception gives an
                // empty string, which GetAssemblyPath compares like any other version string.
                return GetAssemblyInformationalVersion(Assembly.ReflectionOnlyLoadFrom(filename));
            }
            catch (Exception ex)
            {
                DebugWrite.Warning(ex.Message);
            }
            return string.Empty;
        }
        public static string GetAssemblyInformationalVersion(Assembly assembly)
        {
            Assert.IsNotNull(assembly);
            try
            {
                var attributeType = typeof(AssemblyInformationalVersionAttribute);
                // CustomAttributes returns attribute data without creating attribute instances,
                // which a reflection-only assembly allows. The version is the attribute's first
                // constructor argument.
                var filter = assembly.CustomAttributes.FirstOrDefault(x => x.AttributeType == attributeType);
                if ((filter != null) && filter.ConstructorArguments.Count > 0)
                {
                    var arg = filter.ConstructorArguments[0];
                    return arg.Value.ToString();
                }
            }
            catch (Exception ex)
            {
                DebugWrite.Error(nameof(GetAssemblyInformationalVersion), ex);
            }
            return string.Empty;
        }

        public static MemoryStream ToMemoryStream(string filename)
        {
            Assert.IsNotEmpty(filename);

            if (!File.Exists(filename))
                return null;

            // After CopyTo the stream's Position is at its end, so a caller must reset Position
            // before reading. A missing file gives null instead of a stream.
            var memoryStream = new MemoryStream();
            using (var fileStream = File.OpenRead(filename))
            {
                fileStream.CopyTo(memoryStream);
            }

            return memoryStream;
        }

        public static void Save(string filename, MemoryStream memoryStream, FileMode mode = FileMode.Create)
        {
            Assert.IsNotEmpty(filename);
            Assert.IsNotNull(memoryStream);

            // ToArray copies the whole buffer no matter where Position stands, and WriteAllBytes
            // replaces any existing file.
            var bytes = memoryStream.ToArray();

            File.WriteAllBytes(filename, bytes);
        }

    }
}
