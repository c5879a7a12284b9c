// Stand-in for the GeneXus SDK (Artech): the web form markup helpers, the part types and the
// transaction structure that the templates use. It is not the product: its markup is plain,
// and every value handed to it appears in what it returns.
using System.Collections.Generic;
using System.Net;
using System.Text;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Properties.HTMLSFL;

namespace Artech.Common.Helpers.Names { }
namespace Artech.Common.Helpers.Structure { }

namespace Artech.Genexus.Common
{
	public enum PartType { WebForm }
}

namespace Artech.Genexus.Common.Properties.HTMLSFL
{
	public enum BackColorStyle_Enum { Report }
}

namespace Artech.Genexus.Common.Parts
{
	public class TransactionAttribute
	{
		public TransactionAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public class TransactionLevel
	{
		public List<TransactionAttribute> PrimaryKey { get; } = new List<TransactionAttribute>();
	}

	public class StructurePart
	{
		public TransactionLevel Root { get; } = new TransactionLevel();
	}
}

namespace Artech.Genexus.Common.Objects
{
	public class Transaction
	{
		public Transaction(string name) { Name = name; }
		public string Name { get; }
		public StructurePart Structure { get; } = new StructurePart();
	}
}

namespace Artech.Genexus.Common.Helpers
{
	public static class WebForm
	{
		public static string Variable(string name)
		{
			return Variable(name, null, null, null);
		}

		public static string Variable(string name, string themeClass, string style, Dictionary<string, object> properties)
		{
			return "<gxVariable" + Attributes(name, themeClass, style, properties) + "/>";
		}

		public static string Attribute(string name)
		{
			return "<gxAttribute" + Attributes(name, null, null, null) + "/>";
		}

		public static string BeginTable(string name, string themeClass, int cellPadding, int cellSpacing)
		{
			return "<TABLE" + Attr("id", name) + Attr("class", themeClass) + Attr("cellpadding", cellPadding) + Attr("cellspacing", cellSpacing) + ">";
		}

		public static string EndTable()
		{
			return "</TABLE>";
		}

		public static string BeginGrid(string name, string themeClass, string style, string orderExpression, int border, BackColorStyle_Enum backColorStyle, int cellSpacing, int cellPadding, Dictionary<string, object> properties)
		{
			return "<gxGrid" + Attributes(name, themeClass, style, null) + Attr("order", orderExpression) + Attr("border", border)
				+ Attr("backColorStyle", backColorStyle) + Attr("cellspacing", cellSpacing) + Attr("cellpadding", cellPadding)
				+ Attributes(null, null, null, properties) + ">";
		}

		public static string EndGrid()
		{
			return "</gxGrid>";
		}

		public static string ErrorViewer(string name)
		{
			return "<gxErrorViewer" + Attr("name", name) + "/>";
		}

		public static string Button(string name, string themeClass, string caption, string eventName)
		{
			return "<gxButton" + Attributes(name, themeClass, null, null) + Attr("caption", caption) + Attr("event", eventName) + "/>";
		}

		private static string Attributes(string name, string themeClass, string style, Dictionary<string, object> properties)
		{
			StringBuilder text = new StringBuilder(Attr("name", name) + Attr("class", themeClass) + Attr("style", style));
			if (properties != null)
				foreach (KeyValuePair<string, object> property in properties)
					text.Append(Attr(property.Key, property.Value));
			return text.ToString();
		}

		private static string Attr(string name, object value)
		{
			string text = value == null ? "" : value.ToString();
			return text.Length == 0 ? "" : " " + name + "=\"" + WebUtility.HtmlEncode(text) + "\"";
		}
	}
}
