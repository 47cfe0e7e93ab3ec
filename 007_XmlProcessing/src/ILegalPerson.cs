namespace XmlProcessing
{
    /// <summary>
    /// Marker for the two kinds of person LegalEntityOrFullName holds: LegalEntityInfo or
    /// FullNameType. XmlSerializer cannot serialize a property typed as an interface, so
    /// LegalEntityOrFullName's property is typed as object and its setter takes only these.
    /// </summary>
    public interface ILegalPerson
    {
    }
}
