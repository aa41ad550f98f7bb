using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Utility
{
    /// <summary>
    /// Parses command line arguments.
    /// </summary>
    public class CommandLineArguments : ICommandLineArguments
    {
        /// <summary>
        /// The options parsed from the command line arguments.
        /// </summary>
        private Dictionary<string, List<string>> options = new Dictionary<string, List<string>>();

        /// <summary>
        /// Initializes a new instance of the CommandLineArguments class.
        /// </summary>
        public CommandLineArguments()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CommandLineArgs class.
        /// </summary>
        /// <param name="args">The command line arguments.</param>
        /// <param name="style">The option style.</param>
        public CommandLineArguments(string[] args, CommandLineArgumentsStyle style)
        {
            Parse(args, style);
        }

        /// <summary>
        /// Parses an array of command line arguments as options with an equals
        /// argument assigner.
        /// </summary>
        /// <param name="args">The array of arguments to parse.</param>
        private void parseAsSlashEquals(string[] args)
        {

            foreach (string argument in args)
            {
                // The first group captures the key, including '/' and '?', and the third captures
                // everything after '='; for "/Port=COM3,COM4" the key is "/port" and the text is
                // "COM3,COM4".
                Match match1 = new Regex("([\\w\\?/]+)([=]([ \\S]+))*").Match(argument);
                if (match1.Success)
                {
                    String key = match1.Groups[1].Value;
                    key = key.ToLower();
                    // A repeated key throws ArgumentException, because Add rejects duplicates.
                    options.Add(key, new List<string>());
                    // Groups.Count is always 4 for this pattern, even when there is no '=', so the
                    // value text may simply be empty and skip the loop.
                    if (match1.Groups.Count == 4)
                    {
                        string values = match1.Groups[3].Value;
                        while (values.Length > 0)
                        {
                            // Each pass takes the text before the first comma as one value and
                            // keeps the rest after the comma for the next pass.
                            match1 = new Regex("([\\w\\d._@/:=;#\\+\\-\\\\!\\\\$\\ ]+)(,([ \\S]+))?").Match(values);
                            if (match1.Success)
                            {
                                options[key].Add(match1.Groups[1].Value);

                                // Groups.Count is always 4 here too, so a value with no comma
                                // leaves the remainder empty, which ends the loop.
                                if (match1.Groups.Count == 4)
                                {
                                    values = match1.Groups[3].Value;
                                }
                            }
                            else
                            {
                                // Text that the value pattern cannot match stops parsing of this
                                // option, and the values already collected are kept.
                                break;
                            }

                        }
                    }
                }

            }
        }

        /// <summary>
        /// Parses an array of command line arguments as options with a dash
        /// argument assigner.
        /// </summary>
        /// <param name="args">The array of arguments to parse.</param>
        private void parseAsDash(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // Only tokens that start with '-' become keys; a loose token that does not follow
                // a key is ignored.
                if (args[i].StartsWith("-"))
                {
                    string key = args[i].ToLower();
                    // The key keeps its leading dash and is lowercased; a repeated option throws
                    // ArgumentException.
                    options.Add(key, new List<string>());
                    if (i + 1 < args.Length)
                    {
                        // A following token becomes this option's value only if it does not start
                        // with '-', so a negative number such as "-5" is read as the next option
                        // instead.
                        if (false == args[i + 1].StartsWith("-"))
                        {
                            // Surrounding quotes are stripped, and i is advanced so the value is
                            // not looked at again as a token.
                            string value = args[i + 1].TrimStart('"').TrimEnd('"');
                            options[key].Add(value);
                            i++;
                        }
                        else
                        {
                            // A flag with no value is stored as the string "true", so every key
                            // parsed here has exactly one value.
                            options[key].Add("true");
                        }
                    }
                    else
                    {
                        options[key].Add("true");
                    }
                }
            }
        }

        /// <summary>
        /// Parses a string array of command line arguments.
        /// </summary>
        /// <param name="args">The command line arguments to parse.</param>
        /// <param name="style">The command line style to parse the arguments with.
        /// </param>
        public void Parse(string[] args, CommandLineArgumentsStyle style)
        {
            // Any style other than SlashEquals is parsed as dash style.
            if (style == CommandLineArgumentsStyle.SlashEquals)
            {
                parseAsSlashEquals(args);
            }
            else
            {
                parseAsDash(args);
            }
        }

        /// <summary>
        /// Gets the number of key-value pairs contained in this
        /// CommandLineArguments instance.
        /// </summary>
        public int Count
        {
            get
            {
                return options.Count;
            }
        }

        /// <summary>
        /// Gets a dictionary representation of the list of command line options.
        /// </summary>
        public Dictionary<string, List<string>> Options
        {
            get
            {
                // This returns the live dictionary, so callers can change the parsed options.
                return options;
            }
        }

        /// <summary>
        /// Determines whether the CommandLineArguments contains a specific option.
        /// </summary>
        /// <param name="option">The option to check for.</param>
        /// <returns>true if the CommandLineArguments contains the option; otherwise,
        /// false.</returns>
        public bool ContainsArg(string option)
        {
            // Keys are stored lowercased, so the lookup is case-insensitive; a dash-style option
            // must still be passed with its leading '-'.
            string lcOption = option.ToLower();
            return options.ContainsKey(lcOption);
        }

        /// <summary>
        /// Gets the value associated with the specified option.
        /// </summary>
        /// <param name="option">The option whose value to get.</param>
        /// <param name="vals">A list of the values associated with the option.</param>
        /// <returns>true if the CommandLineArguments contains the option; otherwise,
        /// false.</returns>
        public bool TryGetValue(string option, out List<string> vals)
        {
            string lcOption = option.ToLower();
            return options.TryGetValue(lcOption, out vals);
        }

        /// <summary>
        /// Gets the value associated with the specified option.
        /// </summary>
        /// <param name="option">The option whose value to get.</param>
        /// <param name="val">The value associated with the option.</param>
        /// <returns>true if the command line arguments contains the option; otherwise,
        /// false.</returns>
        public bool TryGetValue(string option, out string val)
        {
            val = "";
            List<string> vals;
            if (!TryGetValue(option, out vals))
            {
                return false;
            }
            // An option with no values or with several values reports false, and val stays "".
            if (vals.Count != 1)
            {
                return false;
            }
            val = vals[0];
            return true;
        }

        /// <summary>
        /// Gets the value associated with the specified option.
        /// </summary>
        /// <param name="option">The option whose value to get.</param>
        /// <param name="val">The value associated with the option.</param>
        /// <returns>true if the command line arguments contains the option; otherwise,
        /// false.</returns>
        public bool TryGetValue(string option, ref int val)
        {
            List<string> vals;
            if (!TryGetValue(option, out vals))
            {
                return false;
            }
            // When the method returns false, val keeps whatever the caller passed in.
            if (vals.Count != 1)
            {
                return false;
            }
            try
            {
                // An out-of-range number throws OverflowException, which this catch does not
                // handle.
                val = Convert.ToInt32(vals[0]);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the command line arguments object to its equivalent string
        /// representation.
        /// </summary>
        /// <returns>A string array representation of on its equivalent string
        /// representation.</returns>
        public string[] Try(string option)
        {
            List<String> vals;
            if (TryGetValue(option, out vals))
            {
                // An option with no values gets "true" added to the stored list itself, so later
                // lookups also see a value.
                if (vals.Count == 0)
                {
                    vals.Add("true");
                }
                string[] ret = new string[vals.Count];
                for (int i = 0; i < vals.Count; i += 1)
                {
                    ret[i] = vals[i];
                }
                return ret;
            }
            // A missing option yields an empty array, never null.
            return new string[0];
        }
    }

}
