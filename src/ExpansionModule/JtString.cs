/*
 * Provides string helpers. Both AddLine overloads append a message as a new line only when it is
 * non-empty and report whether they did. IsContains tests a list for an exact, case-sensitive
 * match.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtString
    {
        public static bool AddLine(this StringBuilder builder,string message)
        {
            // A null message throws on Length, and an empty one appends nothing and returns false.
            if (message.Length>0)
            {
                builder.AppendLine(message);
                return true;
            }

            return false;

        }

        public static bool AddLine(this StringBuilder builder, StringBuilder message)
        {
            if (message.Length > 0)
            {
                builder.AppendLine(message.ToString());
                return true;
            }

            return false;
        }

        public static bool IsContains(this List<string> texts,string text)
        {
            bool result = false;
            foreach (var item in texts)
            {
                // The static string.Equals compares ordinally, so a null text matches a null item.
                if (string.Equals(text, item))
                {
                    result = true;
                    break;
                }
            }

            return result;
            
        }
    }
}
