using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Resources;

namespace RALTAZO.DataProcessing
{
    /// <summary>
    /// Key made of two ids. Equals casts without a type check, so comparing with null or another
    /// type throws.
    /// </summary>
    [XmlType("BaseCoordKey")]
    [Serializable]
    public struct BaseCoordKey : IComparable
    {
        public BaseCoordKey(int baseID, int coordID)
        {
            BaseID = baseID;
            CoordID = coordID;
        }

        [XmlElement("BaseID")]
        public int BaseID;

        [XmlElement("CoordID")]
        public int CoordID;

        public override bool Equals(object obj)
        {
            if (((BaseCoordKey)obj).BaseID == this.BaseID &&
                ((BaseCoordKey)obj).CoordID == this.CoordID)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            // Equal keys hash equally. Swapped ids also collide, because the multiplication is
            // symmetric.
            return BaseID.ToString().GetHashCode() * CoordID.ToString().GetHashCode();
        } 

        public int CompareTo(object obj)
        {
            // Orders by BaseID only, so keys that differ only in CoordID compare as 0 although
            // Equals is false. Subtraction can overflow for ids of opposite sign that are far
            // apart.
            return BaseID - ((BaseCoordKey)obj).BaseID;
        }

    }

    /// <summary>
    /// Вспомогательный класс, предоставляющий названия типов системы координат для отображения и для сохранения в файле
    /// </summary>
    public class CoordinateSystemTypeHelper
    {
        string _systemName;
        string _systemTitle;

        /// <summary>
        /// Название системы координат для сохранения/открытия в файл
        /// То же что и C# константа
        /// </summary>
        public string SystemName { get { return _systemName; } set { _systemName = value; } }

        /// <summary>
        /// Заголовок системы координат для отображения
        /// </summary>
        public string SystemTitle { get { return _systemTitle; } set { _systemTitle = value; } }
        
        /// <summary>
        /// Получить перечень CoordinateSystemTypeHelper для их отображения в котроле FieldsListBoxControl
        /// </summary>
        /// <returns>Перечень CoordinateSystemTypeHelper</returns>
        public static List<CoordinateSystemTypeHelper> GetCoordinateSystemTypeHelpers(CoordinateSystemType[] excludeCoordinateSystemType)
        {
            List<CoordinateSystemTypeHelper> listNamesTitlesCoordinateSystemTypes = new List<CoordinateSystemTypeHelper>();

            // Walks every value of the enum but None, so None is never listed.
            foreach (CoordinateSystemType currType in Enum.GetValues(typeof(CoordinateSystemType)))
            {
                if (currType == CoordinateSystemType.None)
                    continue;

                if (excludeCoordinateSystemType == null || Array.IndexOf(excludeCoordinateSystemType, currType) < 0)
                    listNamesTitlesCoordinateSystemTypes.Add(new CoordinateSystemTypeHelper() 
                    { SystemName = Enum.GetName(typeof(CoordinateSystemType), currType),
                      SystemTitle = CoordinateSystemTypeHelper.GetSystemTitle(currType) });
            }

            return listNamesTitlesCoordinateSystemTypes;
        }

        /// <summary>
        /// Получить название системы координат по типу
        /// </summary>
        /// <param name="currCoordinateSystemType">Тип системы координат</param>
        /// <returns>Строка содержащая назваеие системы координат</returns>
        public static string GetSystemTitle(CoordinateSystemType currCoordinateSystemType)
        {
            switch (currCoordinateSystemType)
            {
                case CoordinateSystemType.GenWGS84:
                    return DataProcessingCommonConstants.GEN_WGS84;
                case CoordinateSystemType.SC42:
                    return DataProcessingCommonConstants.SC42;
                case CoordinateSystemType.SC42_3:
                    return DataProcessingCommonConstants.SC42_3;
                case CoordinateSystemType.SC42_6:
                    return DataProcessingCommonConstants.SC42_6;
                case CoordinateSystemType.SC63:
                    return DataProcessingCommonConstants.SC63_G;
                case CoordinateSystemType.SC63_D:
                    return DataProcessingCommonConstants.SC63_D;
                case CoordinateSystemType.SC63_3:
                    return DataProcessingCommonConstants.SC63_3;
                case CoordinateSystemType.SC63_6:
                    return DataProcessingCommonConstants.SC63_6;
                case CoordinateSystemType.SC63_K:
                    return DataProcessingCommonConstants.SC63_K;
                case CoordinateSystemType.SC63_M:
                    return DataProcessingCommonConstants.SC63_M;
                case CoordinateSystemType.SC63_Rectangular:
                    return DataProcessingCommonConstants.SC63_Rectangular;
                case CoordinateSystemType.SC63_X:
                    return DataProcessingCommonConstants.SC63_X;
                case CoordinateSystemType.SC63_P:
                    return DataProcessingCommonConstants.SC63_P;
                case CoordinateSystemType.SC63_T:
                    return DataProcessingCommonConstants.SC63_T;
                case CoordinateSystemType.SC63_C:
                    return DataProcessingCommonConstants.SC63_C;
                case CoordinateSystemType.PK:
                    return DataProcessingCommonConstants.PK;
                case CoordinateSystemType.PTK:
                    return DataProcessingCommonConstants.PTK;
                case CoordinateSystemType.SC93:
                    return DataProcessingCommonConstants.SC93;
                case CoordinateSystemType.SC93_3Deg:
                    return DataProcessingCommonConstants.SC93_3Deg;
                case CoordinateSystemType.WAAS:
                    return DataProcessingCommonConstants.WAAS;
		 case CoordinateSystemType.KRUGER:
		     return DataProcessingCommonConstants.KRUGER;
                // None and any unlisted value map to the not-defined title.
                default:
                    return DataProcessingCommonConstants.NAME_NOT_DEFINE;
            }
        }

