/*
 * Holds coordinate-system titles as compile-time string constants. The SC_... group adds no new
 * text and only repeats earlier constants under a second name, so both names compare equal.
 * Because these are const, their values are copied into every assembly that uses them, and a
 * changed title reaches those assemblies only after they are rebuilt.
 */
namespace RALTAZO.DataProcessing
{
  /// <summary>
  /// Coordinate-system titles for display and for files (the [Description] texts of
  /// CoordinateSystemType). The SC_... names are the same titles read back, so a title round-trips.
  /// </summary>
  public static class DataProcessingCommonConstants
  {
    /// <summary>
    /// Title used when the coordinate system is not defined; it has no SC_... twin.
    /// </summary>
    public const string NAME_NOT_DEFINE = "не визначено";
    public const string GEN_WGS84 = "WGS-84 (геодезичні координати)";
    public const string SC42 = "СК-42, зона №3 (х.ц. 24? Сх.д)";
    public const string SC42_3 = "СК-42 3° (зона XXI, х.ц. 21? сх. д)";
    public const string SC42_6 = "СК-42 6°";
    public const string SC63_G = "СК-63, зона №3 (х.ц. 24? Сх.д)";
    public const string SC63_D = "СК-63 (геодезичні координати)";
    public const string SC63_3 = "СК-63 3°";
    public const string SC63_6 = "СК-63 6°";
    public const string SC63_K = "МСК-63";
    public const string SC63_M = "СК-63 (м)";
    public const string SC63_Rectangular = "СК-63 (прямокутні координати)";
    public const string SC63_X = "СК-63 : Х - х.ц 24? сх. д.";
    public const string SC63_P = "СК-63 : П - 34? сх. д.";
    public const string SC63_T = "СК-63 : Т - 30? сх. д.";
    public const string SC63_C = "СК-63 : С - 18? сх. д.";
    public const string PK = "ПК";
    public const string PTK = "ПТК";
    public const string SC93 = "СК-93";
    public const string SC93_3Deg = "СК-93 3°";
    public const string WAAS = "WAAS";
    public const string KRUGER = "Гаусса-Крюгера";

    /// <summary>
    /// Each SC_... is bound to a constant above rather than to its own literal, so editing a title
    /// there changes both names. SC_63 takes SC63_G, as there is no SC63. NAME_NOT_DEFINE,
    /// GEN_WGS84, PK, PTK, SC93, SC93_3Deg, WAAS and KRUGER have no twin here.
    /// </summary>
    public const string SC_42 = SC42;
    public const string SC_42_3 = SC42_3;
    public const string SC_42_6 = SC42_6;
    public const string SC_63 = SC63_G;
    public const string SC_63_D = SC63_D;
    public const string SC_63_3 = SC63_3;
    public const string SC_63_6 = SC63_6;
    public const string SC_63_K = SC63_K;
    public const string SC_63_M = SC63_M;
    public const string SC_63_Rectangular = SC63_Rectangular;
    public const string SC_63_X = SC63_X;
    public const string SC_63_P = SC63_P;
    public const string SC_63_T = SC63_T;
    public const string SC_63_C = SC63_C;
  }
}
