/*
 * Renders a command as its SQL text followed by each parameter as " <name:value>", such as "INSERT
 * ... <@param1:5>", for logging.
 */
using System.Data;

namespace DatabaseLib {
  public static class MyExtensions {
    public static string AsString(this IDbCommand cmd) {
      string result = cmd.CommandText;
      foreach (IDataParameter param in cmd.Parameters) {
        result += " <" + param.ParameterName + ":" + param.Value + ">";
      }
      return result;
    }
  }
}
