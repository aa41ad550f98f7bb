/*
 * Expands a report template by copying its text and replacing each $$expression$$ with the
 * expression's value. A four-state scanner walks the text one character at a time. Each complete
 * expression is parsed by ReportLibParser against one FunctionEvaluator shared for the whole call,
 * and any header the expression produces is inserted before the page's </head>. On failure the
 * error is logged, stored in Error and an empty string is returned.
 */
using System;
using Antlr.Runtime;
using LorsaNor;

namespace ReportLib
{
  public static class ReportParser
  {
    /// <summary>
    /// Reset at the start of every Parse call, so it holds only the latest call's message.
    /// </summary>
    public static String Error { get; private set; }

    private enum ParseState
    {
      TEXT,
      DELIMSTART,
      FUNCTION,
      DELIMEND
    };

    public static String Parse(IDatabaseConnection conn, DateTime startDate, DateTime endDate, string text)
    {
      String result = "";
      String function = "";
      Error = "";
      FunctionEvaluator fn = new FunctionEvaluator(conn, startDate, endDate);
      try
      {
        Int32 i = 0;
        ParseState state = ParseState.TEXT;
        while (i < text.Length)
        {
          switch (state)
          {
            case ParseState.TEXT:
              if (text[i] == '$')
              {
                state = ParseState.DELIMSTART;
              }
              else
              {
                result += text[i].ToString();
              }
              i++;
              break;
            // A single '$' followed by another character is literal text, so "a$b" comes out as
            // "a$b".
            case ParseState.DELIMSTART:
              if (text[i] == '$')
              {
                function = "";
                state = ParseState.FUNCTION;
              }
              else
              {
                result += "$";
                result += text[i].ToString();
                state = ParseState.TEXT;
              }
              i++;
              break;
            case ParseState.FUNCTION:
              if (text[i] != '$')
              {
                function += text[i].ToString();
              }
              else
              {
                state = ParseState.DELIMEND;
              }
              i++;
              break;
            // A lone '$' inside an expression is kept in it, so "$$x$y$$" evaluates "x$y".
            case ParseState.DELIMEND:
              if (text[i] == '$')
              {
                ReportLibParser parser = new ReportLibParser(new CommonTokenStream(new ReportLibLexer(new ANTLRStringStream(function))));
                parser.FunctionEvaluator = fn;
                parser.StartDate = startDate;
                parser.EndDate = endDate;
                result += parser.Parse();
                if (!string.IsNullOrEmpty(parser.Header))
                {
                  // Only the text produced so far is searched, so </head> must come before the
                  // expression in the template or the header is not inserted.
                  int j = result.IndexOf("</head>", StringComparison.InvariantCultureIgnoreCase);
                  if (j != -1)
                  {
                    result = result.Insert(j, parser.Header);
                  }
                }
                state = ParseState.TEXT;
              }
              else
              {
                function += "$";
                function += text[i].ToString();
                state = ParseState.FUNCTION;
              }
              i++;
              break;
          }
        }
      }
      catch (RecognitionException)
      {
        // function still holds the expression whose parse failed.
        Error = "ERROR:  Could not parse: " + function;
        Utility.Logger.LogError(Error);
        return "";
      }
      catch (Exception ex)
      {
        Error = ex.Message;
        Utility.Logger.LogError(ex);
        return "";
      }
      return result;
    }
  }
}
