/*
 * Groups the ServiceInfo and InfoLandWork elements under one node. Both are plain pass-through
 * properties; the inherited base class handles parent linking, child discovery and IN4 conversion.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class AdditionalPart : BaseXmlExhangeClass
    {
        private ServiceInfo _serviceInfo;
        private InfoLandWork _infoLandWork;

        #region properties
        [XmlElement("ServiceInfo")]
        public ServiceInfo ServiceInfo
        {
            get { return _serviceInfo; }
            set { _serviceInfo = value; }
        }
        
        [XmlElement("InfoLandWork")]
        public InfoLandWork InfoLandWork
        {
            get { return _infoLandWork; }
            set { _infoLandWork = value; }
        }
        #endregion
    }
}
