/*
 * Gives a data object both an integer id and a Guid.
 */
namespace RALTAZO.DataProcessing
{
  public interface IReferenceDataObject
  {
    int ObjectId { get; set;}

    System.Guid GlobalId { get; set;}
  }
}
