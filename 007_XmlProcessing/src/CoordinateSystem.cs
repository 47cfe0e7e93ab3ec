/*
 * Models the coordinate system element of the exchange file. A wrapper's single child element name
 * chooses one of six concrete system types, each of which reports a parameter value. Callers such
 * as the quarter's In4 export call GetIn4 on the wrapper, which passes the call to the chosen
 * type. ConverToIn4 on the wrapper produces no text and only advances progress. The SC42, SC42_3,
 * SC63 and Local types build codes of the form "digit,value", with "-" when no value is present.
 */
using RALTAZO.DataProcessing;
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>    
    /// Система координат указывается согласно классификатору 
    /// </summary>
    public class CoordinateSystem : BaseXmlExhangeClass
    {
        /// <summary>
        /// Holds one subtype. During deserialization the element name (USC2000, Local, SC63,
        /// SC42_3, WGS84 or SC42) decides which class is created, and serialization writes the
        /// matching name back.
        /// </summary>
        private CoordinateSystemType _coordinateSystemType;

        /// <summary>
        /// Система координат
        /// </summary>
        [XmlElement("USC2000", typeof(CoordinateSystemUSC2000))]
        [XmlElement("Local", typeof(CoordinateSystemLocal))]
        [XmlElement("SC63", typeof(CoordinateSystemSC63))]
        [XmlElement("SC42_3", typeof(CoordinateSystemSC42_3))]
        [XmlElement("WGS84", typeof(CoordinateSystemWGS84))]
        [XmlElement("SC42", typeof(CoordinateSystemSC42))]
        public CoordinateSystemType CoordinateSystemType
        {
            get { return _coordinateSystemType; }
            set { _coordinateSystemType = value; }
        }

        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public string CoordinateSystemParam
        {
            get
            {
                // Null when no system type was read.
                if (CoordinateSystemType != null)
                {
                    return CoordinateSystemType.CoordinateSystemParam;
                }

                return null;
            }
        }

        internal override string GetIn4()
        {
            // Returns the empty string when no system type is set, which makes the quarter's
            // export skip the CS field.
            if (CoordinateSystemType != null)
            {
                return CoordinateSystemType.GetIn4();
            }
            return "";
        }


        /// <summary>
        /// Produces no text, since the coordinate system reaches In4 output only through GetIn4. It
        /// still advances the progress bar for its subtree, spins while paused and adds the cancel
        /// message to the report.
        /// </summary>
        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            if (progressBar != null)
            {
                int numberStep = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < numberStep; i++)
                {
                    progressBar.ProcessStepIncrement();
                }

                while (progressBar.IsStopProcessing)
                {
                }

                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                }
            }
            return "";
        }
    }

    /// <summary>
    /// XmlInclude registers each concrete subtype, so the serializer can handle values held in
    /// properties typed as this abstract class.
    /// </summary>
    [XmlInclude(typeof(CoordinateSystemUSC2000))]
    [XmlInclude(typeof(CoordinateSystemSC63))]
    [XmlInclude(typeof(CoordinateSystemSC42))]
    [XmlInclude(typeof(CoordinateSystemSC42_3))]
    [XmlInclude(typeof(CoordinateSystemLocal))]
    [XmlInclude(typeof(CoordinateSystemWGS84))]
    public abstract class CoordinateSystemType : BaseXmlExhangeClass
    {

        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public abstract string CoordinateSystemParam
        {
            get;
        }
    }

    /// <summary>
    /// определена местная система координат
    /// </summary>
    public class CoordinateSystemLocal : CoordinateSystemType
    {
        /// <summary>
        /// The value is the element's text content, not a child element.
        /// </summary>
        private string _paymentValue;

        /// <summary>
        /// Значение координат составляет 
        /// </summary>
        [XmlText(typeof(String))]
        public string PaymentValue
        {
            get { return _paymentValue; }
            set { _paymentValue = value; }
        }

        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public override string CoordinateSystemParam
        {
            get
            {
                return PaymentValue;
            }
        }

        /// <summary>
        /// Uses prefix 3. Example: text A gives "3,A", and no text gives "3,-".
        /// </summary>
        internal override string GetIn4()
        {
            if (PaymentValue != null)
            {
                return "3," + PaymentValue;
            }
            return "3,-";
        }
    }


    /// <summary>
    /// определена система координат 42 года
    /// </summary>
    public class CoordinateSystemSC42 : CoordinateSystemType
    {
        private string _paymentValue;

        /// <summary>
        /// Значение координат составляет
        /// </summary>
        [XmlText(typeof(String))]
        public string PaymentValue
        {
            get { return _paymentValue; }
            set { _paymentValue = value; }
        }

        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public override string CoordinateSystemParam
        {
            get
            {
                return PaymentValue;
            }
        }

        /// <summary>
        /// Uses prefix 0, giving "0," plus the text, or "0,-" when there is none.
        /// </summary>
        internal override string GetIn4()
        {
            if (PaymentValue != null)
            {
                return "0," + PaymentValue;
            }
            return "0,-";
        }
    }

    /// <summary>
    /// определена система координат 42 года
    /// </summary>
    public class CoordinateSystemSC42_3 : CoordinateSystemType
    {
        private string _paymentValue;

        /// <summary>
        /// Значение координат составляет
        /// </summary>
        [XmlText(typeof(String))]
        public string PaymentValue
        {
            get { return _paymentValue; }
            set { _paymentValue = value; }
        }

        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public override string CoordinateSystemParam
        {
            get
            {
                return PaymentValue;
            }
        }

        /// <summary>
        /// Uses prefix 1, giving "1," plus the text, or "1,-" when there is none.
        /// </summary>
        internal override string GetIn4()
        {
            if (PaymentValue != null)
            {
                return "1," + PaymentValue;
            }
            return "1,-";
        }
    }

    /// <summary>
    /// определена система координат 63 года
    /// </summary>
    public class CoordinateSystemSC63 : CoordinateSystemType
    {
        /// <summary>
        /// The child element name P, T, X or C chooses the region subtype.
        /// </summary>
        private RegionXCPT _regionXCPT;

        /// <summary>
        /// область соответсвует X
        /// </summary>
        [XmlElement("P", typeof(RegionP))]
        [XmlElement("T", typeof(RegionT))]
        [XmlElement("X", typeof(RegionX))]
        [XmlElement("C", typeof(RegionC))]
        public RegionXCPT RegionXCPT
        {
            get { return _regionXCPT; }
            set { _regionXCPT = value; }
        }

        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public override string CoordinateSystemParam
        {
            get
            {
                // Returns one letter per region subtype, checking X, C, P and T in that order, and
                // the empty string when no region is set.
                if (this.RegionXCPT is RegionX)
                {
                    return "Х";
                }
                if (this.RegionXCPT is RegionC)
                {
                    return "С";
                }
                if (this.RegionXCPT is RegionP)
                {
                    return "Р";
                }
                if (this.RegionXCPT is RegionT)
                {
                    return "Т";
                }
                return "";
            }
        }

        /// <summary>
        /// Uses prefix 2, followed by the same region letter that CoordinateSystemParam returns, or
        /// "2,-" when the region is missing.
        /// </summary>
        internal override string GetIn4()
        {
            if (this.RegionXCPT is RegionX)
            {
                return "2,Х";
            }
            if (this.RegionXCPT is RegionC)
            {
                return "2,С";
            }
            if (this.RegionXCPT is RegionP)
            {
                return "2,Р";
            }
            if (this.RegionXCPT is RegionT)
            {
                return "2,Т";
            }
            return "2,-";
        }
    }

    /// <summary>
    /// определена система УСК 2000
    /// </summary>
    public class CoordinateSystemUSC2000 : CoordinateSystemType
    {
        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public override string CoordinateSystemParam
        {
            // Always null, so this system reports no parameter; GetIn4 is not overridden here.
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// определена система WGS 84
    /// </summary>
    public class CoordinateSystemWGS84 : CoordinateSystemType
    {
        /// <summary>
        /// параметр системы координат
        /// </summary>
        [XmlIgnore]
        public override string CoordinateSystemParam
        {
            // Always null, so this system reports no parameter; GetIn4 is not overridden here.
            get
            {
                return null;
            }
        }
    }
}
