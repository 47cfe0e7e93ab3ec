using System.Collections.Generic;
using System.Linq;

namespace IN4Processing
{
    /// <summary>
    /// Класс, описывающий значение поля
    /// </summary>
    public class In4Value
    {
        /// <summary>
        /// Строка входного файла, в которой находится поле
        /// </summary>
        private string _lineInFile;
        /// <summary>
        /// Номер строки в файле
        /// </summary>
        private int _lineNumber;
        /// <summary>
        /// Позиция непосредственно значения в строке
        /// </summary>
        private int _position;
        /// <summary>
        /// Непосредственно значение поля
        /// </summary>
        private object _objValue;

        /// <summary>
        /// Признак множества
        /// </summary>
        private bool _multiple;
        /// <summary>
        /// Список размножения значения
        /// </summary>
        private List<object> _listMultipleValue;
        /// <summary>
        /// Список позиций значений в строке - для случая разделения строки на несколько
        /// </summary>
        private List<int> _listMultiplePosition;
        /// <summary>
        /// Список длин значений строки - для случая разделения строки на несколько
        /// </summary>
        private List<int> _listMultipleValueLength;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4Value()
        {
        }

        /// <summary>
        /// Конструктор класса с входными параметрами
        /// </summary>
        /// <param name="line">Строка входного файла, в которой находится поле</param>
        /// <param name="lineNumber">Номер строки в файле</param>
        /// <param name="positionNumber">Позиция непосредственно значения в строке</param>
        public In4Value(string line, int lineNumber, int positionNumber)
        {
            _lineInFile = line;
            _lineNumber = lineNumber;
            _position = positionNumber;
        }

        /// <summary>
        /// Свойство. Строка входного файла, в которой находится поле 
        /// </summary>
        public string LineInFile
        {
            get { return _lineInFile; }
            set { _lineInFile = value; }
        }

        /// <summary>
        /// Свойство. Номер строки в файле
        /// </summary>
        public int LineNumber
        {
            get { return _lineNumber; }
            set { _lineNumber = value; }
        }

        /// <summary>
        /// Свойсто. Позиция непосредственно значения в строке
        /// </summary>
        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Свойство. Непосредственно значение поля
        /// </summary>
        public object Value
        {
            get { return _objValue; }
            set { _objValue = value; }
        }

        /// <summary>
        /// Свойство. Длина значения
        /// </summary>
        public int ValueLength { get; set; }

        /// <summary>
        /// Функция получения строкового значения
        /// </summary>
        /// <returns>Строковое значение</returns>
        public string GetStringValue() // counted value from position and constant valueLength
        {
            string retValue = "";
            // Returns an empty string, not null, when there is no line or the range falls outside
            // it. Example: a line of 10 characters with Position 8 and ValueLength 3 gives "",
            // because 8 + 3 is more than 10.
            if (LineInFile != null && Position >= 0 && ValueLength >= 0 && Position + ValueLength <= LineInFile.Length)
            {
                // Reads the slice from the original line on each call, so a change to LineInFile,
                // Position or ValueLength changes the result; Value is not consulted here.
                retValue = LineInFile.Substring(Position, ValueLength);
            }
            return retValue;
        }

        /// <summary>
        /// Свойство. Признак множества
        /// </summary>
        public bool Multiple
        {
            get { return _multiple; }
            set { _multiple = value; }
        }

        /// <summary>
        /// Свойство. Список размножения значения
        /// </summary>
        public List<object> ListMultipleValue
        {
            get
            {
                // Lazy creation means the getter never returns null unless the setter stored null,
                // and reading the property creates an empty list as a side effect.
                if (_listMultipleValue == null)
                {
                    _listMultipleValue = new List<object>();
                }
                return _listMultipleValue;
            }
            set { _listMultipleValue = value; }
        }

        /// <summary>
        /// Свойство. Список позиций значений в строке - для случая разделения строки на несколько
        /// </summary>
        public List<int> ListMultiplePosition
        {
            get
            {
                if (_listMultiplePosition == null)
                {
                    _listMultiplePosition = new List<int>();
                }
                return _listMultiplePosition;
            }
            set { _listMultiplePosition = value; }
        }

        /// <summary>
        /// Свойство. Список длин значений строки - для случая разделения строки на несколько
        /// </summary>
        public List<int> ListMultipleValueLength
        {
            get
            {
                if (_listMultipleValueLength == null)
                {
                    _listMultipleValueLength = new List<int>();
                }
                return _listMultipleValueLength;
            }
            set { _listMultipleValueLength = value; }
        }

        // применяется если считано множество значений из одного поля (значения перечислены через запятую)
        /// <summary>
        /// Функция получения строкового значения
        /// </summary>
        /// <param name="multipleIndex">Индекс</param>
        /// <returns>Строковое значение</returns>
        public string GetMultipleStringValue(int multipleIndex)
        {
            string retString = "";
            // Both lists are indexed by the same multipleIndex, so position i and length i must
            // describe the same piece. If either list is shorter, or the range goes past the line
            // end, the result is "" and not an exception.
            if (multipleIndex >= 0 && multipleIndex < ListMultiplePosition.Count &&
                multipleIndex < ListMultipleValueLength.Count &&
                LineInFile != null && ListMultiplePosition[multipleIndex] >= 0 && ListMultipleValueLength[multipleIndex] >= 0 &&
                ListMultiplePosition[multipleIndex] + ListMultipleValueLength[multipleIndex] <= LineInFile.Length)
            {
                // Example: line "A,12,345" with positions [2,5] and lengths [2,3]; index 1 gives
                // "345" and index 2 gives "".
                retString = LineInFile.Substring(ListMultiplePosition[multipleIndex], ListMultipleValueLength[multipleIndex]);
            }
            return retString;
        }
    }
}
