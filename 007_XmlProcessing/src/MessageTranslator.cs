using System;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    /// <summary>
    /// Содрежит сообщение об ошибке в виде нескольких частей, и части с данными
    /// </summary>
    public class MessageTranslator
    {
        /// <summary>
        /// Категория сообщения. Только для классификации.
        /// </summary>
        public ErrorCategory Category { get; set; }
        /// <summary>
        /// Части с постоянным (не входными данными) текстом на английском языке
        /// </summary>
        public string[] englishParts;
        /// <summary>
        /// Части с постоянным (не входными данными) текстом на украинском языке
        /// </summary>
        public string[] ukrainianParts;

        public string englishVal;
        public string ukrainianVal;

        /// <summary>
        /// The list alternates English and Ukrainian parts: English at even positions, its
        /// Ukrainian partner at the next odd one. For example, five strings give three pairs, and
        /// the last Ukrainian part becomes "".
        /// </summary>
        public MessageTranslator(ErrorCategory category, params string[] list)
        {
            Category = category;
            // With a null list the part arrays stay null, and Translate would then fail on
            // englishParts.Length.
            if (list != null)
            {
                englishParts = new string[(list.Length + 1) / 2];
                ukrainianParts = new string[(list.Length + 1) / 2];
                for (int i = 0; i < (list.Length + 1) / 2; i++)
                {
                    englishParts[i] = list[i * 2];
                    if (i * 2 + 1 < list.Length)
                    {
                        ukrainianParts[i] = list[i * 2 + 1];
                    }
                    else
                    {
                        ukrainianParts[i] = "";
                    }
                }
            }
        }
         /// <summary>
         /// Same pairing as the other constructor, plus an englishVal to ukrainianVal replacement
         /// applied to the data copied between parts; del is not read.
         /// </summary>
         public MessageTranslator(ErrorCategory category, string inputVal, string outputVal, int del, params string[] list)
         {
             Category = category;
             englishVal = inputVal;
             ukrainianVal = outputVal;
             if (list != null)
             {
                 englishParts = new string[(list.Length + 1) / 2];
                 ukrainianParts = new string[(list.Length + 1) / 2];
                 for (int i = 0; i < (list.Length + 1) / 2; i++)
                 {
                     englishParts[i] = list[i * 2];
                     if (i * 2 + 1 < list.Length)
                     {
                         ukrainianParts[i] = list[i * 2 + 1];
                     }
                     else
                     {
                         ukrainianParts[i] = "";
                     }
                 }
             }
         }
        /// <summary>
        /// Получить сообщение на украинском языке по сообщению на английском языке.
        /// Кроме того возвращается количество частей сообщения (постоянного текста) 
        /// содержащихся в этом сообщении - параметр countEquals
        /// <param name="input">Сообщение на английском языке</param>
        /// <param name="output">Сообщение на украинском языке</param>
        /// <param name="countEquals">Количество частей сообщения (постоянного текста)</param>
        /// Если возвращается false - значит сообщения на украинском языке нет и 
        /// в string output - просто скопированное из input сообщение
        /// </summary>
        public bool Translate(string input, ref string output, out int countEquals)
        {
            // Parts must match in order, each as a prefix of what remains of input; the first
            // mismatch ends the loop.
            bool isTranslated = true;
            countEquals = 0;
            output = "";
            for (int i = 0; i < englishParts.Length; i++)
            {
                if (input.Length >= englishParts[i].Length &&
                    input.Substring(0, englishParts[i].Length).CompareTo(englishParts[i]) == 0)
                {
                    countEquals += 1;
                    output += ukrainianParts[i];
                    // Trim drops the space between the constant part and the data that follows it,
                    // so the quote check below sees the data's first character.
                    input = input.Substring(englishParts[i].Length).Trim();
                    // если за соотвествующей частью сообщения следуют входящие в одинарные кавычки данные
                    // - это текст, их необходимо перевести на двойные кавычки чтобы было понятно, что это данные 
                    // которые выводятся в сообщении
                    // если это данные не в кавычках (как, например, значение координаты у точки в тексте сообщения) - 
                    // их тоже необходимо перевести
                    if (input.Length > 1)
                    {
                        // Searches from the second character, so the opening quote is not taken as
                        // the closing one.
                        int index = input.Substring(1).IndexOf('\'');
                        if (input[0] == '\'' &&
                            index >= 0)
                        {
                            // Data after a part whose Ukrainian text is empty is consumed but not
                            // written out.
                            if (ukrainianParts[i].Length > 0)
                            {
                                output += "\"";
                                if (index > 0)
                                {
                                    string s = input.Substring(1, index);
                                    if (englishVal != null && englishVal.Length > 0 && ukrainianVal != null)
                                    {
                                        s = s.Replace(englishVal, ukrainianVal);
                                    }
                                    output += s;
                                }
                                output += "\"";
                            }
                            // Skips the opening quote, the data and the closing quote: index
                            // counts from the second character, so index + 2 lands just past the
                            // closing quote.
                            input = input.Substring(index + 2);
                        }
                        else
                        {
                            // Unquoted data runs to the next space; with no space (index -1), or a
                            // space at position 0, the remainder is left to be matched as the next
                            // part.
                            index = input.IndexOf(' ');
                            // 23.04.15 Если в сообщении за последней частью нет входных данных - они не ставятся в 
                            // выходном сообщении
                            if (index > 0)
                            {
                                if (ukrainianParts[i].Length > 0)
                                {
                                    string s = input.Substring(0, index);
                                    if (englishVal != null && englishVal.Length > 0 && ukrainianVal != null)
                                    {
                                        s = s.Replace(englishVal, ukrainianVal);
                                    }
                                    output += s;
                                }
                                // Keeps the leading space; the Trim after the next part match
                                // removes it.
                                input = input.Substring(index);
                            }
                        }
                    }
                }
                else
                {
                    // The rest of the input is copied untranslated, so output holds the translated
                    // prefix followed by the original tail.
                    isTranslated = false;
                    output += input;
                    break;
                }
            }
            // Text left over after all parts matched also counts as not translated, though output
            // keeps only the translated parts.
            if (input != null && input.Trim().Length > 0)
            {
                isTranslated = false;
            }
            return isTranslated;
        }
    }
}
