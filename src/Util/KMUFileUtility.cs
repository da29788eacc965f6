/*
 * Static helpers for file names and extensions. A name is valid here only if it contains no '%'.
 * ReplaceValidFileName rewrites '%' in the name part into a form that does not clash with an
 * existing file, and the extension checks accept only .JPG images and .MP4 movies.
 */
using System;
using System.IO;

namespace KeyMissionUtility.Util
{
    public class KMUFileUtility
    {
        public static bool IsValidFilename(string fileName)
        {
            // A null fileName throws here, because Contains is called on it.
            if (fileName.Contains("%")) return false;

            return true;
        }

        public static string ReplaceValidFileName(string fileName)
        {
            // Only the file-name part is checked, as only it is changed below.
            if (IsValidFilename(Path.GetFileName(fileName)))
            {
                return fileName;
            }
            else
            {
                // Every '%' in the file name part is replaced and the directory part is left as it
                // is. For example, C:\out\a%d.jpg becomes C:\out\a{+}d.jpg.
                string destination = 
                    Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).Replace("%", "{+}"));
                int count = 0;

                // While the candidate exists, the loop inserts the counter after each "{+}". For
                // a%d.jpg it tries a{+}0d.jpg, then a{+}1d.jpg, and so on until a free name is
                // found.
                while (File.Exists(destination))
                {
                    destination = 
                        Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).Replace("%", "{+}" + count));
                                                                             

                    count++;
                }

                return destination;
            }
        }

        public static bool IsValidFileExtension(string fileName)
        {
            if (IsImageExtension(fileName) || IsMovieExtension(fileName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The extension is upper-cased first, so .mp4 and .Mp4 also match. A name with no
        /// extension gives an empty string and returns false.
        /// </summary>
        public static bool IsMovieExtension(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToUpper();
            if (ext.Equals(".MP4"))
            {
                return true;
            }

            return false;
        }

        public static bool IsImageExtension(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToUpper();
            if (ext.Equals(".JPG"))
            {
                return true;
            }

            return false;
        }

    }
}
