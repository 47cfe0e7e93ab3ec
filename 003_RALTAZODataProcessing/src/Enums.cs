/*
 * Defines the enumerations shared by the data-processing code: the parts of a land data set, the
 * severity, source and category of reported problems, and the status and kind of coordinate
 * systems. Most members carry a Description attribute with Ukrainian display text and a
 * DescriptionService attribute with a second string, either an English code or a longer
 * explanation, so a value can be shown or matched by either string. Some members have only one of
 * the two attributes, and two enums start their numbering at one instead of zero.
 */
using System.ComponentModel;

namespace RALTAZO.DataProcessing
{

  #region elems
  /// <summary>
  /// Selects which kind of object an operation covers; each member except All has a
  /// DescriptionService string that repeats its own name, while All's is empty.
  /// </summary>
  public enum DataPart
  {
    /// <summary>
    /// All is the first member, value 0, so it is also what an unassigned DataPart field holds.
    /// </summary>
    [Description("всі")]
    [DescriptionService("")]
    All,
    [Description("Територіальна зона")]
    [DescriptionService("TerritorialZone")]
    TerritorialZone,
    [Description("Земельна ділянка")]
    [DescriptionService("Parcel")]
    Parcel,
    [Description("Землі в складі земельної ділянки")]
    [DescriptionService("ParcelLand")]
    ParcelLand,
    [Description("Обмеження у використанні (обтяження)")]
    [DescriptionService("Restriction")]
    Restriction,
    [Description("Право оренди земельної ділянки")]
    [DescriptionService("Lease")]
    Lease,
    [Description("Суборенда")]
    [DescriptionService("SubLease")]
    SubLease,
    [Description("Адреса об'єкта")]
    [DescriptionService("Point")]
    Point
  }
  #endregion

  #region report
  /// <summary>
  /// Severity of a reported problem, numbered None = 0, Critical = 1 through Info = 4, so a numeric
  /// comparison treats Critical as the smallest non-zero value.
  /// </summary>
  public enum ErrorType
  {
    [Description("")]
    None,
    /// <summary>
    /// Critical has only a DescriptionService text, so looking up its Description attribute finds
    /// none, unlike Error, Warning and Info.
    /// </summary>
    [DescriptionService("Максимальний рівень недопустимості. Ініціює перехід робочого процесу до потоку виключень (блокування задачі).")]
    Critical,
    [Description("Помилка")]
    [DescriptionService("Критична похибка, що ініціює перехід задачі до потоку виключень.")]
    Error,
    [Description("Попередження")]
    [DescriptionService("Вказує на сумнівні аспекти інформації, що потребують уваги. Такі сумніви можуть бути знехтувані за попереднім рішенням користувача.")]
    Warning,
    [Description("Повідомлення")]
    [DescriptionService("Супровідна інформація, що не містить попереджень або окремих вказівок щодо переходу до потоку виключень.")]
    Info
  }
  /// <summary>
  /// Where a problem came from: conversion or geometry handling of In4 and XML inputs, or topology
  /// work.
  /// </summary>
  public enum ErrorSource
  {
    [Description("")]
    None,
    [Description("In4")]
    [DescriptionService("Помилки конвертування файлу обробки In4 формату")]
    In4Error,
    [Description("In4Geometry")]
    [DescriptionService("Помилки геометрії файлу обробки In4 формату")]
    In4GeometryError,
    [Description("Xml")]
    [DescriptionService("Помилки конвертування файлу обробки XML формату")]
    XmlError,
    [Description("XmlGeometry")]
    [DescriptionService("Помилки геометрії файлу обробки XML формату")]
    XmlGeometryError,
    [Description("Topology")]
    [DescriptionService("Помилки топології (для земельних ділянок з різних файлів)")]
    TopologyError,
    /// <summary>
    /// TopologyException shares the Description text "Topology" with TopologyError, so only its
    /// DescriptionService text and its value tell the two apart.
    /// </summary>
    [Description("Topology")]
    [DescriptionService("Помилки роботи з топологією")]
    TopologyException
  }

  /// <summary>
  /// Groups reported problems by kind; apart from None, every member carries only a
  /// DescriptionService text and no Description attribute.
  /// </summary>
  public enum ErrorCategory
  {
    [Description("")]
    None,
    [DescriptionService("Помилки формату")]
    FormatError,
    [DescriptionService("Помилки структури файлу")]
    FileStructureError,
    [DescriptionService("Помилки вмісту атрибутів")]
    AttributeError,
    [DescriptionService("Помилки відсутності атрибутів")]
    MissingAttribute,
    [DescriptionService("Помилки відсутності об’єкта/ів")]
    MissingObject,
    [DescriptionService("Помилки кадастрових номерів")]
    CadastralNumberError,
    [DescriptionService("Помилки площі")]
    AreaError,
    [DescriptionService("Помилки периметру")]
    PerimeterError,
    [DescriptionService("Помилки координат вершин")]
    CoordinateError,
    [DescriptionService("Помилки геометрії")]
    GeometryError,
    [DescriptionService("Помилки системи координат")]
    CoordinateSystemError,
    [DescriptionService("Помилки топології")]
    TopologyError,
    [DescriptionService("Помилка програми")]
    ProgramExeption
  }
  #endregion

