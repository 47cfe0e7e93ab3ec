using System;

namespace In4ToXmlProcessing
{
    /// <summary>
    /// Обробка строки
    /// </summary>
    public static class StringProcess
    {
        // ограничитель строки
        private const string _QuotedStotingDelimiter = "\"";
        // разделитель целой и дробной части числа
        private const string _DoubleDelimiter = ".";

        /// <summary>
        /// Прификсированная проверка строки
        /// </summary>
        /// <param name="input">Входная строка</param>
        /// <param name="check">Строка проверки</param>
        /// <param name="isCheckOk">Результат проверки</param>
        /// <param name="position">Позиция разбора строки, увеличивается при проверке будет проведена удачно</param>
        /// <param name="output">Строка после обработки</param>
        /// <returns>Найденая строка</returns>
        public static string CheckByString(string input, string check, ref bool isCheckOk, ref int position, out string output)
        {
            // The position is advanced by the leading spaces even when the prefix does not match,
            // while output keeps the trimmed input.
            input = Trim(input, ref position);
            output = input;
            isCheckOk = false;
            // Matching is case-sensitive and exact; for input "  BR,1" and check "BR" the output
            // is ",1", position grows by 4 and "BR" is returned.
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

        /// <summary>
        /// Удаление пробелов
        /// </summary>
        /// <param name="input">Входная строка</param>
        /// <param name="position">Позиция разбора строки, увеличивается на количество удаленных пробелов</param>
        /// <returns>Строка после обработки</returns>
        public static string Trim(string input, ref int position)
        {
            while (input.Length > 0 && input[0] == ' ')
            {
                input = input.Substring(1);
                position++;
            }
            return input;
        }

        /// <summary>
        /// Строка с ограничителями строки
        /// </summary>
        /// <param name="input">Входная строка</param>
        /// <param name="isCheckOk">Результат проверки</param>
        /// <param name="position">Позиция разбора строки, увеличивается при проверке будет проведена удачно</param>
        /// <param name="output">Строка после обработки</param>
        /// <returns>Найденая строка</returns>
        public static string CheckQuotedString(string input, ref bool isCheckOk, ref int position, out string output)
        {
            string outputInt = "";
            input = Trim(input, ref position);
            isCheckOk = false;
            if (input.Length >= _QuotedStotingDelimiter.Length && input.Substring(0, _QuotedStotingDelimiter.Length) == _QuotedStotingDelimiter)
            {
                input = input.Substring(_QuotedStotingDelimiter.Length);
                position += _QuotedStotingDelimiter.Length;
                // An escaped quote \" is copied with its backslash and does not end the string;
                // for input "a\"b" the result is a\"b with the backslash kept.
                while (input.Length > 0 && input[0] != '"')
                {
                    if (input.Length > 1 && input[0] == '\\' && input[1] == '"')
                    {
                        outputInt += input.Substring(0, 2);
                        input = input.Substring(2);
                        position += 2;
                    }
                    else
                    {
                        outputInt += input.Substring(0, 1);
                        input = input.Substring(1);
                        position ++;
                    }
                }
                // Without a closing quote isCheckOk stays false but position has still moved past
                // the consumed text.
                if (input.Length > 0 && input[0] == '"')
                {
                    input = input.Substring(1);
                    position ++;
                    isCheckOk = true;
                }
            }
            // The rest is trimmed even on failure, so output is never the untouched input.
            output = Trim(input, ref position);
            return outputInt;
        }
        
        /// <summary>
        /// Целое число
        /// </summary>
        /// <param name="input">Входная строка</param>
        /// <param name="isCheckOk">Результат проверки</param>
        /// <param name="position">Позиция разбора строки, увеличивается при проверке будет проведена удачно</param>
        /// <param name="output">Строка после обработки</param>
        /// <returns>Найденое число</returns>
        public static long CheckInt(string input, ref bool isCheckOk, ref int position, out string output)
        {
            long outputInt = 0;
            input = Trim(input, ref position);
            isCheckOk = false;
            // Only ASCII digits are read and no sign is accepted; for " 42x" the result is 42 with
            // output "x" and position advanced by 3.
            while (input.Length > 0 && input[0] >= '0' && input[0] <= '9')
            {
                // Long digit runs overflow silently, since no checked arithmetic is used.
                outputInt = outputInt * 10 + System.Convert.ToInt32(input.Substring(0, 1));
                input = input.Substring(1);
                position ++;
                isCheckOk = true;
            }
            output = Trim(input, ref position);
           return outputInt;
        }

        /// <summary>
        /// Число с плавающей точкой
        /// </summary>
        /// <param name="input">Входная строка</param>
        /// <param name="isCheckOk">Результат проверки</param>
        /// <param name="position">Позиция разбора строки, увеличивается при проверке будет проведена удачно</param>
        /// <param name="output">Строка после обработки</param>
        /// <returns>Найденое число</returns>
        public static double CheckDouble(string input, ref bool isCheckOk, ref int position, out string output)
        {
            long outputIntInt = 0;
            double outputIntDouble = 0;
            input = Trim(input, ref position);
            isCheckOk = false;
            // A leading "." with no integer digits is accepted, so ".5" gives 0.5.
            while (input.Length > 0 && input[0] >= '0' && input[0] <= '9')
            {
                outputIntInt = outputIntInt * 10 + System.Convert.ToInt32(input.Substring(0, 1));
                input = input.Substring(1);
                position ++;
                isCheckOk = true;
            }
            // Only "." separates the fraction, independent of the current culture.
            if (input.Length >= _DoubleDelimiter.Length && input.Substring(0, _DoubleDelimiter.Length) == _DoubleDelimiter)
            {
                input = input.Substring(_DoubleDelimiter.Length);
                position += _DoubleDelimiter.Length;
                long divider = 10;
                while (input.Length > 0 && input[0] >= '0' && input[0] <= '9')
                {
                    // Each fraction digit is divided by a growing power of ten: "3.25" gives 3 +
                    // 2/10 + 5/100 = 3.25.
                    outputIntDouble += (double)System.Convert.ToInt32(input.Substring(0, 1)) / (double)divider;
                    // The divider is a long and overflows after about 18 fraction digits.
                    divider *= 10;
                    input = input.Substring(1);
                    position ++;
                    isCheckOk = true;
                }
            }
            output = Trim(input, ref position);
            return ((double)outputIntInt) + outputIntDouble;
        }
    }
}
