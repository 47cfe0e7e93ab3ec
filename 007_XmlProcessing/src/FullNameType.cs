/*
 * Stores a person's last, first and middle names as three XML elements, plus FullName, an
 * unserialized view that joins them into one string and can split one back into parts. Reading
 * FullName builds the string from the trimmed parts. Setting it clears all three and refills them
 * from the split text, so the two directions work as a pair, as Executor.ExecutorFullName relies
 * on.
 */
using System;
using System.Xml;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region FullNameType

    /// <summary>
    /// Тип даних: прізвище ім’я по-батькові, (без довжини, є лише назви полів) 
    /// </summary>
    public class FullNameType : BaseXmlExhangeClass, ILegalPerson
    {
        /// <summary>
        /// Прізвище 
        /// </summary>
        private string _lastName;

        /// <summary>
        /// Ім’я 
        /// </summary>
        private string _firstName;

        /// <summary>
        /// По-батькові 
        /// </summary>
        private string _middleName;

        /// <summary>
        /// Прізвище 
        /// </summary>
        [XmlElement("LastName")]
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
            }
        }

        /// <summary>
        /// Ім’я 
        /// </summary>
        [XmlElement("FirstName")]
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
            }
        }

        /// <summary>
        /// По-батькові 
        /// </summary>
        [XmlElement("MiddleName")]
        public string MiddleName
        {
            get
            {
                return _middleName;
            }
            set
            {
                _middleName = value;
            }
        }

        /// <summary>
        /// Повне ім’я
        /// </summary>
        [XmlIgnore]
        public string FullName
        {
            get
            {
                StringBuilder fullNameStringBuilder = new StringBuilder();
                
                // Blank or whitespace-only parts are left out, along with the space before them.
                if (_lastName != null && _lastName.Trim().Length > 0)
                {
                    fullNameStringBuilder.Append(_lastName.Trim());
                }
                if (_firstName != null && _firstName.Trim().Length > 0)
                {
                    if (fullNameStringBuilder.Length > 0)
                    {
                        fullNameStringBuilder.Append(" ");
                    }
                    fullNameStringBuilder.Append(_firstName.Trim());
                    // A one-letter part is treated as an initial and gets a dot: last name Aaa,
                    // first B and middle C give Aaa B.C.
                    if (_firstName.Trim().Length == 1)
                    {
                        fullNameStringBuilder.Append(".");
                    }
                    
                }
                if (_middleName != null && _middleName.Trim().Length > 0)
                {
                    // No space follows a dot, so initials run together. With full parts Aaa, Bbb
                    // and Ccc the result is Aaa Bbb Ccc.
                    if (fullNameStringBuilder.Length > 0 && fullNameStringBuilder[fullNameStringBuilder.Length - 1] != '.')
                    {
                        fullNameStringBuilder.Append(" ");
                    }
                    fullNameStringBuilder.Append(_middleName.Trim());
                    if (_middleName.Trim().Length == 1)
                    {
                        fullNameStringBuilder.Append(".");
                    }
                }
                
                return fullNameStringBuilder.ToString();
            }
            set
            {
                // All parts are reset first, so a null or blank value leaves every part null.
                _lastName = null;
                _firstName = null;
                _middleName = null;
                if (value != null && value.Trim().Length > 0)
                {
                    string fullName = value.Trim();
                    // Splits on spaces and dots into at most three parts, with the third keeping
                    // the rest of the text. Each separator counts, so Aaa  Bbb with two spaces
                    // gives an empty first name and Bbb as the middle name.
                    var words = fullName.Split(" .".ToCharArray(), 3);
                    var words1 = fullName.Split(" .".ToCharArray());
                    // When only a trailing separator makes the full split one piece longer, the
                    // third part is taken from the full split. For Aaa B.C. the limited split
                    // gives Aaa, B and C., and the full split gives Aaa, B, C and an empty piece,
                    // so the middle name becomes C.
                    if (words1.Length == words.Length + 1 && words1[words1.Length - 1].Length == 0)
                    {
                        words[words.Length - 1] = words1[words.Length - 1];
                    }
                    // Spaces and dots left around the third part are removed as well.
                    if (words.Length == 3)
                    {
                        words[2] = words[2].Trim(" .".ToCharArray());
                    }
                    if (words.Length > 0 )
                    {
                        _lastName = words[0];
                    }
                    if (words.Length > 1)
                    {
                        _firstName = words[1];
                    }
                    if (words.Length > 2)
                    {
                        _middleName = words[2];
                    }
                }
            }
        }

        /// <summary>
        /// Конструктор класу
        /// </summary>
        public FullNameType()
        {
        }
    }

    #endregion
}
