using System;
using System.Collections.Generic;
using Antlr.Runtime;

namespace ReportLib
{
  /// <summary>
  /// Evaluates one $$expression$$ of a report template:
  ///   report    : statement EOF ;
  ///   statement : ID '=' expr      (keeps the value under the name; emits nothing)
  ///             | expr ;
  ///   expr      : ID '(' (expr (',' expr)*)? ')'   (a FunctionEvaluator call)
  ///             | ID                               (a name set earlier in the report)
  ///             | STRING ;
  /// A function name that FunctionEvaluator does not serve, or a call with the wrong number of
  /// arguments, is a RecognitionException like any other syntax error.
  /// </summary>
  public class ReportLibParser : Parser
  {
    public FunctionEvaluator FunctionEvaluator { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }

    /// <summary>
    /// Chart scripts that Graph calls add; ReportParser puts them before the page's &lt;/head&gt;.
    /// </summary>
    public String Header { get; private set; }

    public ReportLibParser(ITokenStream input)
      : base(input)
    {
      Header = "";
    }

    public String Parse()
    {
      String result = Statement();
      Expect(CharStreamConstants.EndOfFile);
      return result;
    }

    private String Statement()
    {
      if (input.LA(1) == ReportLibLexer.ID && input.LA(2) == ReportLibLexer.ASSIGN)
      {
        String name = Expect(ReportLibLexer.ID).Text;
        Expect(ReportLibLexer.ASSIGN);
        FunctionEvaluator.AddSymbol(name, Expr());
        return "";
      }
      return Expr();
    }

    private String Expr()
    {
      if (input.LA(1) == ReportLibLexer.STRING)
      {
        return Expect(ReportLibLexer.STRING).Text;
      }
      IToken name = Expect(ReportLibLexer.ID);
      if (input.LA(1) != ReportLibLexer.LPAREN)
      {
        return FunctionEvaluator.LookupSymbol(name.Text);
      }
      Expect(ReportLibLexer.LPAREN);
      List<String> args = new List<String>();
      if (input.LA(1) != ReportLibLexer.RPAREN)
      {
        args.Add(Expr());
        while (input.LA(1) == ReportLibLexer.COMMA)
        {
          Expect(ReportLibLexer.COMMA);
          args.Add(Expr());
        }
      }
      Expect(ReportLibLexer.RPAREN);
      return Call(name.Text, args);
    }

    private String Call(String function, List<String> args)
    {
      FunctionEvaluator fn = FunctionEvaluator;
      String units = args.Count > 1 ? args[1] : null;
      bool oneOrTwo = args.Count == 1 || args.Count == 2;
      switch (function)
      {
        case "Max": if (oneOrTwo) return fn.Max(args[0], units).ToString(); break;
        case "Min": if (oneOrTwo) return fn.Min(args[0], units).ToString(); break;
        case "Total": if (oneOrTwo) return fn.Total(args[0], units).ToString(); break;
        case "Average": if (oneOrTwo) return fn.Average(args[0], units).ToString(); break;
        case "StdDev": if (oneOrTwo) return fn.StdDev(args[0], units).ToString(); break;
        case "Count": if (args.Count == 1) return fn.Count(args[0]).ToString(); break;
        case "Units": if (args.Count == 1) return fn.Units(args[0]); break;
        case "DataStartDate": if (args.Count == 1) return fn.DataStartDate(args[0]).ToString(); break;
        case "DataEndDate": if (args.Count == 1) return fn.DataEndDate(args[0]).ToString(); break;
        case "StartDate": if (args.Count == 1) return fn.StartDate(args[0]); break;
        case "EndDate": if (args.Count == 1) return fn.EndDate(args[0]); break;
        case "NumberOfDays": if (args.Count == 0) return fn.NumberOfDays().ToString(); break;
        case "Tree": if (args.Count == 0) return fn.Tree(); break;
        case "ConnectionString": if (args.Count == 0) return fn.ConnectionString(); break;
        case "Graph":
          if (args.Count > 0)
          {
            String header = Header;
            String placeholder = fn.Graph(args.ToArray(), ref header);
            Header = header;
            return placeholder;
          }
          break;
      }
      throw new NoViableAltException(function, 0, 0, input);
    }

    private IToken Expect(int type)
    {
      IToken token = input.LT(1);
      if (token.Type != type)
      {
        throw new MismatchedTokenException(type, input);
      }
      input.Consume();
      return token;
    }
  }
}
