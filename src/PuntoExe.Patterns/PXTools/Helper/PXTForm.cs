/*
 * Writes form controls as strings: tags built here, or built by WebForm and then given extra
 * attributes by WithProperties, which inserts them before the tag's closing "/>" or ">". Attr
 * drops null or empty values and HTML-encodes the rest, so optional attributes simply vanish.
 * Merge lays caller properties over each method's defaults, so a caller key replaces a default of
 * the same name. Theme classes and script sources come from the loaded settings.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Xml;
using Artech.Genexus.Common.Helpers;
using PuntoExe.Patterns.PXWorkWith.Helpers;

namespace PuntoExe.Patterns.PXTools.Helper
{
	// The GeneXus web form markup that the pattern writes itself: text blocks, tables, grid
	// variables, the auto-refresh timer, rectangles, images and the script includes.
	public static class PXTForm
	{
		public static string TextBlock(string name)
		{
			return TextBlock(name, "", "");
		}

		public static string TextBlock(string name, string caption, string themeClass)
		{
			// An empty class or name is left out. For example, TextBlock("Title") gives
			// <gxTextBlock name="Title"></gxTextBlock>, and the caption is encoded as element
			// text.
			return "<gxTextBlock" + Attr("name", name) + Attr("class", themeClass) + ">" + WebUtility.HtmlEncode(caption) + "</gxTextBlock>";
		}

		public static string BeginTable(string name, string themeClass, int cellPadding, int cellSpacing, string rules, int border)
		{
			return BeginTable(name, themeClass, cellPadding, cellSpacing, rules, border, null);
		}

		public static string BeginTable(string name, string themeClass, int cellPadding, int cellSpacing, string rules, int border, Dictionary<string, object> properties)
		{
			// A new dictionary is made on each call because Merge writes into it. The int border
			// turns into "0" and is written, while an empty rules value is dropped.
			Dictionary<string, object> tableProperties = new Dictionary<string, object> { { "rules", rules }, { "border", border } };
			return WithProperties(WebForm.BeginTable(name, themeClass, cellPadding, cellSpacing), Merge(tableProperties, properties));
		}

		public static string GridVariable(string name, string themeClass, string title)
		{
			return GridVariable(name, themeClass, title, true);
		}

		public static string GridVariable(string name, string themeClass, string title, bool visible)
		{
			return GridVariable(name, themeClass, title, visible, null, null);
		}

		public static string GridVariable(string name, string themeClass, string title, bool visible, string style, Dictionary<string, object> properties)
		{
			// Visible is written as the text "True" or "False". Caller properties with the same
			// keys override Title and Visible.
			Dictionary<string, object> columnProperties = new Dictionary<string, object> { { "Title", title }, { "Visible", visible ? "True" : "False" } };
			return WebForm.Variable(name, themeClass, style, Merge(columnProperties, properties));
		}

		public static string Timer(string interval)
		{
			// The value of interval is passed on as given, under the fixed control name
			// AutoRefreshTimer.
			Dictionary<string, object> properties = new Dictionary<string, object> { { "ControlType", "Timer" }, { "Interval", interval } };
			return WebForm.Variable("AutoRefreshTimer", "", null, properties);
		}

		public static string BeginRectangle(XmlNode node)
		{
			// The class comes from the node's own themeClass attribute, else the Rectangle
			// setting. The encoded description becomes the legend, and it is empty when the node
			// has none.
			return "<FIELDSET" + Attr("class", Global.ThemeClass("themeClass", "Rectangle", node)) + "><LEGEND>"
				+ WebUtility.HtmlEncode(Global.NodeDescription(node)) + "</LEGEND>";
		}

		public static string EndRectangle(XmlNode node)
		{
			return "</FIELDSET>";
		}

		public static string Javascripts()
		{
			List<string> scripts = new List<string>();
			// One SCRIPT tag is written per configured source, in configured order. With none, the
			// result is "".
			foreach (string source in GlobalConfigGeneral.Config.Javascripts)
				scripts.Add("<SCRIPT type=\"text/javascript\"" + Attr("src", source) + "></SCRIPT>");
			return string.Join("\r\n", scripts);
		}

		internal static string Image(string name, string source, string themeClass, string eventName, string tooltip)
		{
			return "<gxImage" + Attr("name", name) + Attr("src", source) + Attr("class", themeClass) + Attr("event", eventName) + Attr("tooltip", tooltip) + "/>";
		}

		// Adds the properties to the control's opening tag.
		internal static string WithProperties(string control, Dictionary<string, object> properties)
		{
			// The string's final ">" must close the tag that gets the properties. For example,
			// "<gxImage name="a"/>" is cut before "/>", the attributes are appended, and "/>" is
			// put back.
			int end = control.EndsWith("/>") ? control.Length - 2 : control.Length - 1;
			StringBuilder text = new StringBuilder(control.Substring(0, end));
			foreach (KeyValuePair<string, object> property in properties)
				text.Append(Attr(property.Key, property.Value));
			return text.Append(control.Substring(end)).ToString();
		}

		private static Dictionary<string, object> Merge(Dictionary<string, object> properties, Dictionary<string, object> more)
		{
			// Later keys win. A null second dictionary leaves the defaults as they are. The first
			// dictionary is changed in place and returned.
			if (more != null)
				foreach (KeyValuePair<string, object> property in more)
					properties[property.Key] = property.Value;
			return properties;
		}

		private static string Attr(string name, object value)
		{
			// Values go through ToString, so true becomes "True" and 0 becomes "0". Quotes and
			// ampersands are encoded so they cannot end the attribute early.
			string text = value == null ? "" : value.ToString();
			return text.Length == 0 ? "" : " " + name + "=\"" + WebUtility.HtmlEncode(text) + "\"";
		}
	}
}
