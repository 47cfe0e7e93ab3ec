/*
 * Defines two small event-argument carriers and a list wrapper around an XElement. The carriers
 * hold a progress message and a step count. The wrapper pairs the element with a GoToXElement
 * descriptor so it can be listed and later located in text. Its ToString builds the caption in
 * three parts: an optional parent label ending in " - ", then the element's own label, then the
 * first usable identifier in braces. The OptionsForm translation switch and the XmlProcessing
 * lookups are read each time ToString runs, so a caption can change between calls.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using XmlProcessing;

namespace IN4Converter
{
    /// <summary>
    /// Carries the text that ProgressBar.ChangeProcessMessage hands to its message handler; the
    /// text is fixed at construction.
    /// </summary>
    public class ChangeMessageEventArgs
    {
        public ChangeMessageEventArgs(String s)
        {
            Message = s;
        }

        public String Message
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Carries the count that ProgressBar.AddProcessStep hands to its step handler, which performs
    /// that many steps on the lower bar.
    /// </summary>
    public class StepIncrementEventArgs
    {
        public StepIncrementEventArgs(int stepCount)
        {
            StepCount = stepCount;
        }

        public int StepCount
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Класс, обертывающий XElement для представления в ListView c сылкой на место в тексте (для перехода к XElement в тексте)
    /// </summary>
    public class SelectableXElement
    {
        /// <summary>
        /// The element whose caption is built, and which a reader of GoToXElement can use to find
        /// it in the text.
        /// </summary>
        private XElement _element;
        public XElement Element
        {
            get { return _element; }
            set { _element = value; }
        }

        /// <summary>
        /// Supplies the parent element name, the parent identifier path and the list of identifier
        /// paths that ToString reads.
        /// </summary>
        private GoToXElement _goToXElement;
        public GoToXElement GoToXElement
        {
            get { return _goToXElement; }
            set { _goToXElement = value; }
        }

        public SelectableXElement(XElement element, GoToXElement goToXElement)
        {
            _element = element;
            _goToXElement = goToXElement;
        }

        public override string ToString()
        {
            // Stays empty when either the element or the descriptor is null.
            String res = "";
            if (_element != null
                && _goToXElement != null)
            {
                if (_goToXElement.ParentElementName != null 
                    && _goToXElement.ParentElementName.Length > 0 )
                {
                    // When no ancestor with that name is found, no parent prefix is written, not
                    // even the " - " separator.
                    XElement parent = XmlProcessing.XmlProcessing.GetParentXElementByName(_element, _goToXElement.ParentElementName);
                    if (parent != null)
                    {
                        res = parent.Name.ToString();
                        // With translation on, a non-empty translated name replaces the raw parent
                        // name; an empty or null one leaves the raw name in place.
                        if (OptionsForm.UseTranslatedElementNames)
                        {
                            String translatedName = XmlProcessing.XmlProcessing.GetXElementAppInfo(parent, null);
                            if (translatedName != null && translatedName.Length > 0)
                            {
                                res = translatedName;
                            }
                        }

                        if (_goToXElement.ParentIdentifierElementName != null 
                            && _goToXElement.ParentIdentifierElementName.Length > 0 )
                        {                            
                            // The identifier path is evaluated relative to the parent; only values
                            // of 1 to 99 characters are shown, so long text never enters the
                            // caption.
                            XElement identifier = parent.XPathSelectElement(_goToXElement.ParentIdentifierElementName);
                            if (identifier != null
                                && identifier.Value != null 
                                && identifier.Value.Length > 0
                                && identifier.Value.Length < 100)
                            {
                                res = res + " {" + identifier.Value + "}";
                            }
                        }
                        res = res + " - ";
                    }
                }
                String eltname = "";
                // With translation on, only a non-empty translated name is used for the element's
                // own label; with it off, the raw XName is used.
                if (OptionsForm.UseTranslatedElementNames)
                {
                    String translatedName = XmlProcessing.XmlProcessing.GetXElementAppInfo(_element, null);
                    if (translatedName != null && translatedName.Length > 0)
                    {
                        eltname = translatedName;
                    }
                }
                else
                {
                    eltname = _element.Name.ToString();
                }                
                res = res + eltname;                

                if (_goToXElement.IdentifierElementName != null
                    && _goToXElement.IdentifierElementName.Count > 0)
                {                    
                    // Tries each identifier path in order and stops at the first that yields a
                    // value of 1 to 99 characters, so at most one identifier is appended. Example:
                    // paths ["Code", "Name"] where Code is empty and Name is "Main" give "Parent -
                    // Elt {Main}".
                    for (int i = 0; i < _goToXElement.IdentifierElementName.Count; i++)
                    {
                        if (_goToXElement.IdentifierElementName[i] != null
                            && _goToXElement.IdentifierElementName[i].Length > 0)
                        {
                            XElement identifier = _element.XPathSelectElement(_goToXElement.IdentifierElementName[i]);
                            if (identifier != null 
                                && identifier.Value != null 
                                && identifier.Value.Length > 0 
                                && identifier.Value.Length < 100)
                            {
                                res = res + " {" + identifier.Value + "}";
                                break;
                            }
                        }
                    }
                }
            }
            return res;
        }
    }
}