        /// <summary>
        /// Получить тип системы координат по ее названию
        /// </summary>
        /// <param name="systemName">Название системы координат</param>
        /// <returns>Соответствующий тип системы координат</returns>
        public static CoordinateSystemType GetCoordinateSystemType(string systemName)
        {
            if (systemName == DataProcessingCommonConstants.GEN_WGS84)
                return CoordinateSystemType.GenWGS84;
            // Reverse lookup uses the underscore-named constants, while GetSystemTitle uses others
            // (e.g. SC42 vs SC_42), so a title from GetSystemTitle round-trips only if each pair
            // of constants holds the same text.
            if (systemName == DataProcessingCommonConstants.SC_42)
                return CoordinateSystemType.SC42;
            if (systemName == DataProcessingCommonConstants.SC_42_3)
                return CoordinateSystemType.SC42_3;
            if (systemName == DataProcessingCommonConstants.SC_42_6)
                return CoordinateSystemType.SC42_6;
            if (systemName == DataProcessingCommonConstants.SC_63)
                return CoordinateSystemType.SC63;
            if (systemName == DataProcessingCommonConstants.SC_63_D)
                return CoordinateSystemType.SC63_D;
            if (systemName == DataProcessingCommonConstants.SC_63_3)
                return CoordinateSystemType.SC63_3;
            if (systemName == DataProcessingCommonConstants.SC_63_6)
                return CoordinateSystemType.SC63_6;
            if (systemName == DataProcessingCommonConstants.SC_63_K)
                return CoordinateSystemType.SC63_K;
            if (systemName == DataProcessingCommonConstants.SC_63_M)
                return CoordinateSystemType.SC63_M;
            if (systemName == DataProcessingCommonConstants.SC_63_Rectangular)
                return CoordinateSystemType.SC63_Rectangular;
            if (systemName == DataProcessingCommonConstants.SC_63_X)
                return CoordinateSystemType.SC63_X;
            if (systemName == DataProcessingCommonConstants.SC_63_P)
                return CoordinateSystemType.SC63_P;
            if (systemName == DataProcessingCommonConstants.SC_63_C)
                return CoordinateSystemType.SC63_C;
            if (systemName == DataProcessingCommonConstants.SC_63_T)
                return CoordinateSystemType.SC63_T;
            if (systemName == DataProcessingCommonConstants.PK)
                return CoordinateSystemType.PK;
            if (systemName == DataProcessingCommonConstants.PTK)
                return CoordinateSystemType.PTK;
            if (systemName == DataProcessingCommonConstants.SC93)
                return CoordinateSystemType.SC93;
            if (systemName == DataProcessingCommonConstants.SC93_3Deg)
                return CoordinateSystemType.SC93_3Deg;
            if (systemName == DataProcessingCommonConstants.WAAS)
                return CoordinateSystemType.WAAS;
	    if (systemName == DataProcessingCommonConstants.KRUGER)
                return CoordinateSystemType.KRUGER;
            
            // Unmatched or null names give None.
            return CoordinateSystemType.None;
        }
    }

    /// <summary>
    /// Кодировка файла
    /// </summary>
    [XmlType("FileEncoding")]
    public enum FileEncoding
    {
        /// <summary>
        /// Unknown is -1, so the remaining values are numbered from 0 in declaration order;
        /// reordering them changes any stored integer values.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Кодировка файла 866
        /// </summary>
        _866, 
        /// <summary>
        /// Кодировка файла 1251
        /// </summary>
        _1251, 
        /// <summary>
        /// Кодировка файла UTF-8
        /// </summary>
        _UTF8,
        /// <summary>
        /// Кодировка файла KOI-8
        /// </summary>
        _KOI8,
        _UNICOD
    }

