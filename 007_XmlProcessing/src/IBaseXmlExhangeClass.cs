using System;
using System.Collections.Generic;

namespace XmlProcessing
{
    /// <summary>
    /// Базовый интерфейс - содержит список всех наследуемых классов
    /// </summary>
    public interface IBaseXmlExhangeClass
    {
        /// <summary>
        /// Free slot for caller data; this code never reads it.
        /// </summary>
        Object Tag
        {
            get;
            set;
        }
        IBaseXmlExhangeClass Parent
        {
            get;
            set;
        }
        /// <summary>
        /// Parent and ListChild are separate properties, so code that links objects must keep both
        /// sides in step.
        /// </summary>
        List<IBaseXmlExhangeClass> ListChild
        {
            get;
            set;
        }
    }
}
