using System;

namespace Rennelor.Tools.ParsingUtils {
  /// <summary>
  /// Where the parser reports problems. ThrowException decides whether an error stops the parse.
  /// </summary>
  public interface ILogger {
    void Warning(object message);
    void WarningFormat(string format, params object[] args);
    void Error(object message);
    void ErrorFormat(string format, params object[] args);
    void ThrowException(Exception exception);
  }
}
