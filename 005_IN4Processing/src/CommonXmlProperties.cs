namespace IN4Processing
{
	/// <summary>
	/// This class contains description of applying common xml.
	/// </summary>
	public class CommonXmlProperties
	{
		private string _commonXmlPath;
		private string _commonXmlElement;
		private string _commonXmlValue;

		/// <summary>
		/// Init.
		/// </summary>
		/// <param name="commonXmlPath"></param>
		/// <param name="commonXmlElement"></param>
		/// <param name="commonXmlValue"></param>
		public CommonXmlProperties(string commonXmlPath, string commonXmlElement, string commonXmlValue)
		{
			_commonXmlPath = commonXmlPath;
			_commonXmlElement = commonXmlElement;
			_commonXmlValue = commonXmlValue;
		}

		/// <summary>
		/// CommonXml path.
		/// </summary>
		public string CommonXmlPath
		{
			// Plain accessors with no validation, so callers may replace any of the three values
			// after construction.
			get
			{
				return _commonXmlPath;
			}
			set
			{
				_commonXmlPath = value;
			}
		}
		/// <summary>
		/// xml value.
		/// </summary>
		public string CommonXmlValue
		{
			get
			{
				return _commonXmlValue;
			}
			set
			{
				_commonXmlValue = value;
			}
		}
		/// <summary>
		/// xml element.
		/// </summary>
		public string CommonXmlElement
		{
			get
			{
				return _commonXmlElement;
			}
			set
			{
				_commonXmlElement = value;
			}
		}
	}
}
