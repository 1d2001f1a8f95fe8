/*
 * xUnit tests for the file helpers. DsFile finds, versions and loads assemblies from a folder, the
 * NuGet cache or the GAC, and copies files through memory streams; DsPath combines, creates, walks
 * up and empties folders. The assembly checks use the library dll in the folder it was loaded
 * from, and the folder checks run under fresh temporary folders.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using ValraLin.FrameWork.Exceptions;
using ValraLin.FrameWork.IO;
using Xunit;

namespace ValraLin.FrameWork.Tests
{
    public class IoTests
    {
        [Fact]
        public void DsFile_FindsAssembliesByNameAndInformationalVersion()
        {
            var lib = typeof(General).Assembly;
            // A matching full name returns the loaded Assembly itself, and an unknown name returns
            // null.
            Assert.Same(lib, DsFile.IsAssemblyLoaded(lib.FullName));
            Assert.Null(DsFile.IsAssemblyLoaded("NoSuchAssembly, Version=1.0.0.0"));

            var version = DsFile.GetAssemblyInformationalVersion(lib);
            Assert.Equal(lib.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion, version);
            var dir = Path.GetDirectoryName(lib.Location);
            var file = Path.Combine(dir, "ValraLin.FrameWork.dll");
            Assert.Equal(version, DsFile.GetAssemblyInformationalVersion(file));
            // The dll's informational version must equal the one given, or compare to it with the
            // DsComparision operator; on no match or a missing folder both strings are empty.
            Assert.Equal((file, version), DsFile.GetAssemblyPath(dir, "ValraLin.FrameWork", version));
            Assert.Equal((file, version), DsFile.GetAssemblyPath(dir, "ValraLin.FrameWork", "0", DsComparision.Greater));
            Assert.Equal(("", ""), DsFile.GetAssemblyPath(dir, "ValraLin.FrameWork", "0", DsComparision.Less));
            Assert.Equal(("", ""), DsFile.GetAssemblyPath(Path.Combine(dir, "missing"), "ValraLin.FrameWork", version));
            Assert.Equal("", DsFile.GetAssemblyInformationalVersion(Path.Combine(dir, "missing.dll")));
            Assert.Equal(lib.GetName().Name, DsFile.LoadAssembly(dir, "ValraLin.FrameWork", version).GetName().Name);
            Assert.Null(DsFile.LoadAssembly(Path.Combine(dir, "missing.dll")));

            // The library's package dependencies come from the NuGet cache in the user's profile.
            var jsonVersion = DsFile.GetAssemblyInformationalVersion(typeof(System.Text.Json.JsonSerializer).Assembly);
            // The loaded dependency's version must equal the version found under the NuGet folder
            // in the user profile.
            var (nugetFile, nugetVersion) = DsFile.GetAssemblyPathFromNuGet("System.Text.Json", jsonVersion);
            Assert.Equal(jsonVersion, nugetVersion);
            Assert.StartsWith(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".nuget"), nugetFile);
            Assert.Equal(("", ""), DsFile.GetAssemblyPathFromGac("ValraLin.FrameWork", version));
        }

        [Fact]
        public void DsFile_CopiesFilesThroughMemoryStreams()
        {
            var dir = SettingScope.TempDir();
            var file = Path.Combine(dir, "a.bin");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            var stream = DsFile.ToMemoryStream(file);
            // The stream's position is left at the end, yet Save still writes all three bytes, so
            // Save does not depend on that position.
            Assert.Equal(3, stream.Position);
            DsFile.Save(Path.Combine(dir, "b.bin"), stream);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "b.bin")));
            // A missing file gives null, while an empty path or a null stream throws.
            Assert.Null(DsFile.ToMemoryStream(Path.Combine(dir, "missing.bin")));
            Assert.Throws<AssertFailedException>(() => DsFile.ToMemoryStream(""));
            Assert.Throws<AssertFailedException>(() => DsFile.Save(file, null));
        }

        [Fact]
        public void DsPath_CombinesCreatesWalksUpAndCleans()
        {
            var root = SettingScope.TempDir();
            // Null and empty parts are skipped, and a rooted part discards what came before it, as
            // in Path.Combine.
            Assert.Equal(Path.Combine("a", "b"), DsPath.Combine("a", null, "", "b"));
            Assert.Equal(Path.Combine("/x", "y"), DsPath.Combine("a", "/x", "y"));
            var deep = DsPath.CombineAndCreate(root, "a", "b", "c");
            Assert.True(Directory.Exists(deep));
            Assert.Equal(Path.Combine(root, "new"), DsPath.Create(Path.Combine(root, "new")));
            Assert.True(Directory.Exists(Path.Combine(root, "new")));

            var a = Path.Combine(root, "a");
            // The walk up from deep matches folder names case-insensitively, returns the start
            // folder when its own name matches, and throws when no ancestor matches.
            Assert.Equal(a, DsPath.GoBackToPath(deep, "A"));
            Assert.Equal(deep, DsPath.GoBackToPath(deep, "c"));
            Assert.Throws<DirectoryNotFoundException>(() => DsPath.GoBackToPath(deep, "no-such-folder-" + Path.GetRandomFileName()));
            File.WriteAllText(Path.Combine(a, "x.marker"), "");
            // The result is the nearest folder, from deep upward, holding a file that matches the
            // pattern.
            Assert.Equal(a, DsPath.GoBackToFile(deep, "*.marker"));
            Assert.Throws<FileNotFoundException>(() => DsPath.GoBackToFile(deep, "*." + Path.GetRandomFileName()));

            File.WriteAllText(Path.Combine(deep, "deep.txt"), "");
            File.SetAttributes(Path.Combine(a, "x.marker"), FileAttributes.ReadOnly);
            // The first call removes files, including the read-only one, but keeps subfolders;
            // with true everything under a goes, and a missing folder is created and counts as
            // success.
            Assert.True(DsPath.CleanUpDirectory(a));
            Assert.Empty(Directory.GetFiles(a));
            Assert.True(Directory.Exists(deep));
            Assert.True(DsPath.CleanUpDirectory(a, true));
            Assert.Empty(Directory.EnumerateFileSystemEntries(a));
            Assert.True(DsPath.CleanUpDirectory(Path.Combine(root, "made")));
            Assert.True(Directory.Exists(Path.Combine(root, "made")));

            // A relative folder is cleaned as well.
            var current = Directory.GetCurrentDirectory();
            // The finally block restores the working directory even when an assertion fails.
            Directory.SetCurrentDirectory(root);
            try
            {
                File.WriteAllText(Path.Combine("a", "relative.txt"), "");
                Assert.True(DsPath.CleanUpDirectory("a"));
                Assert.Empty(Directory.GetFiles(a));
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }
        }
    }
}
