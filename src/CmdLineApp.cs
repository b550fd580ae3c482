/*
 * Parses arguments against the options a subclass declares, then runs the subclass's Main. A
 * subclass calls AddCmdLineOption before Enter. Enter fills each Option's Value and Set, collects
 * the other arguments into m_opttail, and lets AdjustCmdLineOptions check the result before Main
 * reads it. Command-line mistakes print usage and return 2; an exception from the adjust step or
 * from Main prints only its message and returns 1.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LR.App
{
    /// <summary>
    /// Base of a command-line program: declares its options, parses the arguments and runs Main.
    /// </summary>
    public abstract class CmdLineApp
    {
        /// <summary>
        /// Value starts as the declared default and is replaced by the command line. Set tells
        /// whether the command line gave the option, so a default never satisfies Mandatory.
        /// </summary>
        class Option
        {
            public char Letter;
            public bool HasValue, Mandatory, Set;
            public string Value, Syntax, Description;
        }

	#region Fields
        List<Option> m_options = new List<Option>();
        protected string[] m_opttail;
	#endregion

        protected abstract string[] UsageLines { get; }

        protected abstract int Main();

        /// <summary>
        /// Read from Console on each access, so a later Console.SetOut redirects it.
        /// </summary>
        protected TextWriter StdOut => Console.Out;

        protected TextWriter StdErr => Console.Error;

        protected void AddCmdLineOption(string name, char letter, bool hasValue, bool mandatory, string defaultValue, string syntax, string description)
        {
            m_options.Add(new Option { Letter = letter, HasValue = hasValue, Mandatory = mandatory, Value = defaultValue, Syntax = syntax, Description = description });
        }

        public int Enter(string[] args)
        {
            List<string> tail = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                // "-number" and "+number" set the option whose letter is the sign.
                Option option = arg.Length > 1 && "-+".Contains(arg[0]) && char.IsDigit(arg[1]) ? Find(arg[0]) : null;
                // Options may come after names, so "x y -d" still reaches the missing-value error.
                // A lone "-" or "+word" goes to the tail.
                if (option != null)
                    option.Value = arg.Substring(1);
                else if (arg.Length == 2 && arg[0] == '-' && (option = Find(arg[1])) != null)
                {
                    // A flag takes the value "true"; otherwise the next argument is consumed
                    // whole, even if it starts with '-'.
                    if (!option.HasValue)
                        option.Value = "true";
                    else if (++i < args.Length)
                        option.Value = args[i];
                    else
                        return Usage("missing value for " + arg);
                }
                else if (arg.Length > 1 && arg[0] == '-')
                    return Usage("unknown option " + arg);
                else
                    tail.Add(arg);
                if (option != null)
                    option.Set = true;
            }
            m_opttail = tail.ToArray();
            try
            {
                if (!AdjustCmdLineOptions())
                    return Usage("missing option");
                return Main();
            }
            catch (Exception e)
            {
                StdErr.WriteLine(e.Message);
                return 1;
            }
        }

        protected virtual bool AdjustCmdLineOptions()
        {
            return m_options.TrueForAll(o => o.Set || !o.Mandatory);
        }

        protected bool IsOptionSet(char letter)
        {
            // The letter must be declared, since Find returns null otherwise.
            return Find(letter).Set;
        }

        protected string GetOption(char letter)
        {
            return Find(letter).Value;
        }

        Option Find(char letter)
        {
            // When letters repeat, the first declared option wins.
            return m_options.Find(o => o.Letter == letter);
        }

        int Usage(string message)
        {
            StdErr.WriteLine(message);
            foreach (string line in UsageLines)
                StdErr.WriteLine(line);
            foreach (Option o in m_options)
                StdErr.WriteLine("  {0,-8} {1}", o.Syntax, o.Description);
            return 2;
        }
    }
}
