using System.Xml;
using Newtonsoft.Json;

namespace SyreRia
{
	public class Json
	{
		/// <summary>XML as JSON: attributes as "@name", CDATA as "#cdata-section", repeated elements as arrays.</summary>
		public static string XmlToJSON(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			return JsonConvert.SerializeXmlNode(document);
		}
	}
}
