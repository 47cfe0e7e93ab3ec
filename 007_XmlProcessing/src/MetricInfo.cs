using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using RALTAZO.DataProcessing;


/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    /// Класс предназначен для разбора описания количественных характеристик земельного участка  (элемент MetricInfo)
    ///  Атрибуты:
    ///  Элементы:
    ///  CoordinateSystem - 
    ///  HeightSystem - 
    ///  MeasurementUnit - 
    ///  PointInfo - 
    ///  Polyline - 
    ///  ControlPoint - 
    /// </summary>
    public class MetricInfo : BaseXmlExhangeClass
    {
        private CoordinateSystem _coordinateSystem;
        private HeightSystem _heightSystem;
        private MeasurementUnit _measurementUnit;
        private List<Point> _pointInfo;
        private List<PL> _polyline;
        private List<int> _controlPoint;

        /// <summary>
        /// Система координат
        /// </summary>
        /// <remarks>
        /// MetricInfo/coordinateSystem
        /// </remarks>
        [XmlElement("CoordinateSystem")]
        public CoordinateSystem CoordinateSystem
        {
            get { return _coordinateSystem; }
            set { _coordinateSystem = value; }
        }

        /// <summary>
        /// Система высот
        /// </summary>
        /// <remarks>
        /// MetricInfo/heightSystem
        /// </remarks>
        [XmlElement("HeightSystem")]
        public HeightSystem HeightSystem
        {
            get { return _heightSystem; }
            set { _heightSystem = value; }
        }

        /// <summary>
        /// Информация о единице измерения
        /// </summary>
        /// <remarks>
        /// MetricInfo/measurementUnit
        /// </remarks>
        [XmlElement("MeasurementUnit")]
        public MeasurementUnit MeasurementUnit
        {
            get { return _measurementUnit; }
            set { _measurementUnit = value; }
        }

        /// <summary>
        /// Список всех точек
        /// </summary>
        [XmlArray("PointInfo")]
        public List<Point> PointInfo
        {
            get { return _pointInfo; }
            set { _pointInfo = value; }
        }

        /// <summary>
        /// Возвращает точку по UIDP
        /// </summary>
        /// <param name="UIDP"></param>
        /// <returns></returns>
        public Point GetPointByUIDP(int UIDP)
        {
            if (PointInfo != null)
            {
                for (int i = 0; i < PointInfo.Count; i++)
                {
                    if ((PointInfo[i] != null) && (PointInfo[i].UIDP == UIDP))
                    {
                        return PointInfo[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Список всех полилиний
        /// </summary>
        [XmlArray("Polyline")]
        public List<PL> Polyline
        {
            get { return _polyline; }
            set { _polyline = value; }
        }

        /// <summary>
        /// Возвращает полилинию по ULID
        /// </summary>
        /// <param name="ULID"></param>
        /// <returns></returns>
        public PL GetPolylineByULID(int ULID)
        {
            if (Polyline != null)
            {
                for (int i = 0; i < Polyline.Count; i++)
                {
                    if ((Polyline[i] != null) && (Polyline[i].ULID == ULID))
                    {
                        return Polyline[i];
                    }
                }
            }
            return null;
        }

        [XmlArray("ControlPoint")]
        [XmlArrayItem("P")]
        public List<int> ControlPoint
        {
            get { return _controlPoint; }
            set { _controlPoint = value; }
        }

        /// <summary>
        /// Writes no text, but still advances progress for its subtree and honours pause and
        /// cancel, so the progress total stays correct.
        /// </summary>
        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            if (progressBar != null)
            {
                int count = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < count; i++)
                {
                    progressBar.ProcessStepIncrement();
                }
                while (progressBar.IsStopProcessing) { };
                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                }
            }
            return "";
        }
    }
}
