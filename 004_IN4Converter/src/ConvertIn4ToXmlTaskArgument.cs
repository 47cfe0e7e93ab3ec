using System;
using System.Text;

namespace IN4Converter
{
    /// <summary>
    /// Аргумент задачі конвертації IN4 в XML одного файлу (багатопотокова конвертація всіх файлів).
    /// </summary>
    public class ConvertIn4ToXmlTaskArgument : TaskArgument
    {
        private Context _currentContext;
        private StringBuilder _reportConvertation = new StringBuilder();
        private bool _indicatorError = false;

        public ConvertIn4ToXmlTaskArgument(Context context)
            : base("ConvertIn4ToXml")
        {
            _currentContext = context;
        }

        /// <summary>
        /// Контекст файлу, що конвертується.
        /// </summary>
        public Context CurrentContext
        {
            get { return _currentContext; }
        }

        /// <summary>
        /// Звіт про помилки конвертації.
        /// </summary>
        public StringBuilder ReportConvertation
        {
            get { return _reportConvertation; }
        }

        /// <summary>
        /// Ознака помилки конвертації.
        /// </summary>
        public bool IndicatorError
        {
            get { return _indicatorError; }
            set { _indicatorError = value; }
        }
    }
}
