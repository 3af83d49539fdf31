using System;
using System.IO;

using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Paths
    {
        public static bool AreEqual( string path1, string path2 )
        {
            // Both paths are made full first, so relative and absolute forms of the same file
            // compare equal. The case is ignored.
            string path1Full = Path.GetFullPath( path1 );
            string path2Full = Path.GetFullPath( path2 );
            return path1Full.ToLower() == path2Full.ToLower();
        }

        public static string GetFullNameWithoutExtension( string path )
        {
            string dirName = Path.GetDirectoryName( path );
            string shortName = Path.GetFileNameWithoutExtension( path );
            return Path.Combine( dirName, shortName );
        }

        /// <summary>
        /// Returns null or empty input unchanged. Environment variables are expanded only after the
        /// quotes are removed.
        /// </summary>
        public static string PreparePathName( string pathName )
        {
            if ( string.IsNullOrEmpty( pathName ) )
                return pathName;

            // A pathname from a configuration file may be surrounded by spaces or quotes.
            string p = pathName.Trim();
            // Only one quote is stripped from each end, and each end is checked on its own.
            if ( p.StartsWith( "\"" ) ) {
                p = Strings.RemoveStart( p, "\"" );
            }
            if ( p.EndsWith( "\"" ) ) {
                p = Strings.RemoveEnd( p, "\"" );
            }
            p = Environment.ExpandEnvironmentVariables( p );
            return p;
        }

        /// <summary>
        /// Get a relative path that is relative to "basePath" and can be used in place of "path".
        /// For example: With path = "C:\Windows\System32\rundll32.dll"
        /// and basePath = "C:\Windows\Tracing", it returns "..\System32\rundll32.dll".
        /// Return null if the path is not relative to basePath, e.g. if basePath is not on the same drive.
        /// </summary>
        public static string GetRelativePath( string path, string basePath )
        {
            string fullPath = Path.GetFullPath( path );
            string basePathFull = Path.GetFullPath( basePath );

            string prefix = "";
            string compare = basePathFull;
            // Walks up from basePath one directory at a time, adding "..", until basePath is a
            // prefix of path. The comparison ignores case.
            for (;; )
            {
                string sub = Strings.Left( fullPath, compare.Length );
                if ( String.Equals( compare, sub, StringComparison.InvariantCultureIgnoreCase )
                    && ( fullPath.Length == compare.Length || compare.EndsWith( "\\" ) || fullPath[compare.Length] == '\\' ) )
                    break;

                compare = Path.GetDirectoryName(compare);
                // GetDirectoryName returns null above the root, so a path on another drive gives
                // null.
                if ( compare == null )
                    return null;

                if ( prefix.Length > 0 )
                    prefix += "\\";
                prefix += "..";
            }

            // A path inside basePath itself gets the prefix ".", e.g. ".\sub\file.txt".
            if ( prefix == "" )
                prefix = ".";
            string suffix = Strings.RemoveStart( Strings.Rest( fullPath, compare.Length ), "\\" );
            return Strings.Join( "\\", prefix, suffix );
        }
    }
}
