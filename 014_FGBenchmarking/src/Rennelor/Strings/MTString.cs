using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Rennelor.Strings
{
  /// <summary>
  /// Hands out pooled string builders; the pool is shared by all threads.
  /// </summary>
  public static class MTString
  {
    static readonly Stack<MTStringBuilder> _pool = new Stack<MTStringBuilder>();

    public static MTStringBuilder GetBuilderFromPool()
    {
      lock (_pool)
      {
        if (_pool.Count > 0)
          return _pool.Pop();
      }
      return new MTStringBuilder();
    }

    /// <summary>
    /// Formats through a pooled builder; text with no arguments (often already interpolated) is
    /// returned as it is, so braces in it are not read as format items.
    /// </summary>
    public static string Format(string format, params object[] args)
    {
      if (args.Length == 0)
        return format;
      MTStringBuilder sb = GetBuilderFromPool();
      sb.Builder.AppendFormat(format, args);
      return sb.ToStringAndReturnToPool(ref sb);
    }

    internal static void ReturnToPool(MTStringBuilder sb)
    {
      sb.Builder.Clear();
      lock (_pool)
      {
        _pool.Push(sb);
      }
    }
  }

  public class MTStringBuilder
  {
    internal readonly StringBuilder Builder = new StringBuilder();

    public MTStringBuilder Append(string value)
    {
      Builder.Append(value);
      return this;
    }

    public MTStringBuilder Append(char value)
    {
      Builder.Append(value);
      return this;
    }

    public MTStringBuilder Append(char value, int repeatCount)
    {
      Builder.Append(value, repeatCount);
      return this;
    }

    /// <summary>
    /// Writes the value with a fixed number of decimals, so 1.5 with 2 gives "1.50".
    /// </summary>
    public MTStringBuilder Append(float value, int decimals)
    {
      Builder.Append(value.ToString("F" + decimals, CultureInfo.InvariantCulture));
      return this;
    }

    public MTStringBuilder AppendLine(string value)
    {
      Builder.AppendLine(value);
      return this;
    }

    public MTStringBuilder Clear()
    {
      Builder.Clear();
      return this;
    }

    public MTStringBuilder AppendFormat(string format, object arg0)
    {
      Builder.AppendFormat(format, arg0);
      return this;
    }

    public MTStringBuilder AppendFormat(string format, params object[] args)
    {
      Builder.AppendFormat(format, args);
      return this;
    }

    public override string ToString()
    {
      return Builder.ToString();
    }

    /// <summary>
    /// Takes the text, returns the builder to the pool and clears the caller's reference to it.
    /// </summary>
    public string ToStringAndReturnToPool(ref MTStringBuilder sb)
    {
      string builtString = Builder.ToString();
      MTString.ReturnToPool(this);
      sb = null;
      return builtString;
    }
  }
}
