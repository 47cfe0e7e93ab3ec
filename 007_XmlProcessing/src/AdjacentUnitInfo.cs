/*
 * Models a neighbouring land unit with its cadastral number, adjacent and conflict boundaries,
 * proprietors and free-text notes. Its IN4 export writes an NB header, then an NM line of
 * proprietor names joined with '|', then the text of each adjacent boundary, and advances the
 * progress bar for its whole subtree at once. The geometry queries from IXmlBoundary and
 * IXmlGeometry are answered by the first adjacent boundary alone.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;


namespace XmlProcessing
{
    public class AdjacentUnitInfo : BaseXmlExhangeClass, IXmlBoundary, IXmlGeometry
    {
        private string _cadastralNumber;
        private List<Boundary> _adjacentBoundary;
        private List<Boundary> _conflict;
        private List<LegalOrNaturalPerson> _proprietor;
        private List<string> _additionalInfoBlock;

        #region Properties
        [XmlElement("CadastralNumber")]
        public string CadastralNumber
        {
            get { return _cadastralNumber; }
            set { _cadastralNumber = value; }
        }
        
        [XmlElement("AdjacentBoundary")]
        public List<Boundary> AdjacentBoundary
        {
            get { return _adjacentBoundary; }
            set { _adjacentBoundary = value; }
        }
        
        [XmlElement("Conflict")]
        public List<Boundary> Conflict
        {
            get { return _conflict; }
            set { _conflict = value; }
        }
        
        [XmlElement("Proprietor")]
        public List<LegalOrNaturalPerson> Proprietor
        {
            get { return _proprietor; }
            set { _proprietor = value; }
        }

        [XmlArray("AdditionalInfoBlock")]
        [XmlArrayItem("AdditionalInfo")]
        public List<string> AdditionalInfoBlock
        {
            get { return _additionalInfoBlock; }
            set { _additionalInfoBlock = value; }
        }
        #endregion

        /// <summary>
        /// Overrides the base conversion without calling it, so only the header, the name line and
        /// the adjacent boundaries are written. Conflict, CadastralNumber and AdditionalInfoBlock
        /// produce no IN4 text, and child nodes are not walked by the base recursion.
        /// </summary>
        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("NB,\n");

            string strNM = "";
            if (Proprietor != null)
            {
                for (int i = 0; i < Proprietor.Count; i++)
                {
                    // A natural person contributes FullName.FullName and a legal entity
                    // contributes Name, each only when non-null and non-empty. Two named
                    // proprietors A and B give "A|B".
                    if (Proprietor[i].Person is NaturalPersonInfo &&
                        ((NaturalPersonInfo)Proprietor[i].Person).FullName != null &&
                        ((NaturalPersonInfo)Proprietor[i].Person).FullName.FullName != null &&
                        ((NaturalPersonInfo)Proprietor[i].Person).FullName.FullName.Length > 0)
                    {
                        if (strNM.Length > 0)
                        {
                            strNM += "|";
                        }
                        strNM += ((NaturalPersonInfo)Proprietor[i].Person).FullName.FullName;
                    }

                    if (Proprietor[i].Person is LegalEntityInfo &&
                        ((LegalEntityInfo)Proprietor[i].Person).Name != null &&
                        ((LegalEntityInfo)Proprietor[i].Person).Name.Length > 0)
                    {

                        if (strNM.Length > 0)
                        {
                            strNM += "|";
                        }
                        strNM += ((LegalEntityInfo)Proprietor[i].Person).Name;
                    }
                }
            }

            if (strNM.Length > 0)
            {
                // No NM line is written when no proprietor yields a name; GetIn4String
                // backslash-escapes any quotes inside the names.
                sb.Append("NM=\"" + GetIn4String(strNM) + "\",\n");
            }


            if (AdjacentBoundary != null)
            {
                // Sets the shared static Point.SequenceNumber.Number to 1 before any boundary of
                // this unit is converted.
                Point.SequenceNumber.Number = 1;
                lock (Point.SequenceNumber)
                {
                    for (int i = 0; i < AdjacentBoundary.Count; i++)
                    {
                        // A null progress bar is passed, so the boundaries step nothing
                        // themselves; the bar is advanced for the whole subtree further down.
                        sb.Append(AdjacentBoundary[i].ConverToIn4(null, ref reportBuilder));
                    }
                    // remove the trailing comma
                    if (sb.Length > 4)
                    {
                        // A length of 4 is exactly the NB header, so this runs only when more text
                        // followed. It deletes the character one before the end: in text ending
                        // with a comma and a newline, the comma goes and the newline stays.
                        sb.Remove(sb.Length - 2, 1);
                    }                    
                }
            }

            if (progressBar != null)
            {
                // Steps once per node in this subtree, matching the one step per node made by the
                // base conversion. This lets the total still reach the maximum set from the root's
                // node count.
                int count = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < count; i++)
                {
                    progressBar.ProcessStepIncrement();
                }

                // Spins while the stop flag is set and resumes once it clears. A cancel only
                // appends the stop message, because the same text is returned either way.
                while (progressBar.IsStopProcessing)
                {
                }
                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    return sb.ToString();
                }
            }
            
            return sb.ToString();
        }

        #region IXmlBoundary Members

        [XmlIgnore()]
        public string XmlBoundaryPath
        {
            get
            {
                // Matches the XmlElement name of the AdjacentBoundary list.
                return "AdjacentBoundary";
            }
        }

        public XmlBoundary GetBoundary()
        {
            // Only the first boundary answers, and the result is null when the list is null or
            // empty. The projection and point queries below follow the same rule.
            if (AdjacentBoundary != null && AdjacentBoundary.Count > 0)
            {
                return AdjacentBoundary[0].GetBoundary();
            }

            return null;
        }

        public RALTAZO.DataProcessing.DataProjection GetProjection()
        {
            if (AdjacentBoundary != null && AdjacentBoundary.Count > 0)
            {
                return AdjacentBoundary[0].GetProjection();
            }

            return null;
        }

        public List<XmlPoint> GetListPointsOfObject()
        {
            if (AdjacentBoundary != null && AdjacentBoundary.Count > 0)
            {
                return AdjacentBoundary[0].GetListPointsOfObject();
            }

            return null;
        }

        #endregion

        #region IXmlBoundary Members

        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {
            if (AdjacentBoundary != null && AdjacentBoundary.Count > 0)
            {
                return AdjacentBoundary[0].GetListPointsOfObjectWithoutTransform();
            }

            return null;
        }

        #endregion
    }
}
