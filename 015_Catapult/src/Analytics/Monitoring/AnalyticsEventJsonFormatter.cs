/*
 * Reformats a compact JSON string so it reads well in the monitor GUI. A single pass copies each
 * character across. After an opening bracket or a comma it starts a new line indented four spaces
 * per level, and it puts each closing bracket on its own line. It pads colons and drops
 * whitespace. All of this is suspended inside quoted text. Example: {"a":1} becomes three lines:
 * "{", then four spaces and "a" : 1, then "}".
 */
using System.Text;

namespace Catapult.Analytics.Monitoring
{
    public static class AnalyticsEventJsonFormatter
    {
        public static string PrettyPrint(string input)
        {
            StringBuilder output = new StringBuilder(input.Length * 2);
            // Holds the quote character that opened the current string, or null outside strings.
            // Brackets, commas and colons inside a string are copied unchanged.
            char? inStringChar = null;
            var indent = 0;

            for (int i = 0; i < input.Length; i++)
            {
                var ch = input[i];
                switch (ch)
                {
                    case '{':
                    case '[':
                        output.Append(ch);
                        if (!inStringChar.HasValue)
                        {
                            output.AppendLine();
                            // Indent is raised before use, so the contents sit one level deeper
                            // than the bracket.
                            output.Append("    ".Repeat(++indent));
                        }
                        break;
                    case '}':
                    case ']':
                        if (inStringChar.HasValue)
                        {
                            output.Append(ch);
                        }
                        else
                        {
                            output.AppendLine();
                            // Indent is lowered before use, so the closing bracket lines up with
                            // the line that holds its opener.
                            output.Append("    ".Repeat(--indent));
                            output.Append(ch);
                        }
                        break;
                    case '"':
                    case '\'':
                        output.Append(ch);
                        if (inStringChar.HasValue)
                        {
                            // A quote preceded by an odd number of backslashes does not end the
                            // string. The check reads the original input at the same index.
                            if (!input.IsEscaped(i))
                                inStringChar = null;
                        }
                        else
                            inStringChar = ch;
                        break;
                    case ',':
                        output.Append(ch);
                        if (!inStringChar.HasValue)
                        {
                            output.AppendLine();
                            output.Append("    ".Repeat(indent));
                        }
                        break;
                    case ':':
                        if (inStringChar.HasValue)
                            output.Append(ch);
                        else
                            output.Append(" : ");
                        break;
                    default:
                        // Whitespace outside strings is dropped, because line breaks and indents
                        // are rebuilt by the cases above.
                        if (inStringChar.HasValue || !char.IsWhiteSpace(ch))
                            output.Append(ch);
                        break;
                }
            }

            return output.ToString();
        }
    }
}
