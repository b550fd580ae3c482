/*
 * Parses command-line options into a SameFilesEngine, compares one file with a second file or with
 * a target directory, prints each result through engine events, and turns the outcome into a
 * process exit code. The constructor declares the options, AdjustCmdLineOptions copies the parsed
 * flags into the engine and its line comparer, and Main relies on those settings when it reads
 * OptErrorCode.
 */
using System;
using System.IO;
using LR.App;
using LR.IO;
using Shell.NET.Core.Engines;

namespace Shell.NET.SameFiles
{
    public class App : CmdLineApp
    {
        [STAThread]
        static void Main(string[] args)
        {
            // initialize
            CmdLineApp app = new App();
            // The value returned by Enter becomes the process exit code, so the codes from Main
            // (0, 2, 100, 101) reach the caller.
            Environment.Exit(app.Enter(args));
        }

	#region Fields
        /// <summary>
        /// The engine is shared by option setup and the comparison run, so its settings must be
        /// applied before Main calls SameFiles.
        /// </summary>
        SameFilesEngine m_engine = new SameFilesEngine();
	#endregion

	#region Constructor
        protected App()
        {
            AddCmdLineOption("binary-mode", 'B', false, false, "false", "-B", "use binary mode.");
            AddCmdLineOption("ignore-case", 'C', false, false, "false", "-C", "ignore case.");
            AddCmdLineOption("report-diff", 'D', false, false, "false", "-D", "report only if files are differents.");
            AddCmdLineOption("report-same", 'S', false, false, "false", "-S", "report only if files are identicals.");
            AddCmdLineOption("trim", 'b', false, false, "false", "-b", "ignore leading and trailing whitespaces.");
            AddCmdLineOption("target-dir", 'd', true, false, "", "-d dir", "target directory to compare against.");
            AddCmdLineOption("error-code", 'e', false, false, "false", "-e", "result code only: 100: same file, 101: not the same, other: error.");
            AddCmdLineOption("ignore-spaces", 's', false, false, "false", "-s", "ignore whitespaces.");
            AddCmdLineOption("stats", 'v', false, false, "false", "-v", "report statistics.");
            AddCmdLineOption("skip-fields", '-', true, false, "0", "-number", "skip number fields.");
            AddCmdLineOption("skip-chars", '+', true, false, "0", "+number", "skip number chars.");
        }
	#endregion
	
	#region overrides

        protected override string[] UsageLines
        {
            get
            {
                return new string[] { "usage: SameFiles [options] file1 file2+" };
            }
        }

        protected override bool AdjustCmdLineOptions()
        {
            // If the base class rejects the options, the engine is left unconfigured and false is
            // passed back.
            if (! base.AdjustCmdLineOptions())
                return false;

            // prepare engine
            m_engine.TextLineComparer.IgnoreCase = IsOptionSet('C');
            m_engine.TextLineComparer.Trim = IsOptionSet('b');
            m_engine.TextLineComparer.IgnoreSpaces = IsOptionSet('s');
            m_engine.OptBinary = IsOptionSet('B');
            m_engine.OptErrorCode = IsOptionSet('e');
            m_engine.OptReportDiff = IsOptionSet('D');
            m_engine.OptReportSame = IsOptionSet('S');
            // Both defaults are "0", so nothing is skipped unless +number or -number is given.
            m_engine.TextLineComparer.SkipChars = int.Parse(GetOption('+'));
            m_engine.TextLineComparer.SkipFields = int.Parse(GetOption('-'));

            return true;
        }

        protected override int Main()
        {
            // do the comparison
            if (m_opttail == null || m_opttail.Length < 2 || m_opttail.Length > 2 && GetOption('d') == "")
                return 2;
            m_engine.OnFileNotFound += new SameFilesEngine.FileNotFound(OnFileNotFound);
            m_engine.OnDifferentFiles += new SameFilesEngine.DifferentFiles(OnDifferentFiles);
            m_engine.OnIdenticalFiles += new SameFilesEngine.IdenticalFiles(OnIdenticalFiles);
            bool comparisonResult;
            // Without -d only the first two names are compared. With -d the first name, the
            // directory and the whole tail with start index 1 are passed on.
            if (GetOption('d').Equals(""))
                comparisonResult = m_engine.SameFiles(m_opttail[0], m_opttail[1]);
            else
                comparisonResult = m_engine.SameFiles(m_opttail[0], GetOption('d'), m_opttail, 1);

            // With -e the result decides the exit code (100 or 101) and statistics are skipped.
            // Without -e the exit code is 0 whatever the outcome.
            if (comparisonResult) 
            {
                if (m_engine.OptErrorCode)
                    return 100;
            }
            else if (m_engine.OptErrorCode)
                return 101;
            
            if (IsOptionSet('v'))
            {
                StdOut.WriteLine("Stats:");
                StdOut.WriteLine("\tScanned   files: {0}", m_engine.StatTotalFiles);
                StdOut.WriteLine("\tIdentical files: {0}", m_engine.StatTotalIdenticals);
                StdOut.WriteLine("\tDifferent files: {0}", m_engine.StatTotalDifferents);
            }

            return 0;
        }
	#endregion

        /// <summary>
        /// Identical and different pairs go to standard output as relative names; a missing file
        /// goes to standard error with its name as given.
        /// </summary>
        void OnIdenticalFiles(string name1, string name2)
        {
            StdOut.WriteLine("{0} and {1} are identicals.", FileLib.RelativeName(name1), FileLib.RelativeName(name2));
        }

        void OnDifferentFiles(string name1, string name2)
        {
            StdOut.WriteLine("{0} and {1} are differents.", FileLib.RelativeName(name1), FileLib.RelativeName(name2));
        }

        void OnFileNotFound(string name)
        {
            StdErr.WriteLine("File {0} does not exist!", name);
        }
    }
}
