using System;
using System.Linq;

namespace Shell.NET.Core.Engines
{
    /// <summary>
    /// Tells whether two text lines are the same under the skip, trim, spaces and case options.
    /// </summary>
    public class TextLineComparer
    {
        public bool IgnoreCase, Trim, IgnoreSpaces;
        public int SkipFields, SkipChars;

        public bool Equals(string line1, string line2)
        {
            return string.Equals(Cut(line1), Cut(line2), IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        string Cut(string line)
        {
            int pos = 0;
            // A field is a run of blanks, then a run of non-blanks.
            for (int field = 0; field < SkipFields; field++)
            {
                while (pos < line.Length && char.IsWhiteSpace(line[pos]))
                    pos++;
                while (pos < line.Length && !char.IsWhiteSpace(line[pos]))
                    pos++;
            }
            line = line.Substring(Math.Min(pos + SkipChars, line.Length));
            if (Trim)
                line = line.Trim();
            if (IgnoreSpaces)
                line = string.Concat(line.Where(c => !char.IsWhiteSpace(c)));
            return line;
        }
    }
}
