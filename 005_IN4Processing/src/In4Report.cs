using System;

using RALTAZO.DataProcessing;

namespace IN4Processing
{
    /// <summary>
    /// Системная помилка
    /// </summary>
    [Serializable]
    public class In4Error : Error
    {
        private string _fullLine;
        private string _subLine;

        private int _lineNumber = -1;
        private int _position = -1;
        private int _errorLength = 1;

        /// <summary>
        /// Конструктор системної помилки
        /// </summary>
        public In4Error() : base()
        {
        }

        /// <summary>
        /// Параметрический конструктор системної помилки
        /// </summary>
        /// <param name="type">Тип помилки</param>
        /// <param name="lineNumber">Номер рядка, що є в помилці</param>
        /// <param name="position">Позиція виникнення помилки</param>
        /// <param name="fullLine">Рядок в якому знайдено помилку</param>
        /// <param name="subLine">Підрядок в якому знайдено помилку</param>
        /// <param name="description">Опис помилки</param>
        public In4Error(ErrorType type, int lineNumber, int position, string fullLine, string subLine, string description) : this(type, lineNumber, position, fullLine, subLine, description, "")
        {

        }

        /// <summary>
        /// Параметрический конструктор системної помилки
        /// </summary>
        /// <param name="type">Тип помилки</param>
        /// <param name="lineNumber">Номер рядка, що є в помилці</param>
        /// <param name="position">Позиція виникнення помилки</param>
        /// <param name="fullLine">Рядок в якому знайдено помилку</param>
        /// <param name="subLine">Підрядок в якому знайдено помилку</param>
        /// <param name="description">Опис помилки</param>
        /// <param name="fullDescription">Повний опис помилки що відображається як spliter</param>
        public In4Error(ErrorType type, int lineNumber, int position, string fullLine, string subLine, string description, string fullDescription) : base(type, description, fullDescription)
        {
            // Line, position and both texts are stored as given; the constructor neither clamps
            // nor validates them, so -1 or 0 pass through and only affect how Location renders.
            _lineNumber = lineNumber;
            _position = position;
            _fullLine = fullLine;
            _subLine = subLine;

            // ErrorLength stays at its default of 1 when subLine is null or empty, so a highlight
            // always covers at least one character.
            if (subLine != null)
            {
                if (subLine.Length > 0)
                {
                    _errorLength = subLine.Length;
                }
            }
        }

        /// <summary>
        /// Параметрический конструктор системної помилки
        /// </summary>
        /// <param name="type">Тип помилки</param>
        /// <param name="lineNumber">Номер рядка, що є в помилці</param>
        /// <param name="position">Позиція виникнення помилки</param>
        /// <param name="fullLine">Рядок в якому знайдено помилку</param>
        /// <param name="subLine">Підрядок в якому знайдено помилку</param>
        /// <param name="description">Опис помилки</param>
        /// <param name="fullDescription">Повний опис помилки що відображається як spliter</param>
        /// <param name="category">Категорія помилки</param>
        public In4Error(ErrorType type, int lineNumber, int position, string fullLine, string subLine, string description, string fullDescription, ErrorCategory category) :
            base(type, description, fullDescription, category)
        {
            // This body repeats the seven-argument constructor and differs only in passing the
            // category to the base; a change to either body has to be made in both.
            _lineNumber = lineNumber;
            _position = position;
            _fullLine = fullLine;
            _subLine = subLine;

            if (subLine != null)
            {
                if (subLine.Length > 0)
                {
                    _errorLength = subLine.Length;
                }
            }
        }

        /// <summary>
        /// Номер рядка, що є в помилці
        /// </summary>
        public int LineNumber {
            get {
                return _lineNumber;
            }
            set {
                _lineNumber = value;
            }
        }

        /// <summary>
        /// Позиція виникнення помилки
        /// </summary>
        public int Position {
            get {
                return _position;
            }
            set {
                _position = value;
            }
        }

