/*
 * Location subtype that adds no members of its own.
 */
namespace XmlProcessing
{
    public class RuralLocation : Location
    {
    }
}
