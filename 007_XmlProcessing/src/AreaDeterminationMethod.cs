/*
 * Holds exactly one of three method kinds, chosen by which child element appears in the XML.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// XmlInclude registers the three concrete subclasses with the serializer, so a member typed as
    /// this abstract base can hold any of them.
    /// </summary>
    [XmlInclude(typeof(ExhangeFileCoordinates))]
    [XmlInclude(typeof(DocExch))]
    [XmlInclude(typeof(Calculation))]
    public abstract class AreaDeterminationMethodType : BaseXmlExhangeClass
    {
        protected AreaDeterminationMethodType()
        {
        }
    }

    public class AreaDeterminationMethod : BaseXmlExhangeClass
    {
        private AreaDeterminationMethodType _areaDeterminationMethodType;
        
        #region Properties
        /// <summary>
        /// The element name picks the type: an ExhangeFileCoordinates, DocExch or Calculation
        /// element is read into that class, and the same name is written back out.
        /// </summary>
        [XmlElement(typeof(ExhangeFileCoordinates), ElementName = "ExhangeFileCoordinates")]
        [XmlElement(typeof(DocExch), ElementName = "DocExch")]
        [XmlElement(typeof(Calculation), ElementName = "Calculation")]
        public AreaDeterminationMethodType AreaDeterminationMethodType
        {
            get { return _areaDeterminationMethodType; }
            set { _areaDeterminationMethodType = value; }
        }
        #endregion
    }
}