        /// <summary>
        /// Довжина місця виникнення помилки
        /// </summary>
        public int ErrorLength {
            get {
                return _errorLength;
            }
            set {
                _errorLength = value;
            }
        }

        /// <summary>
        /// Рядок в якому знайдено помилку
        /// </summary>
        public string FullLine {
            get {
                return _fullLine;
            }
            set {
                _fullLine = value;
            }
        }

        /// <summary>
        /// Підрядок в якому знайдено помилку
        /// </summary>
        public string SubLine {
            get {
                return _subLine;
            }
            set {
                _subLine = value;
            }
        }

        /// <summary>
        /// Джерело помилки
        /// </summary>
        [PropertyDescription("", "Джерело", "Джерело помилки", VisibleInTable = false)]
        public override ErrorSource Source {
            get {
                return ErrorSource.In4Error;
            }
            // Assignments are ignored; validator errors always report ErrorSource.In4Error
            // whatever a caller sets.
            set {

            }
        }

        /// <summary>
        /// Розташування помилки
        /// </summary>
        public override string Location {
            get {
                string location = "";
                // Line numbers of zero or below are treated as unknown and left out of the text,
                // so the default of -1 yields no line part.
                if (LineNumber > 0)
                {
                    location += "рядок - " + LineNumber.ToString();
                }
                // Position zero is left out along with negative values, so an error at the very
                // first character shows no position.
                if (Position > 0)
                {
                    if (location.Length > 0)
                    {
                        location += " ";
                    }
                    // Position is stored zero-based and shown one-based: a stored 4 is displayed
                    // as "позиція - 5".
                    location += "позиція - " + (Position + 1).ToString();
                }

                return location;
            }
            // The setter is a no-op because the text is always derived from LineNumber and
            // Position.
            set {

            }
        }

