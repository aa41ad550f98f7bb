/*
 * Splits a log file into one file per thread id. SplitLogIntoLogEntries groups lines into entries
 * that start at a <Debug>, <Error> or <Info> line. SeparateByThread buckets those entries by the
 * number after the comma in a bracketed "[a.b.c.d: n,id]" tag. WriteFiles then writes each bucket
 * next to the input file, with the id appended to the file name. Entries without such a tag are
 * dropped.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace IPLogSplit
{
    internal class IPLogSplit
    {
        private static List<string> SplitLogIntoLogEntries(string logFile)
        {
            using (StreamReader reader = new StreamReader(logFile)) {
                string output = null;
                StringBuilder line = new StringBuilder();
                List<string> lines = new List<string>();
                char delimeter = '\n';
                foreach (string readLine in reader.ReadLines(delimeter)) {
                    string trimmedLine = readLine.Trim();
                    // A marker line closes the open entry and starts a new one. Lines before the
                    // first marker form an entry of their own, and all other lines are appended to
                    // whichever entry is open.
                    if ((trimmedLine.StartsWith("<Debug>")) ||
                        (trimmedLine.StartsWith("<Error>")) ||
                        (trimmedLine.StartsWith("<Info>"))) {
                        output = line.ToString();
                        if (!String.IsNullOrEmpty(output)) {
                            lines.Add(output);
                        }
                        line = new StringBuilder();
                        // The delimiter removed by ReadLines is put back, so each entry keeps its
                        // line breaks when written out.
                        line.Append(readLine + delimeter);
                        continue;
                    }
                    line.Append(readLine + delimeter);
                }
                output = line.ToString();
                if (!String.IsNullOrEmpty(output)) {
                    lines.Add(output);
                }
                return lines;
            }
        }

        private static Dictionary<long, List<string>> SeparateByThread(List<string> lines)
        {
            string rootPattern = @".*\[\d+\.\d+\.\d+\.\d+:\s\d+\,(\d+)\].*";
            Dictionary<long, List<string>> output = new Dictionary<long, List<string>>();
            foreach (string line in lines) {
                Match match = Regex.Match(line, rootPattern, RegexOptions.IgnoreCase);
                if (match.Success) {
                    long id = Convert.ToInt64(match.Groups[1].Value);
                    if (!output.ContainsKey(id)) {
                        output.Add(id, new List<string>());
                    }
                    output[id].Add(line);
                }
            }
            return output;
        }

        private static void WriteFiles(string originalFile, Dictionary<long, List<string>> lineLists)
        {
            string filePath = Path.GetFullPath(originalFile);
            string directoryName = Path.GetDirectoryName(filePath);
            string filenameWithoutExt = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);
            foreach (KeyValuePair<long, List<string>> entry in lineLists) {
                using (StreamWriter writer = new StreamWriter(
                    Path.Combine(directoryName, filenameWithoutExt + "_" + entry.Key + extension))) {
                    foreach (string entryLine in entry.Value) {
                        // Each entry already ends with its newline, so Write is used rather than
                        // WriteLine.
                        writer.Write(entryLine);
                    }
                }
            }
        }

        private static void Main(string[] args)
        {
            if (args.Length < 1) {
                Console.WriteLine("Usage: IPLogSplit <file.log>");
                return;
            }
            Dictionary<long, List<string>> splitLineThreads =
                SeparateByThread(SplitLogIntoLogEntries(args[0]));
            WriteFiles(args[0], splitLineThreads);
        }
    }
}
