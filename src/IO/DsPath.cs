/*
 * Directory helpers. CleanUpDirectory empties a folder, and with subfolders deletes them
 * recursively, stopping at the first failure. GoBackToPath and GoBackToFile walk up parent folders
 * until a folder name or a file pattern matches. Combine joins non-empty parts, and Create makes a
 * folder if missing; CombineAndCreate does both.
 */
using System;
using System.IO;
using System.Linq;
using ValraLin.FrameWork.Testing;

namespace ValraLin.FrameWork.IO
{
    public static class DsPath
    {
        public static bool CleanUpDirectory(string path, bool includingSubdirectories = false)
        {
            Assert.IsNotEmpty(path);

            // A drive root is never emptied; the call just reports success.
            if (General.EqualCi(Directory.GetDirectoryRoot(path), path))
                return true;

            if (!Directory.Exists(path))
            {
                // A missing folder is created and counted as already clean.
                Create(path);
                return true;
            }

            foreach (var file in Directory.GetFiles(path))
            {
                try
                {
                    // GetFiles returns each path with the folder's path in front, so it is used as
                    // it is; combined with path again, a relative folder would be doubled.
                    // Clearing read-only and other attributes lets Delete succeed on protected
                    // files.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
                catch (Exception)
                {
                    // The first file that cannot be deleted ends the cleanup with false, and the
                    // remaining files stay.
                    return false;
                }
            }

            if (!includingSubdirectories) return true;

            foreach (var dir in Directory.GetDirectories(path))
            {
                // Each subfolder is emptied recursively first, because the non-recursive
                // Directory.Delete fails on a folder that still has content.
                if (!CleanUpDirectory(dir, true)) return false;

                try
                {
                    Directory.Delete(dir);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        public static string GoBackToPath(string path, string destinationPath)
        {
            Assert.IsNotEmpty(path);
            Assert.IsNotEmpty(destinationPath);

            // The last path segment is compared case-insensitively with the wanted folder name.
            // Example: path a/src/bin with destination "src" moves up once and returns a/src.
            var dirName = Path.GetFileName(path);
            if (General.CompareCi(destinationPath, dirName) == 0) return path;
            while (true)
            {
                dirName = Path.GetFileName(path);

                if (General.CompareCi(destinationPath, dirName) == 0)
                    return path;

                var outer = Directory.GetParent(path)?.FullName;
                // At a root GetParent gives null, which ends the walk; the exception is thrown
                // when no folder name matched.
                if (outer == null || General.CompareCi(outer, path) == 0)
                    break;

                path = outer;
            }
            throw new DirectoryNotFoundException(destinationPath);
        }

        public static string GoBackToFile(string path, string searchPattern)
        {
            Assert.IsNotEmpty(path);
            Assert.IsNotEmpty(searchPattern);

            while (true)
            {
                // Returns the folder that holds a matching file, not the file, trying the start
                // folder before its parents.
                var files = Directory.EnumerateFiles(path, searchPattern);
                if (files.Count() != 0) return path;

                var outer = Directory.GetParent(path)?.FullName;
                // The walk stops at the root. FileNotFoundException carries the search pattern
                // when no folder up the chain has a match.
                if (outer == null || General.CompareCi(outer, path) == 0)
                    break;

                path = outer;
            }

            throw new FileNotFoundException(searchPattern);
        }
        public static string CombineAndCreate(params object[] values)
        {
            Assert.IsNotNull(values);
            // The combined path is created if missing and returned, so callers can write into it
            // at once.
            return Create(Combine(values));
        }

        public static string Create(string path)
        {
            Assert.IsNotEmpty(path);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        public static string Combine(params object[] values)
        {
            Assert.IsNotNull(values);
            var result = string.Empty;
            foreach (var v in values)
            {
                // Values whose string form is empty are skipped. Path.Combine drops everything
                // before a later rooted part.
                if (General.IsNotEmpty(General.SafeString(v)))
                {
                    result = Path.Combine(result, General.SafeString(v));
                }
            }
            return result;
        }
    }
}