  /// <summary>
  /// Numbering starts at 1, so a default CoordinateSystemStatus of 0 matches no named member.
  /// </summary>
  public enum CoordinateSystemStatus
  {
    [Description("передвизначена")]
    [DescriptionService("PREDEFINED")]
    Predefined = 1,
    [Description("визначена користувачем")]
    [DescriptionService("USERDEFINED")]
    UserDefined
  }

  /// <summary>
  /// None is set to 1 and the rest number on from it in declaration order, e.g. SC63 = 2, WGS84 = 9
  /// and KRUGER = 26; 0 is not a named member, and inserting or reordering members shifts every
  /// later value wherever these numbers are stored or compared.
  /// </summary>
  public enum CoordinateSystemType
  {
    [Description("не визначено")]
    [DescriptionService("NONE")]
    None = 1,
    [Description("СК-63, зона №3 (х.ц. 24? Сх.д)")]
    [DescriptionService("SC-63")]
    SC63,
    [Description("СК-63 : Х - х.ц 24? сх. д.")]
    [DescriptionService("SC-63 : X - 24º E")]
    SC63_X,
    [Description("СК-63 : С - 18? сх. д.")]
    [DescriptionService("SC-63 : C - 18º E")]
    SC63_C,
    [Description("СК-63 : П - 34? сх. д.")]
    [DescriptionService("SC-63 : P - 34º E")]
    SC63_P,
    [Description("СК-63 : Т - 30? сх. д.")]
    [DescriptionService("SC-63 : T - 30º E")]
    SC63_T,
    [Description("СК-42, зона №3 (х.ц. 24? Сх.д)")]
    [DescriptionService("SC-42")]
    SC42,
    [Description("СК-42 3° (зона XXI, х.ц. 21? сх. д)")]
    [DescriptionService("SC-42 3°")]
    SC42_3,
    [Description("IУЗЗ")]
    [DescriptionService("WGS-84")]
    WGS84,
    [Description("СК-2000")]
    [DescriptionService("SC-2000")]
    USC2000,
    [Description("Local")]
    [DescriptionService("Local")]
    Local,
    /// <summary>
    /// Unknown is 12, so GenWGS84 and each member after it take values from 13 upward.
    /// </summary>
    [Description("Невідома")]
    [DescriptionService("Unknown")]
    Unknown,
    //Геоэксом не использует, но испольуем для всех геодезических данных
    [Description("WGS-84 (геодезичні координати)")]
    [DescriptionService("GenWGS84")]
    GenWGS84,
    /// <summary>
    /// СК-42 (поясная система координат)
    /// </summary>
    [Description("СК-42 6°")]
    [DescriptionService("SC-42 6°")]
    SC42_6,
    /// <summary>
    /// СК-63 Укр геодезическая система
    /// </summary>
    [Description("СК-63 (геодезичні координати)")]
    [DescriptionService("SC-63 D")]
    SC63_D,
    /// <summary>
    /// С63 Мск (3-градусная зона)
    /// </summary>
    [Description("СК-63 3°")]
    [DescriptionService("SC-63 3°")]
    SC63_3,
    /// <summary>
    /// С63 Мск (6-градусная зона)
    /// </summary>
    [Description("СК-63 6°")]
    [DescriptionService("SC-63 6°")]
    SC63_6,
    /// <summary>
    /// Мск Укр геодезическая система
    /// </summary>
    [Description("МСК-63")]
    [DescriptionService("SC-63 K")]
    SC63_K,
    /// <summary>
    /// м СК63 (м)
    /// </summary>
    [Description("СК-63 (м)")]
    [DescriptionService("SC-63 M")]
    SC63_M,
    /// <summary>
    /// С63 Мск (в прямоуг. координатах)
    /// </summary>
    [Description("СК-63 (прямокутні координати)")]
    [DescriptionService("SC-63 Rectangular")]
    SC63_Rectangular,
    /// <summary>
    /// Правобережець Киев (поясная система координат)
    /// </summary>
    [Description("ПК")]
    [DescriptionService("PK")]
    PK,
    /// <summary>
    /// Система координат Пулково-1942 (Гаусса-Крюгера) (ПТК)
    /// </summary>
    [Description("ПТК")]
    [DescriptionService("PTK")]
    PTK,
    /// <summary>
    /// SC93 continues the implicit numbering after PTK, giving SC93 = 23 and SC93_3Deg = 24.
    /// </summary>
    [Description("СК-93")]
    [DescriptionService("SC-93")]
    SC93,
    [Description("СК-93 3°")]
    [DescriptionService("SC-93 3°")]
    SC93_3Deg,
    [Description("WAAS")]
    [DescriptionService("WAAS")]
    WAAS,
    /// <summary>
    /// Для проекций Крюгера
    /// </summary>
    [Description("Гаусса-Крюгера")]
    [DescriptionService("KRUGER")]
    KRUGER
  }

  /// <summary>
  /// Unlike the other coordinate enums, every value is explicit and None is 0, so an unset field
  /// reads as None.
  /// </summary>
  public enum LocalCoordinateSystemType
  {
    [Description("не визначено")]
    [DescriptionService("NONE")]
    None = 0,
    [Description("Гаусса-Крюгера")]
    [DescriptionService("GaussKrüger")]
    GaussKrüger = 1,
    [Description("Декартова")]
    [DescriptionService("Cartesian")]
    Cartesian = 2
  }
}
