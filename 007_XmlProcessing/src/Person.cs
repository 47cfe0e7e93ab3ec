/*
 * Abstract person base; XmlInclude lets XmlSerializer handle its natural-person and legal-entity
 * subclasses.
 */
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    [XmlInclude(typeof(NaturalPersonInfo))]
    [XmlInclude(typeof(LegalEntityInfo))]
    public abstract class Person : BaseXmlExhangeClass { }
}
