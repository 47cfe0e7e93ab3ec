/*
 * Static helpers for parsing text: date and whole-number conversions that return null on failure,
 * plus scanner methods that each consume one token from the front of a string. The scanners share
 * one protocol. Each skips leading spaces, reports success in isCheckOk, advances the caller's
 * position by every character it consumes, and returns the remaining text, space-trimmed, in
 * output, so calls can be chained to walk a line from left to right.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace IN4Processing
{    
    public static class StringProcess
    {
        private static DateTimeFormatInfo providerToDate = null;

        public static DateTime? ConvertStringToDate(string input)
        {
            DateTime? result = null;

            if (input != null && input.Length > 0)
            {
                try
                {
                    // The format is built once and cached in the static field. It is a clone of
                    // the uk-UA format, so setting its pattern and separator does not change the
                    // culture's own object.
                    if (providerToDate == null)
                    {
                        CultureInfo culture = new CultureInfo("uk-UA");
                        providerToDate = culture.DateTimeFormat.Clone() as DateTimeFormatInfo;
                        providerToDate.ShortDatePattern = "dd.MM.yyyy";
                        providerToDate.DateSeparator = ".";
                    }
                    // Input that cannot be parsed throws, the exception is caught, and the result
                    // stays null; null or empty input returns null without parsing.
                    result = Convert.ToDateTime(input, providerToDate);
                }
                catch
                {
                }
            }
            return result;
        }

        public static long? ConvertStringToLong(string input)
        {
            long? result = null;

            if (input != null && input.Length > 0)
            {
                try
                {
                    bool check = false;
                    int position = 0;
                    string output = "";
                    result = CheckInt(input, ref check, ref position, out output);
                    // The whole string must be digits, optionally padded with spaces. " 42 " gives
                    // 42, while "4 2" leaves "2" unread and "-5" reads no digit, so both give
                    // null.
                    if (!check || output.Length > 0)
                    {
                        result = null;
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        public static int GetQuoteCount(string input)
        {
            int quoteCount = 0;
            if (input != null && input.Length > 0)
            {
                // Counts every double-quote character, escaped or not; null or empty input gives
                // 0.
                foreach (char c in input)
                {
                    if (c == '"')
                    {
                        quoteCount = quoteCount + 1;
                    }
                }
            }
            return quoteCount;
        }


        public static string Trim(string input, ref int position)
        {
            // Only the space character is skipped, not tabs, and position grows by one for each
            // space removed.
            while (input.Length > 0 && input[0] == ' ')
            {
                input = input.Substring(1);
                position++;
            }
            return input;
        }

        public static string CheckByString(string input, string check, ref bool isCheckOk, ref int position, out string output)
        {
            input = Trim(input, ref position);
            output = input;
            isCheckOk = false;
            // Example: input "  = 5" with check "=" returns "=", output "5" and position advanced
            // by 4. On a mismatch the method returns an empty string with isCheckOk false, but the
            // leading spaces remain consumed in both output and position.
            if (input.Length >= check.Length && input.Substring(0, check.Length) == check)
            {
                input = input.Substring(check.Length);
                position += check.Length;
                input = Trim(input, ref position);
                output = input;
                isCheckOk = true;
                return check;
			}
			return "";
        }

        public static string CheckQuotedString(string input, ref bool isCheckOk, ref int position, out string output)
        {
            string result = "";
            input = Trim(input, ref position);
            isCheckOk = false;
            if (input.Length >= "\"".Length && input.Substring(0, "\"".Length) == "\"")
            {
                input = input.Substring("\"".Length);
                position += "\"".Length;
                // Each backslash-quote pair becomes a plain quote in the result; any other
                // backslash is copied unchanged.
                while (input.Length > 0 && input[0] != '"')
                {
                    if (input.Length > 1 && input[0] == '\\' && input[1] == '"')
                    {
                        result = result + "\"";
                        input = input.Substring(2);
                        position += 2;
                    }
                    else
                    {
                        result = result + input.Substring(0, 1);
                        input = input.Substring(1);
                        position++;
                    }
                }
                // isCheckOk is set only when a closing quote exists. Without one, the rest of the
                // text is consumed and the partial text is still returned. Example: "a\"b" x
                // returns a"b, output "x" and position advanced by 7.
                if (input.Length > 0 && input[0] == '"')
                {
                    input = input.Substring(1);
                    position++;
                    isCheckOk = true;
                }
            }
            output = Trim(input, ref position);
            return result;
        }

        public static long CheckInt(string input, ref bool isCheckOk, ref int position, out string output)
        {
            long result = 0;
            input = Trim(input, ref position);
            isCheckOk = false;
            // Only unsigned digits are read; with no digit the result is 0 and isCheckOk is false.
            // Example: "123abc" gives 123 with output "abc".
            while (input.Length > 0 && input[0] >= '0' && input[0] <= '9')
            {
                result = result * 10 + Convert.ToInt32(input.Substring(0, 1));
                input = input.Substring(1);
                position = position + 1;
                isCheckOk = true;
            }
            output = StringProcess.Trim(input, ref position);
            return result;            
        }

        public static double CheckDouble(string input, ref bool isCheckOk, ref int position, out string output)
        {
            long intPart = 0; 
            double result = 0;
            input = Trim(input, ref position);
            isCheckOk = false;

            bool negative = false; 
            bool firstDigitOk = false;
            bool hasPoint = false;

            int length = input.Length;

            int index = 0; 
            long decimals = 10;

            int i = 0; 

            // The minus sign is consumed and counted in position even if no digit follows, so "-x"
            // returns 0 with isCheckOk false yet one character used.
            if (i < length && input[i] == '-')
            {
                index++; 
                position++;
                negative = true; 
                i++;
            }

            while (i < length)
            {
                if (input[i] >= '0' && input[i] <= '9')
                {
					if (!firstDigitOk)
					{
						isCheckOk = true;
						firstDigitOk = true;
					}
					index++;
                    position++;
                    if (!hasPoint)
                    {
                        intPart = intPart * 10 + (input[i] - '0');
                    }
                    else
                    {
                        // Each fraction digit is divided by the next power of ten. For "12.5", the
                        // digit 5 adds 0.5, and intPart adds 12 later.
                        result += (double)(input[i] - '0') / decimals;
                        decimals *= 10; 
                    }
                }
                else if (input[i] == '.' && !hasPoint)
                {
                    // A second dot ends the number, so "1.2.3" gives 1.2 with output ".3".
                    hasPoint = true;
                    index++;
                    position++;
                }
                else
                {
                    break; 
                }

                i++;
            }

            // index counts every character read after the leading spaces, so Substring removes
            // exactly the parsed text. Example: "-12.5x" gives -12.5, output "x" and position
            // advanced by 5.
            input = input.Substring(index);
			output = StringProcess.Trim(input, ref position);

			result += intPart;
            
            if (negative)
            {
                result = -result;
            }

            return result;
        }
    }
}
