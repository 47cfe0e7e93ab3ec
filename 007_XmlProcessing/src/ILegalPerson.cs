namespace XmlProcessing
{
    /// <summary>
    /// Marker for the two kinds of person LegalEntityOrFullName holds: LegalEntityInfo or
    /// FullNameType. XmlSerializer cannot serialize a property typed as an interface, so
    /// LegalEntityOrFullName stays out of reach of the serialized root.
    /// </summary>
    public interface ILegalPerson
    {
    }
}
