/*
 * Compares two files byte for byte or line by line through TextLineComparer, counts the outcome
 * and reports it through events. A missing file raises OnFileNotFound and leaves every counter
 * unchanged. Set the option fields before comparing.
 */
using System.IO;
using System.Linq;

namespace Shell.NET.Core.Engines
{
    /// <summary>
    /// Compares files as text lines or as bytes, reports each pair through events and counts them.
    /// </summary>
    public class SameFilesEngine
    {
        public delegate void FileNotFound(string name);
        public delegate void DifferentFiles(string name1, string name2);
        public delegate void IdenticalFiles(string name1, string name2);

        public event FileNotFound OnFileNotFound;
        public event DifferentFiles OnDifferentFiles;
        public event IdenticalFiles OnIdenticalFiles;

        public TextLineComparer TextLineComparer = new TextLineComparer();
        /// <summary>
        /// OptReportDiff silences identical reports, OptReportSame silences different ones, and
        /// OptErrorCode silences both; the counters still change.
        /// </summary>
        public bool OptBinary, OptErrorCode, OptReportDiff, OptReportSame;
        public int StatTotalFiles, StatTotalIdenticals, StatTotalDifferents;

        public bool SameFiles(string name1, string name2)
        {
            bool found = true;
            // Both names are checked before returning, so two missing files raise two events.
            foreach (string name in new string[] { name1, name2 })
            {
                if (!File.Exists(name))
                {
                    found = false;
                    OnFileNotFound?.Invoke(name);
                }
            }
            if (!found)
                return false;

            StatTotalFiles++;
            bool same = OptBinary ? File.ReadAllBytes(name1).SequenceEqual(File.ReadAllBytes(name2)) : SameLines(name1, name2);
            if (same)
            {
                StatTotalIdenticals++;
                if (!OptReportDiff && !OptErrorCode)
                    OnIdenticalFiles?.Invoke(name1, name2);
            }
            else
            {
                StatTotalDifferents++;
                if (!OptReportSame && !OptErrorCode)
                    OnDifferentFiles?.Invoke(name1, name2);
            }
            return same;
        }

        public bool SameFiles(string name1, string dir, string[] names, int start)
        {
            bool same = true;
            for (int i = start; i < names.Length; i++)
                same &= SameFiles(name1, Path.Combine(dir, names[i]));
            return same;
        }

        bool SameLines(string name1, string name2)
        {
            // ReadAllLines takes \n and \r\n endings alike.
            string[] lines1 = File.ReadAllLines(name1);
            string[] lines2 = File.ReadAllLines(name2);
            // Zip stops at the shorter file, so the length check is what makes an extra line count
            // as a difference.
            return lines1.Length == lines2.Length && lines1.Zip(lines2).All(pair => TextLineComparer.Equals(pair.First, pair.Second));
        }
    }
}
