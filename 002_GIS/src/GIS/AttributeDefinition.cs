/*
 * Pairs an attribute's name with its description as two settable strings.
 */
namespace GIS
{
    public class AttributeDefinition
    {
        public string AttributeName { get; set;}
        public string AttributeDescription { get; set; }
    }
}
