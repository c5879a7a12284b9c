/*
 * Reads attributes of instance XML nodes and treats a null node, a node without attributes or a
 * missing attribute as "", so callers test against "" and never null. The class lookups pass an
 * attribute name and a settings key to ThemeClass, which tries each given node in turn and then
 * falls back to GlobalWorkWithConfig.Config. Those settings must be loaded before any class is
 * asked for, because Config is otherwise null.
 */
using System.Xml;
using PuntoExe.Patterns.PXWorkWith.Helpers;

namespace PuntoExe.Patterns.PXTools.Helper
{
	// Values of the instance nodes, and the theme classes of their labels and cells: a node's own
	// theme class attribute wins, in the order the nodes are given, else the PXWorkWith settings.
	public static class Global
	{
		public enum ObjType { Selection, Prompt, ProcedureWebPanel, ProcedureHtmlDocument, HtmlDocument, ReportWebPanel }

		/// <summary>
		/// Attributes is null for nodes such as text or comments, so these also give "". A present
		/// but empty attribute also gives "", so it cannot be told apart from an absent one.
		/// </summary>
		public static string AttributeValue(XmlNode node, string name)
		{
			XmlAttribute attribute = node == null || node.Attributes == null ? null : node.Attributes[name];
			return attribute == null ? "" : attribute.Value;
		}

		public static string NodeName(XmlNode node)
		{
			return AttributeValue(node, "name");
		}

		public static string NodeDescription(XmlNode node)
		{
			return AttributeValue(node, "description");
		}

		/// <summary>
		/// For example, name="Title" gives "TextBlockTitle", and a node without a name gives just
		/// "TextBlock".
		/// </summary>
		public static string TextBlockName(XmlNode node)
		{
			return "TextBlock" + NodeName(node);
		}

		/// <summary>
		/// Only a non-empty description counts as a label. ColumnsDependant gives such a control
		/// two cells instead of one.
		/// </summary>
		public static bool HasLabel(XmlNode node)
		{
			return NodeDescription(node) != "";
		}

		/// <summary>
		/// Variable names carry a leading ampersand, as in "&amp;Name". A null name throws.
		/// </summary>
		public static bool IsVariable(string name)
		{
			return name.StartsWith("&");
		}

		public static string LabelClass(XmlNode node)
		{
			return ThemeClass("labelThemeClass", "Label", node);
		}

		public static string LabelClass(XmlNode labelNode, XmlNode mainNode)
		{
			return ThemeClass("labelThemeClass", "Label", labelNode, mainNode);
		}

		/// <summary>
		/// The label node is tried first, then the control, then the main node.
		/// </summary>
		public static string LabelClass(XmlNode labelNode, XmlNode controlNode, XmlNode mainNode)
		{
			return ThemeClass("labelThemeClass", "Label", labelNode, controlNode, mainNode);
		}

		public static string LabelCellClass(XmlNode node)
		{
			return ThemeClass("labelCellThemeClass", "DataFormCellLabel", node);
		}

		public static string LabelCellClass(XmlNode node, XmlNode mainNode)
		{
			return ThemeClass("labelCellThemeClass", "DataFormCellLabel", node, mainNode);
		}

		public static string AttributeCellClass(XmlNode node)
		{
			return ThemeClass("attributeCellThemeClass", "DataFormCellAttribute", node);
		}

		public static string AttributeCellClass(XmlNode node, XmlNode mainNode)
		{
			return ThemeClass("attributeCellThemeClass", "DataFormCellAttribute", node, mainNode);
		}

		public static string CategoryClass(XmlNode rowNode)
		{
			return ThemeClass("categoryThemeClass", "Category", rowNode);
		}

		public static string CategoryCellClass(XmlNode rowNode, XmlNode mainNode)
		{
			return ThemeClass("categoryCellThemeClass", "CategoryCell", rowNode, mainNode);
		}

		/// <summary>
		/// For example, with labelNode lacking labelThemeClass and mainNode having
		/// labelThemeClass="Title", the result is "Title"; with neither, it is the settings'
		/// "Label" theme. A null node is skipped, since it reads as "".
		/// </summary>
		internal static string ThemeClass(string attribute, string setting, params XmlNode[] nodes)
		{
			foreach (XmlNode node in nodes)
				if (AttributeValue(node, attribute) != "")
					return AttributeValue(node, attribute);
			return GlobalWorkWithConfig.Config.Theme(setting);
		}
	}
}
