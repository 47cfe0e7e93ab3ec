using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region InfoLandWork

    /// <summary>
    /// Відомості про виконані роботи із землеустрою.
    /// </summary>
    public class InfoLandWork : BaseXmlExhangeClass
    {
        #region Поля
        /// <summary>
        /// Дані про виконавця.
        /// </summary>
        private ExecutorInfo _executor;

        /// <summary>
        /// Види робіт із землеустрою. 
        /// </summary>
        private List<TypeAction> _actions;

        #endregion

        #region Властивості

        /// <summary>
        /// Дані про виконавця.
        /// </summary>
        [XmlElement("Executor")]
        public ExecutorInfo Executor
        {
            get
            {
                return _executor;
            }
            set
            {
                _executor = value;
            }
        }

        /// <summary>
        /// Види робіт із землеустрою. 
        /// </summary>
        [XmlArray("Actions")]
        public List<TypeAction> Actions
        {
            get
            {
                return _actions;
            }
            set
            {
                _actions = value;
            }
        }

        #endregion 

        /// <summary>
        /// Конструктор класу.
        /// </summary>
        public InfoLandWork()
        {
        }
    }
    #endregion 
}
