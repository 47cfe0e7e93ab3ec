/*
 * Declares a coordinate system with a name, a description and its CoordinateSystemType.
 */
namespace RALTAZO.DataProcessing
{
  public interface ICoordinateSystem
  {
    string Name
    {
      get;
      set;
    }

    string Description
    {
      get;
      set;
    }

    CoordinateSystemType CoordinateSystemType
    {
      get;
      set;
    }

  }
}
