/*
 * Holds three on/off options for data transformation, all off by default, with a copy constructor
 * that duplicates an existing set.
 */
namespace RALTAZO.DataProcessing
{
	public class OptionTransformation
	{
    /// <summary>
    /// Конструктор, устанавливающий параметры по умолчанию
    /// </summary>
		public OptionTransformation()
		{
			AllExchangeFilesInLocalSC = false;
			ChangeCSTypeFromSC42ToSC63_X = false;
			ChangeCSTypeFromSC42_3ToSC63_X = false;
		}

		public OptionTransformation(OptionTransformation source)
		{
			// Copies each flag one by one; source must not be null.
			AllExchangeFilesInLocalSC = source.AllExchangeFilesInLocalSC;
			ChangeCSTypeFromSC42ToSC63_X = source.ChangeCSTypeFromSC42ToSC63_X;
			ChangeCSTypeFromSC42_3ToSC63_X = source.ChangeCSTypeFromSC42_3ToSC63_X;
		}

		public bool AllExchangeFilesInLocalSC { get; set; }
		public bool ChangeCSTypeFromSC42ToSC63_X { get; set; }
		public bool ChangeCSTypeFromSC42_3ToSC63_X { get; set; }
	}
}
