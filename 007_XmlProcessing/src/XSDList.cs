/*
 * Describes the XML schemas used to check exchange files and finds the right one for a file.
 * XSDItem carries the serialized settings of one schema (name, type, where it lives, file name,
 * multiple-metric flag, documentation types) plus load state that is never serialized.
 * LoadSchemaSet fills that state, after which SchemaSet, IsLoadingSuccess and LoadingReport hold
 * the outcome. XSDList keeps the items in file order, and its lookups return the first item
 * matching a schema type, a documentation type, or a documentation type together with the
 * multiple-metric flag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    public class XSDItem
    {
        /// <summary>
        /// Runtime-only state set by LoadSchemaSet; the matching properties are XmlIgnore, so it is
        /// neither read from nor written to config.
        /// </summary>
        private XmlSchemaSet schemaSet;
        private bool isLoadingSuccess;
        private string loadingReport = "";
        private bool isLoaded;

        public XSDItem()
        {
            TechDocumentationTypes = null;
        }

        /// <summary>
        /// Copies only the configured fields; the schema set and load flags are not copied, so the
        /// copy starts unloaded. A null or empty source list gives a null list, and a non-empty one
        /// gets a new list, so later changes do not reach the source.
        /// </summary>
        public XSDItem(XSDItem source)
        {
            if (source != null)
            {
                Name = source.Name;
                Description = source.Description;
                Type_XSD = source.Type_XSD;
                Location_XSD = source.Location_XSD;
                FileName = source.FileName;
                MultipleMetric = source.MultipleMetric;
                TechDocumentationTypes = null;
                if (source.TechDocumentationTypes != null &&
                    source.TechDocumentationTypes.Count > 0)
                {
                    TechDocumentationTypes = new List<string>();
                    TechDocumentationTypes.AddRange(source.TechDocumentationTypes);

                }
            }
        }

        [XmlElement("Name")]
        public string Name
        {
            get;
            set;
        }
        [XmlElement("Description")]
        public string Description
        {
            get;
            set;
        }
        [XmlElement("Type_XSD")]
        public XSDType Type_XSD
        {
            get;
            set;
        }
        [XmlElement("Location_XSD")]
        public XSDLocation Location_XSD
        {
            get;
            set;
        }
        [XmlElement("FileName")]
        public string FileName
        {
            get;
            set;
        }
        [XmlElement("MultipleMetric")]
        public bool MultipleMetric
        {
            get;
            set;
        }
        /// <summary>
        /// Serialized as a TechDocumentationTypes wrapper with one DocumentationType child per
        /// string.
        /// </summary>
        [XmlArray("TechDocumentationTypes")]
        [XmlArrayItem("DocumentationType")]
        public List<string> TechDocumentationTypes
        {
            get;
            set;
        }
        [XmlIgnore]
        public XmlSchemaSet SchemaSet
        {
            get
            {
                return schemaSet;
            }
        }
        [XmlIgnore]
        public string LoadingReport
        {
            get
            {
                return loadingReport;
            }
        }
        [XmlIgnore]
        public bool IsLoadingSuccess
        {
            get
            {
                return isLoadingSuccess;
            }
        }
        [XmlIgnore]
        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }        
        }

        /// <summary>
        /// isLoaded is set before loading, so it stays true even if loading fails; check
        /// IsLoadingSuccess and LoadingReport for the result. Internal goes through
        /// LoadSchemaSetFromAssembly, any other location through LoadSchemaSetFromFile.
        /// </summary>
        public void LoadSchemaSet()
        {
            isLoaded = true;

            if (Location_XSD == XSDLocation.Internal)
            {
                isLoadingSuccess = XmlProcessing.LoadSchemaSetFromAssembly(FileName, ref schemaSet, ref loadingReport);
            }
            else
            {
                isLoadingSuccess = XmlProcessing.LoadSchemaSetFromFile(FileName, ref schemaSet, ref loadingReport);
            }
        }

        /// <summary>
        /// Name "A" and Description "B" give "A - B"; only a name gives "A"; only a description
        /// gives "B"; neither gives "".
        /// </summary>
        public override string ToString()
        {
            string res = "";
            if (Name != null &&
                Name.Length > 0)
            {
                res = Name;
                if (Description != null &&
                    Description.Length > 0)
                {
                    res += " - " + Description;
                }
            }
            else if (Description != null &&
                    Description.Length > 0)
            {
                res = Description;
            }
            return res;
        }
    }

    public class XSDList
    {
        public XSDList()
        {
        }

        /// <summary>
        /// Each item appears as a repeated XSDItem element directly inside the parent, with no
        /// wrapper element.
        /// </summary>
        [XmlElement("XSDItem")]
        public List<XSDItem> ListXSD
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the first item of that type in list order, or null when the list is null or has
        /// no match.
        /// </summary>
        public XSDItem GetXSDItem(XSDType typeXSD)
        {
            if (ListXSD != null)
            {
                foreach (XSDItem item in ListXSD)
                {
                    if (item.Type_XSD == typeXSD)
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by exact, case-sensitive string equality; items with a null or empty list are
        /// skipped, and the first item listing the value wins.
        /// </summary>
        public XSDItem GetXSDItem(string techDocumentationTypes)
        {
            if (ListXSD != null)
            {
                foreach (XSDItem item in ListXSD)
                {
                    if (item.TechDocumentationTypes != null && item.TechDocumentationTypes.Count > 0)
                    {
                        foreach (string s in item.TechDocumentationTypes)
                        {
                            if (s == techDocumentationTypes)
                                return item;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same search, but items whose MultipleMetric differs are skipped, so one documentation
        /// type can map to separate single- and multiple-metric schemas.
        /// </summary>
        public XSDItem GetXSDItem(string techDocumentationTypes,bool multipleMetric)
        {
            if (ListXSD != null)
            {
                foreach (XSDItem item in ListXSD)
                {
                    if (item.TechDocumentationTypes != null && 
                        item.TechDocumentationTypes.Count > 0 && 
                        item.MultipleMetric == multipleMetric)
                    {
                        foreach (string s in item.TechDocumentationTypes)
                        {
                            if (s == techDocumentationTypes)
                                return item;
                        }
                    }
                }
            }
            return null;
        }
    }
}
