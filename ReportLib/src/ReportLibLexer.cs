using Antlr.Runtime;

namespace ReportLib
{
  /// <summary>
  /// Splits the text between $$ and $$ into tokens: names, double-quoted strings, parentheses,
  /// commas and '='; white space goes to the hidden channel. Any other character is a
  /// RecognitionException, which ReportParser reports as an expression it could not parse.
  /// </summary>
  public class ReportLibLexer : Lexer
  {
    public const int ID = 4;
    public const int STRING = 5;
    public const int LPAREN = 6;
    public const int RPAREN = 7;
    public const int COMMA = 8;
    public const int ASSIGN = 9;
    public const int WS = 10;

    public ReportLibLexer(ICharStream input)
      : base(input)
    {
    }

    public override void mTokens()
    {
      int c = input.LA(1);
      if (char.IsWhiteSpace((char)c))
      {
        while (input.LA(1) != CharStreamConstants.EndOfFile && char.IsWhiteSpace((char)input.LA(1)))
        {
          input.Consume();
        }
        state.type = WS;
        state.channel = TokenChannels.Hidden;
      }
      else if (char.IsLetter((char)c) || c == '_')
      {
        while (input.LA(1) != CharStreamConstants.EndOfFile && (char.IsLetterOrDigit((char)input.LA(1)) || input.LA(1) == '_'))
        {
          input.Consume();
        }
        state.type = ID;
      }
      else if (c == '"')
      {
        Match('"');
        while (input.LA(1) != '"')
        {
          if (input.LA(1) == CharStreamConstants.EndOfFile)
          {
            throw new MismatchedTokenException('"', input);
          }
          input.Consume();
        }
        Match('"');
        // The token's text is the string without its quotes.
        Text = input.Substring(state.tokenStartCharIndex + 1, CharIndex - state.tokenStartCharIndex - 2);
        state.type = STRING;
      }
      else
      {
        switch (c)
        {
          case '(': state.type = LPAREN; break;
          case ')': state.type = RPAREN; break;
          case ',': state.type = COMMA; break;
          case '=': state.type = ASSIGN; break;
          default: throw new NoViableAltException("", 0, 0, input);
        }
        input.Consume();
      }
    }

    public override void ReportError(RecognitionException e)
    {
      throw e;
    }
  }
}
