// Stand-in for the Produire runtime's Produire.Data: JSON is read by the framework's JavaScriptSerializer.
using System.Web.Script.Serialization;

namespace Produire.Data
{
	public class JSON形式
	{
		public object 読み取る(string text) { return new JavaScriptSerializer().DeserializeObject(text); }
	}
}
