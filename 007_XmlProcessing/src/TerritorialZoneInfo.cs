using RALTAZO.DataProcessing;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Внешнее описание территориальной зоны
    /// </summary>
    public class TerritorialZoneInfo : BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        /// <summary>
        /// Номер территориальной зоны
        /// </summary>
        private TerritorialZoneNumber _territorialZoneNumber;

        /// <summary>
        /// Номер территориальной зоны
        /// </summary>
        [XmlElement("TerritorialZoneNumber")]
        public TerritorialZoneNumber TerritorialZoneNumber
        {
            // May be null after deserialization if the TerritorialZoneNumber element is missing.
            get { return _territorialZoneNumber; }
            set { _territorialZoneNumber = value; }
        }

        /// <summary>
        /// Атрибуты части территориальной зоны
        /// </summary>
        private TerritorialZoneAttributes _territorialZoneAttributes;

        /// <summary>
        /// Атрибуты части территориальной зоны
        /// </summary>
        [XmlElement("TerritorialZoneAttributes")]
        public TerritorialZoneAttributes TerritorialZoneAttributes
        {
            // May be null after deserialization if the TerritorialZoneAttributes element is
            // missing.
            get { return _territorialZoneAttributes; }
            set { _territorialZoneAttributes = value; }
        }

        /// <summary>
        /// Исполнитель внесенных данных.
        /// </summary>
        private List<Executor> _executor;

        /// <summary>
        /// Исполнитель внесенных данных.
        /// </summary>
        [XmlElement("Executor")]
        public List<Executor> Executor
        {
            // XmlElement on a list maps each repeated Executor element to one item, with no
            // wrapping element; when none are present the list may stay null.
            get { return _executor; }
            set { _executor = value; }
        }

        /// <summary>
        /// Руководитель исполнителя
        /// </summary>
        private List<Chief> _chief;

        /// <summary>
        /// Руководитель исполнителя
        /// </summary>
        [XmlElement("Chief")]
        public List<Chief> Chief
        {
            // Uses the same flat repeated-element mapping as Executor.
            get { return _chief; }
            set { _chief = value; }
        }

        /// <summary>
        /// Технологическая инструкция и технико - нормативный документ на основе которых был изготовлен документ
        /// </summary>
        private TechDocumentation _techDocumentation;

        /// <summary>
        /// Технологическая инструкция и технико - нормативный документ на основе которых был изготовлен документ
        /// </summary>
        [XmlElement("TechDocumentation")]
        public TechDocumentation TechDocumentation
        {
            get { return _techDocumentation; }
            set { _techDocumentation = value; }
        }

        /// <summary>
        /// Документация, которая подтверждает экспертизу 
        /// </summary>
        private List<DocumentExpertise> _documentExpertise;

        /// <summary>
        /// Документация, которая подтверждает экспертизу 
        /// </summary>
        [XmlElement("DocumentExpertise")]
        public List<DocumentExpertise> DocumentExpertise
        {
            // Uses the same flat repeated-element mapping; the list may be null when no element is
            // present.
            get { return _documentExpertise; }
            set { _documentExpertise = value; }
        }

        /// <summary>
        /// Документация, которая подтверждает утверждение и апробацию документа
        /// </summary>
        private List<DocumentationApproval> _documentationApproval;

        /// <summary>
        /// Документация, которая подтверждает утверждение и апробацию документа
        /// </summary>
        [XmlElement("DocumentationApproval")]
        public List<DocumentationApproval> DocumentationApproval
        {
            get { return _documentationApproval; }
            set { _documentationApproval = value; }
        }

        /// <summary>
        /// Внешние атрибуты
        /// </summary>
        private Externals _externals;

        /// <summary>
        /// Внешние атрибуты
        /// </summary>
        [XmlElement("Externals")]
        public Externals Externals
        {
            // All geometry queries below go through this object; while it is null they return
            // null.
            get { return _externals; }
            set { _externals = value; }
        }


        #region BaseXmlExhangeClass

        /// <summary>
        /// Конвертация класса данных LXml в ин информацию IN4
        /// </summary>
        /// <returns>Текст отчета</returns>
        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            // Progress reporting is optional; with no progress bar the method skips this block and
            // returns an empty string.
            if (progressBar != null)
            {
                // Advances the bar by one step for this object and for every descendant, e.g. a
                // zone with 9 descendants gives 10 steps, keeping the total in line with the whole
                // tree.
                int count = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < count; i++)
                {
                    progressBar.ProcessStepIncrement();
                }

                while (progressBar.IsStopProcessing) { };

                // Checked only after the pause loop ends, so a cancellation during a pause is
                // reported once the pause lifts.
                if (progressBar.IsCancelProcessing == true)
                {
                    reportBuilder.Append("Процес було зупинено.");
                }
            }

            // The report text goes into reportBuilder; the return value itself is always empty.
            return "";
        }

        #endregion

        #region IXmlPolygon

        /// <summary>
        /// XmlIgnore keeps this computed property out of the XML.
        /// </summary>
        [XmlIgnore]
        public string XmlPolygonPath
        {
            get { return ""; }
        }

        /// <summary>
        /// Returns null when Externals is absent; callers must handle a zone without geometry.
        /// </summary>
        public XmlPolygon GetPolygon()
        {
            XmlPolygon xmlPolygon = null;
            if (this.Externals != null)
            {
                xmlPolygon = this.Externals.GetPolygon();
            }

            return xmlPolygon;
        }

        /// <summary>
        /// Returns null when Externals is absent.
        /// </summary>
        public DataProjection GetProjection()
        {
            if (this.Externals != null)
            {
                return this.Externals.GetProjection();
            }

            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when Externals is absent.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObject()
        {
            if (this.Externals != null)
            {
                return this.Externals.GetListPointsOfObject();
            }

            return null;
        }

        /// <summary>
        /// Same as GetListPointsOfObjectWithoutTransform on Externals, and null when Externals is
        /// absent.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {
            if (this.Externals != null)
            {
                return this.Externals.GetListPointsOfObjectWithoutTransform();
            }

            return null;
        }

        #endregion
    }
}