    /// <summary>
    /// Типы операторов построения фичи
    /// </summary>
    [XmlType("OperatorType")]
    public enum OperatorType
    {
        /// <summary>
        /// Линия
        /// </summary>
        Line, 
        /// <summary>
        /// Начало линии (начало газопровода, крайняя опора)
        /// </summary>
        LineStart,
        /// <summary>
        /// Продолжение ПДО
        /// </summary>
        SimpleLine,
        /// <summary>
        /// Окончание связи
        /// </summary>
        Comment, 
        /// <summary>
        /// Окончание ПДО
        /// </summary>
        EndLine, 
        /// <summary>
        /// Обход выделенного объекта
        /// </summary>
        LoopingSelectedObject,
        /// <summary>
        /// Угол линии
        /// </summary>
        Angle, 
        /// <summary>
        /// Точечный объект
        /// </summary>
        Point, 
        /// <summary>
        /// Ломающаяся линия - захлаживание
        /// </summary>
        Polyline,
        /// <summary>
        /// Задание атрибута для кадра
        /// </summary>
        FrameAttribute, 
        LineByRectangularCoordinates, 
        Period
    }


    /// <summary>
    /// Тип захвата координат угловой точки 
    /// </summary>
    [XmlType("CaptureType")]
    public enum CaptureType         
    {
        /// <summary>
        /// Измерений (на местности)
        /// </summary>
        Measurement, 
        /// <summary>
        /// Картометричный
        /// </summary>
        Chartometric, 
        /// <summary>
        /// Прямоугольный (экранный)
        /// </summary>
        Rectangular,
        /// <summary>
        /// По перпендикуляру
        /// </summary>
        Perpendicular, 
        /// <summary>
        /// По параллельной
        /// </summary>
        Parallel, 
        /// <summary>
        /// По азимуту
        /// </summary>
        Azimuth,
        /// <summary>
        /// Параллельной с проекцией
        /// </summary>
        ParallelWithProjection

    }

    /// <summary>
    /// Исчезновение оператора
    /// </summary>
    [XmlType("LoseOperatorType")]
    public enum LoseOperatorType 
    { 
        Once, 
        ByRectangle, 
        ByPerpendicular 
    }

    /// <summary>
    /// Варианты позиционирования для объекта оператора
    /// </summary>
    [XmlType("SignPosition")]
    public enum SignPosition 
    { 
        LineholdScale, 
        LineholdMap,
        LineholdMapLineBreak, 
        Directional
    }

    [XmlType("DifferenceHandling")]
    public enum DifferenceHandling
    {
        Replace,
        Omit,
        Notice
    }

    [XmlType("DifferenceThreshold")]
    public enum DifferenceThreshold
    {
        Old,
        New
    }

    [XmlType("ConvertType")]
    public enum ConvertType
    {
        /// <summary>
        /// От8 до12 Гаусса-Крюгера
        /// </summary>
        Type8to12,
        /// <summary>
        /// От12 до8 Гаусса-Крюгера
        /// </summary>
        Type12to8,
        /// <summary>
        /// От3 до6 Гаусса-Крюгера
        /// </summary>
        Type3to6,
        /// <summary>
        /// От6 до3 Гаусса-Крюгера
        /// </summary>
        Type6to3
    }

    /// <summary>
    /// Тип оператора позиционирования
    /// </summary>
    [XmlType("PositionType")]
    public enum PositionType
    {
        /// <summary>
        /// Позиционирование в прямоугольной системе координат
        /// </summary>
        RectangularCoordinateSystem,
        /// <summary>
        /// Позиционирование в системе географических координат
        /// </summary>
        GeographicCoordinateSystem,
        /// <summary>
        /// Позиционирование по азимуту
        /// </summary>
        Azimuth,
        /// <summary>
        /// Позиционирование по перпендикуляру
        /// </summary>
        Perpendicular,
        /// <summary>
        /// Позиционирование по параллельной линии
        /// </summary>
        Parallel,
        /// <summary>
        /// Позиционирование по параллельной линии с проекцией
        /// </summary>
        ParallelWithPerpendicular
    }

    /// <summary>
    /// Тип операции по изменению метод Apply контролов
    /// </summary>
    public enum OperationChangeObject
    {
        /// <summary>
        /// Добавление
        /// </summary>
        Add, 
        /// <summary>
        /// Модификация
        /// </summary>
        Modify, 
        /// <summary>
        /// Удаление
        /// </summary>
        Delete, 
        /// <summary>
        /// Множественная модификация
        /// </summary>
        MultipleModify,
	/// <summary>
        /// Добавление вершины
        /// </summary>
        VertexAddition,
	/// <summary>
        /// Удаление вершины
        /// </summary>
        VertexDeletion	

    }
}
