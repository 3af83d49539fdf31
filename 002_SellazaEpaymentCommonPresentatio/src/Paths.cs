using System;
using System.IO;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.PresentationModel
{
    /// <summary>This class contains static utility methods for dealing with file paths.</summary>
    public static class Paths
    {
        /// <summary>This method checks if the two supplied paths point to the same location.</summary>
        /// <param name="path1">The path to compare</param>
        /// <param name="path2">The other path to compare</param>
        /// <returns>True if the two paths point to the same location, false otherwise.</returns>
        public static bool AreEqual(string path1, string path2)
        {
            // Both paths are made absolute first, so relative forms such as "a\..\b" and "b"
            // compare equal.
            string expanded1 = Path.GetFullPath(path1);
            string expanded2 = Path.GetFullPath(path2);
            // The comparison ignores case, so "C:\Data" and "c:\data" are treated as the same
            // location.
            return expanded1.ToLower() == expanded2.ToLower();
        }

        /// <summary>This method gets the full name of the path, minus extension.</summary>
        /// <param name="path">The path whose name to get</param>
        public static string GetFullNameWithoutExtension(string path)
        {
            // The directory part is kept, so "C:\x\report.txt" becomes "C:\x\report".
            string dir = Path.GetDirectoryName(path);
            string fileWithoutExtension = Path.GetFileNameWithoutExtension(path);
            return Path.Combine(dir, fileWithoutExtension);
        }

        /// <summary>This method prepares the supplied path name for usage.</summary>
        /// <param name="pathName">The path name to prepare</param>
        public static string PreparePathName(string pathName)
        {
            if (String.IsNullOrEmpty(pathName))
                return pathName;

            string trimmed = pathName.Trim();

            // Surrounding quotes are removed, as happens with a path pasted from a shell or
            // Explorer.
            if (trimmed.StartsWith("\""))
            {
                trimmed = trimmed.RemoveStart("\"");
            }
            if (trimmed.EndsWith("\""))
            {
                trimmed = trimmed.RemoveEnd("\"");
            }

            // Expansion comes after quote removal, so "%TEMP%\a" inside quotes is still expanded.
            trimmed = Environment.ExpandEnvironmentVariables(trimmed);

            return trimmed;
        }

        /// <summary>This method returns the relative path to "path" relative to "basePath" by returning a series of ".."'s in this order.</summary>
        /// <param name="path">The path whose relative path to calculate</param>
        /// <param name="basePath">The path used as calculation base for calculating the relative path</param>
        public static string GetRelativePath(string path, string basePath)
        {
            string pathExpanded = Path.GetFullPath(path);
            string basePathExpanded = Path.GetFullPath(basePath);

            string relativePrefix = "";
            string currentPath = basePathExpanded;

            // Walks the base path up one directory at a time until it is a prefix of the target,
            // adding one ".." per step.
            while (true)
            {
                string currentPathLeft = pathExpanded.Left(currentPath.Length);

                // The prefix test only matches at a directory boundary, so a base "C:\ab" does not
                // match the target "C:\abc\x".
                if (String.Equals(currentPath, currentPathLeft, StringComparison.InvariantCultureIgnoreCase)
                    && (pathExpanded.Length == currentPath.Length || currentPath.EndsWith("\\") || pathExpanded[currentPath.Length] == '\\'))
                {
                    break;
                }

                currentPath = Path.GetDirectoryName(currentPath);

                // Reaching above the root means the two paths share no root, for example when they
                // are on different drives, and null is returned.
                if (currentPath == null)
                {
                    return null;
                }

                if (relativePrefix.Length > 0) relativePrefix += "\\";
                relativePrefix += "..";
            }

            // A target that lies inside the base starts with ".", giving ".\sub\file".
            if (relativePrefix == "") relativePrefix = ".";

            var rest = pathExpanded.Rest(currentPath.Length).RemoveStart("\\");

            return Strings.Join(@"\", relativePrefix, rest);
        }
    }
}
