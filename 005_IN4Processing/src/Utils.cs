/*
 * String-splitting helpers. Split is the public entry point; it hands the work straight to
 * string.Split with a maximum piece count. GetSplitEnumerator is a private lazy splitter with
 * similar limit handling that yields pieces as it finds them. A null separator array makes it
 * yield the whole string as a single piece.
 */
using System;
using System.Collections.Generic;

namespace IN4Processing
{
    public class Utils
    {
        /// <summary>
        /// Yields at most count pieces. Each separator before the limit ends a piece. At the limit,
        /// the current piece plus the rest of the string, separator included, is yielded and
        /// iteration stops. For "a,b,c" with ',' and count 2 it yields "a" then "b,c". Adjacent
        /// separators yield empty pieces, but a trailing empty piece is dropped: "a," yields only
        /// "a".
        /// </summary>
        static IEnumerator<string> GetSplitEnumerator(string value, char[] chars, int count)
        {
            int posSplit = 0;
            string resultValue = "";
            int i = 0;
            while (i < value.Length)
            {
                char currentChar = value[i];
                bool isSplitChar = false;
                if (chars != null)
                {
                    foreach (char ch in chars)
                    {
                        if (currentChar == ch)
                        {
                            isSplitChar = true;
                            break;
                        }
                    }
                }

                if (isSplitChar)
                {
                    if (posSplit < count - 1)
                    {
                        yield return resultValue;
                        posSplit++;
                        resultValue = "";
                    }
                    else
                    {
                        yield return resultValue + value.Substring(i);
                        resultValue = "";
                        break;
                    }
                }
                else
                {
                    resultValue = resultValue + currentChar;
                }
                i++;
            }
            if (resultValue.Length > 0)
            {
                yield return resultValue;
            }
        }
        public static string[] Split(string value, char[] chars, int count)
        {
            // count caps the number of pieces, and the last piece keeps any remaining separators:
            // "a,b,c" with ',' and 2 gives "a" and "b,c".
            return value.Split(chars, count);	
        }

    }
}
