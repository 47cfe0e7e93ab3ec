/*
 * Guesses whether bytes from a file, an array or a stream are UTF-8, and otherwise falls back to
 * Windows-1251; it also re-encodes strings between encodings. All three detectors scan for the
 * same byte pattern and switch to UTF-8 once five matches are counted. Fewer matches, including
 * empty or missing input, yield Windows-1251.
 */
using System;
using System.Text;
using System.IO;

namespace RALTAZO.DataProcessing
{
    public static class EncodingDetector
    {
        public static Encoding GetEncoding(string fileName)
        {
            Encoding encoding = Encoding.GetEncoding("windows-1251");
            // A missing file gives the default without reading; an existing file is read into
            // memory in full.
            if (File.Exists(fileName))
            {
                Byte[] buff = File.ReadAllBytes(fileName);
                encoding = GetEncoding(buff);
            }
            return encoding;
        }

        public static Encoding GetEncoding(Byte[] buff)
        {
            Encoding encoding = Encoding.GetEncoding("windows-1251");
            if (buff != null && buff.Length > 0)
            {
                int count = 0;
                for (int i = 0; i < buff.Length; i++)
                {
                    // A match needs six bytes ahead: positions i, i+2 and i+4 hold 0xD0 or 0xD1,
                    // and positions i+1, i+3 and i+5 hold neither value.
                    if ((i + 5) < buff.Length)
                        if (buff[i] == 0xD0 || buff[i] == 0xD1)
                            if (buff[i + 1] != 0xD0 && buff[i + 1] != 0xD1)
                                if (buff[i + 2] == 0xD0 || buff[i + 2] == 0xD1)
                                    if (buff[i + 3] != 0xD0 && buff[i + 3] != 0xD1)
                                        if (buff[i + 4] == 0xD0 || buff[i + 4] == 0xD1)
                                            if (buff[i + 5] != 0xD0 && buff[i + 5] != 0xD1)
                                            {
                                                count++;
                                                if (count >= 5)
                                                    break;
                                                // Together with the loop increment, this moves on by
                                                // two bytes, so matches can overlap. A run of 14
                                                // alternating bytes matches at 0, 2, 4, 6 and 8,
                                                // which reaches the count of five.
                                                i = i + 1;
                                            }
                }//конец цикла

                if (count >= 5)
                    encoding = Encoding.GetEncoding("utf-8");
            }
            return encoding;
        }

        public static Encoding GetEncoding(Stream stream)
        {
            Encoding encoding = Encoding.GetEncoding("windows-1251");
            if (stream != null)
            {
                const Int32 BLOCK = 4096;

                Byte[] buff = new Byte[BLOCK];
                // Reads in blocks of 4096 bytes; the pattern is not checked across block
                // boundaries, but the match count carries over from block to block.
                Int32 readed = BLOCK;
                Int32 count = 0;
                Int32 utf8Char = 0;
                try
                {
                    // The stream is consumed from its current position and not rewound. An
                    // exception while reading is swallowed and leaves the default encoding,
                    // because the switch to UTF-8 is followed at once by a break.
                    while ((count = stream.Read(buff, 0, readed)) > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if ((i + 5) < count)
                            {
                                if (buff[i] == 0xD0 || buff[i] == 0xD1)
                                    if (buff[i + 1] != 0xD0 && buff[i + 1] != 0xD1)
                                        if (buff[i + 2] == 0xD0 || buff[i + 2] == 0xD1)
                                            if (buff[i + 3] != 0xD0 && buff[i + 3] != 0xD1)
                                                if (buff[i + 4] == 0xD0 || buff[i + 4] == 0xD1)
                                                    if (buff[i + 5] != 0xD0 && buff[i + 5] != 0xD1)
                                                    {
                                                        utf8Char++;
                                                        if (utf8Char >= 5)
                                                            break;
                                                        i = i + 1;
                                                    }
                            }
                        }//конец цикла

                        if (utf8Char >= 5)
                        {
                            encoding = Encoding.GetEncoding("utf-8");
                            break;
                        }
                    }
                }
                catch { }
            }
            return encoding;
        }

        public static void Convert(Encoding inputEncoding, string input, Encoding outputEncoding, ref string output)
        {
            // Re-encodes the input by converting its bytes from one encoding to the other and
            // decoding the result. With a null encoding, or a null or empty input, output keeps
            // whatever the caller passed in.
            if (inputEncoding != null && outputEncoding != null && input != null && input.Length > 0)
            {
                Byte[] inputBytes = inputEncoding.GetBytes(input);
                byte[] outputBytes = Encoding.Convert(inputEncoding, outputEncoding, inputBytes);
                output = outputEncoding.GetString(outputBytes);
            }
        }

    }
}
