/*
 * Turns a path into one relative to the current working directory, as read at call time.
 */
using System.IO;

namespace LR.IO
{
    /// <summary>
    /// File name helpers.
    /// </summary>
    public class FileLib
    {
        public static string RelativeName(string name)
        {
            return Path.GetRelativePath(Directory.GetCurrentDirectory(), name);
        }
    }
}
