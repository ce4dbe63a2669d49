/*
 * Re-indents a compact JSON string by walking it one character at a time. Outside quoted text,
 * opening brackets and commas are followed by a newline and the current depth of Indent, and
 * closing brackets go on a new line one level less. Colons become " : " and whitespace is dropped,
 * while inside quotes every character is copied as is. IsEscaped decides whether a quote closes
 * the string by counting the backslashes before it.
 */
using System;
using System.Text;

namespace fastJSON
{
    internal static class Formatter
    {
        /// <summary>
        /// One indent level; it is public and mutable, so changing it affects all later calls.
        /// </summary>
        public static string Indent = "    ";

        public static void AppendIndent(StringBuilder sb, int count)
        {
            for (; count > 0; --count)
                sb.Append(Indent);
        }

        public static bool IsEscaped(StringBuilder sb, int index)
        {
            bool escaped = false;

            // Counts backslashes running back from just before index, and an odd count means
            // escaped: one backslash before a quote escapes it, but two do not.
            while (index > 0 && sb[--index] == '\\')
                escaped = !escaped;

            return escaped;
        }

        /// <summary>
        /// Returns a string in JSON format.
        /// </summary>
        /// <param name="input">A JSON encoded string</param>
        /// <returns>The correctly formatted JSON string</returns>
        public static string PrettyPrint(string input)
        {
            var output = new StringBuilder(input.Length * 2);
            // Holds the character that opened the current quoted string, so a single quote inside
            // double quotes does not close it.
            char? quote = null;
            int depth = 0;

            for (int i = 0; i < input.Length; ++i)
            {
                char ch = input[i];

                switch (ch)
                {
                    case '{':
                    case '[':
                        output.Append(ch);
                        if (quote == null)
                        {
                            output.AppendLine();
                            // Depth rises before indenting, so the contents sit one level in. For
                            // example, {"a":[1,2]} puts "a" at one indent and 1 and 2 at two.
                            AppendIndent(output, ++depth);
                        }
                        break;
                    case '}':
                    case ']':
                        if (quote != null)
                            output.Append(ch);
                        else
                        {
                            output.AppendLine();
                            // A closing bracket with no matching opener drives depth below zero,
                            // and AppendIndent then appends nothing.
                            AppendIndent(output, --depth);
                            output.Append(ch);
                        }
                        break;
                    case '"':
                    case '\'':
                        output.Append(ch);
                        if (quote != null)
                        {
                            // output.Length - 1 is the quote just appended, so the check looks at
                            // the characters before it.
                            if (ch == quote && !IsEscaped(output, output.Length - 1))
                                quote = null;
                        }
                        else
                            quote = ch;
                        break;
                    case ',':
                        output.Append(ch);
                        if (quote == null)
                        {
                            output.AppendLine();
                            AppendIndent(output, depth);
                        }
                        break;
                    case ':':
                        if (quote != null)
                            output.Append(ch);
                        else
                            output.Append(" : ");
                        break;
                    default:
                        // Whitespace outside strings is dropped, so the indentation added here
                        // replaces any in the input.
                        if (quote != null || !char.IsWhiteSpace(ch))
                            output.Append(ch);
                        break;
                }
            }

            return output.ToString();
        }
    }
}