        /// <summary>
        /// Метод для порівнювання себе з помилкою, що передається
        /// </summary>
        /// <param name="obj">Помилка, що порівнюється з себе</param>
        /// <returns>1 - якщо помилка що передається знаходитсья вище как рядком так і номером помилки, 
        /// 0 - якщо рядки та номери помилок однакові, 
        /// -1 - якщо помилка що передається знаходитсья нижче останньої як рядком так і номером помилки</returns>
        public override int CompareTo(object obj)
        {

            // Any object that is not an In4Error compares as equal (0), so mixed lists keep no
            // defined order between the two kinds.
            if (obj is In4Error)
            {

                // Errors sort by line first, then by severity within a line, then by position.
                if (LineNumber < ((In4Error)obj).LineNumber)
                {
                    return -1;
                }
                else if (LineNumber > ((In4Error)obj).LineNumber)
                {
                    return 1;
                }
                else
                {
                    // Within one line, severity ranks Critical above Error above every other type,
                    // and the less severe item sorts first. For example, a Warning compared with a
                    // Critical returns -1.
                    if ((Type != ErrorType.Critical) && (((In4Error)obj).Type == ErrorType.Critical))
                    {
                        return -1;
                    }
                    else if (((Type != ErrorType.Critical) && (Type != ErrorType.Error)) &&
                        ((((In4Error)obj).Type == ErrorType.Critical) || (((In4Error)obj).Type == ErrorType.Error)))
                    {
                        // This catches a non-Critical, non-Error item compared with an Error; the
                        // Critical case was already handled above.
                        return -1;
                    }
                    else if (((Type == ErrorType.Critical) && (((In4Error)obj).Type != ErrorType.Critical)) ||
                        (((Type == ErrorType.Critical) || (Type == ErrorType.Error)) &&
                        ((((In4Error)obj).Type != ErrorType.Critical) && (((In4Error)obj).Type != ErrorType.Error))))
                    {
                        return 1;
                    }
                    // Position decides only among items on the same line with the same severity
                    // rank; if that also ties, 0 is returned.
                    if (Position < ((In4Error)obj).Position)
                    {
                        return -1;
                    }
                    else if (Position > ((In4Error)obj).Position)
                    {
                        return 1;
                    }
                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Системная помилка що стосується топологічних правил
    /// </summary>
    [Serializable]
    public class TopologyError : Error
    {
        private int _errorID = -1;
        private int _originOID = -1;
        private int _originClassID = -1;
        private int _destinationOID = -1;
        private int _destinationClassID = -1;
        private string _originFeatureClassName;
        private string _destinationFeatureClassName;
        private TopologyRuleType _topologyRuleType = TopologyRuleType.esriTRTAny;
        private ErrorGeometryType _geometryType;
        private In4Geometry _errorGeometry;

        /// <summary>
        /// The default source is TopologyException. Only the full constructor switches it to
        /// TopologyError for non-exception errors, and the short constructors leave it as set here.
        /// </summary>
        private ErrorSource _source = ErrorSource.TopologyException;

        /// <summary>
        /// Конструктор системної помилки
        /// </summary>
        public TopologyError() : base(ErrorType.Critical, "")
        {

        }

        /// <summary>
        /// Конструктор системної помилки що стосується топологічних правил
        /// </summary>
        /// <param name="description"></param>
        public TopologyError(string description)
            : base(ErrorType.Error, description)
        {

        }

        /// <summary>
        /// Конструктор системної помилки що стосується топологічних правил
        /// </summary>
        /// <param name="description">Опис помилки</param>
        /// <param name="isException">Чи є помилка є аварійного типу</param>
        public TopologyError(string description, bool isException)
            : base(isException ? ErrorType.Critical : ErrorType.Error, description)
        {

        }

        /// <summary>
        /// Конструктор системної помилки що стосується топологічних правил
        /// </summary>
        /// <param name="description">Опис помилки</param>
        /// <param name="fullDescription">Повний опис помилки</param>
        public TopologyError(string description, string fullDescription)
            : base(ErrorType.Error, description, fullDescription)
        {

        }

        /// <summary>
        /// Конструктор системної помилки що стосується топологічних правил
        /// </summary>
        /// <param name="description">Опис помилки</param>
        /// <param name="fullDescription">Повний опис помилки</param>
        /// <param name="isException">Чи є помилка є аварійного типу</param>
        public TopologyError(string description, string fullDescription, bool isException)
            : base(isException ? ErrorType.Critical : ErrorType.Error, description, fullDescription)
        {

        }

        /// <summary>
        /// Конструктор системної помилки що стосується топологічних правил
        /// </summary>
        /// <param name="errorID">ID помилки з бази геоданих</param>
        /// <param name="originOID">ID першого об'єкта топології, у якого знайдено топологічну помилку</param>
        /// <param name="originClassID">ID класу першого об'єкта топологію, у якого знайдено топологічну помилку</param>
        /// <param name="destinationOID">ID другого об'єкта топології, у якого знайдено топологічну помилку</param>
        /// <param name="destinationClassID">ID класу другого об'єкта топології, у якого знайдено топологічну помилку</param>
        /// <param name="originFeatureClassName">Назва класу першого об'єкта топологію, у якого знайдено топологічну помилку</param>
        /// <param name="destinationFeatureClassName">Назва класу другого об'єкта топології, у якого знайдено топологічну помилку</param>
        /// <param name="topologyRuleType">Тип топологічної помилки</param>
        /// <param name="geometryType">Тип геометрії топологічної помилки</param>
        /// <param name="errorGeometry">Геометрія топологічної помилки</param>
        /// <param name="description">Опис помилки</param>
        /// <param name="fullDescription">Повний опис помилки</param>
        /// <param name="isException">Чи є помилка системного типу чи помилки геометрії, що знайдена в процесі обробки</param>
        public TopologyError(int errorID, int originOID, int originClassID, int destinationOID, int destinationClassID, 
            string originFeatureClassName, string destinationFeatureClassName, TopologyRuleType topologyRuleType, ErrorGeometryType geometryType, In4Geometry errorGeometry, 
            string description, string fullDescription, bool isException)
            : base(isException ? ErrorType.Critical : ErrorType.Error, description, fullDescription)
        {

            _errorID = errorID;
            _originOID = originOID;
            _originClassID = originClassID;
            _destinationOID = destinationOID;
            _destinationClassID = destinationClassID;
            _originFeatureClassName = originFeatureClassName;
            _destinationFeatureClassName = destinationFeatureClassName;
            _topologyRuleType = topologyRuleType;
            _geometryType = geometryType;
            _errorGeometry = errorGeometry;

            // The source is tied to isException: system failures during topology processing report
            // TopologyException, while geometry errors found in the data report TopologyError.
            if (isException)
            {
                _source = ErrorSource.TopologyException;
            }
            else
            {
                _source = ErrorSource.TopologyError;
            }
        }

        /// <summary>
        /// Джерело помилки
        /// </summary>
        public override ErrorSource Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Розташування помилки
        /// </summary>
        public override string Location
        {
            // Topology errors carry no text position, so Location is always empty and the setter
            // ignores its value.
            get
            {
                return "";
            }
            set
            {

            }
        }

        /// <summary>
        /// ID помилки в геобазі, під час роботи за допомогою топологічних правил
        /// </summary>
        public int ErrorID {
            get {
                return _errorID;
            }
            set
            {
                _errorID = value;
            }
        }

        /// <summary>
        /// Id об'єкту помилки розрахункового класу (OriginClassName)
        /// </summary>
        public int OriginOID {
            get {
                return _originOID;
            }
            set
            {
                _originOID = value;
            }
        }

        /// <summary>
        /// Id класу помилки об'єкта (OriginClassName)
        /// </summary>
        public int OriginClassID {
            get {
                return _originClassID;
            }
            set
            {
                _originClassID = value;
            }
        }

        /// <summary>
        /// Id об'єкту помилки класу з яким проведено перевірку (DestinationClassName)
        /// </summary>
        public int DestinationOID {
            get {
                return _destinationOID;
            }
            set
            {
                _destinationOID = value;
            }
        }

        /// <summary>
        /// Id класу помилки об'єкта з яким проводиться перевірка (DestinationClassName)
        /// </summary>
        public int DestinationClassID {
            get {
                return _destinationClassID;
            }
            set
            {
                _destinationClassID = value;
            }
        }

        /// <summary>
        /// Назва класу об'єкта-помилки, відносно якого перевірявсь об'єкт (включаючи ім'я датасету та ім'я класу в форматі ім'я_датасету\ім'я_класу)
        /// </summary>
        public string OriginFeatureClassName {
            get {
                return _originFeatureClassName;
            }
            set
            {
                _originFeatureClassName = value;
            }
        }

        /// <summary>
        /// Назва класу об'єкта, щодо якого перевіряється об'єкт-помилка (включаючи ім'я датасету та ім'я класу в форматі ім'я_датасету\ім'я_класу)
        /// </summary>
        public string DestinationFeatureClassName {
            get {
                return _destinationFeatureClassName;
            }
            set
            {
                _destinationFeatureClassName = value;
            }
        }

        /// <summary>
        /// Тип топологічної помилки (наприклад, має бути покрите, має бути внутрі, має бути дотичне тощо)
        /// </summary>
        public TopologyRuleType TopologyRuleType {
            get {
                return _topologyRuleType;
            }
            set
            {
                _topologyRuleType = value;
            }
        }

        /// <summary>
        /// Тип геометрії помилки
        /// </summary>
        public ErrorGeometryType GeometryType {
            get {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        /// <summary>
        /// Геометрія помилки
        /// </summary>
        public In4Geometry ErrorGeometry {
            get {
                return _errorGeometry;
            }
            set
            {
                _errorGeometry = value;
            }
        }
    }
}
