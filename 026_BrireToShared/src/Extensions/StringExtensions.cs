using System.Collections.Generic;
using System.Text;

namespace BrireTo.Shared.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Splits a line of a text file into its fields; a field in double quotes may hold the
        /// separator, and "" inside it stands for one quote.
        /// </summary>
        public static string[] SplitFields(this string line, char separator)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                        quoted = false;
                    else
                        field.Append(c);
                }
                else if (c == '"' && field.Length == 0)
                    quoted = true;
                else if (c == separator)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }
    }
}
