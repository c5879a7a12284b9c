using System.Collections.Generic;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Helpers;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXWorkWith.Helpers
{
	// An attribute or a variable of the instance as a control of the web form or a column of its
	// grid, with what its node says: <attribute name="" description="" themeClass="" readOnly="true"
	// visible="false" tooltipText=""/>.
	public static class ControlInfo
	{
		public static string AttributeInWebpanel(XmlNode node, XmlNode mainNode, KBModel model)
		{
			// The node's readOnly="true" still sets ReadOnly here, because Properties checks it
			// too. The class is added after the other control properties.
			Dictionary<string, object> properties = PanelProperties(node, false);
			properties["class"] = ThemeClass(node);
			return PXTForm.WithProperties(WebForm.Attribute(Global.NodeName(node)), properties);
		}

		// An in-parameter shown in the variable of its name, read only.
		public static string AttributeAsVariableInWebpanel(XmlNode node, XmlNode mainNode, KBModel model)
		{
			return AttributeAsVariableInWebpanel(node, mainNode, true, model);
		}

		public static string AttributeAsVariableInWebpanel(XmlNode node, XmlNode mainNode, bool readOnly, KBModel model)
		{
			// readOnly true always forces ReadOnly, whatever the node says.
			return WebForm.Variable(Global.NodeName(node), ThemeClass(node), null, PanelProperties(node, readOnly));
		}

		public static string VariableInWebpanel(XmlNode node, XmlNode mainNode, KBModel model)
		{
			return WebForm.Variable(Global.NodeName(node), ThemeClass(node), null, PanelProperties(node, false));
		}

		public static string AttributeInWebpanelGrid(XmlNode node, bool notEditable, KBModel model)
		{
			Dictionary<string, object> properties = Properties(node, false, notEditable);
			properties["class"] = ThemeClass(node);
			properties["Title"] = Global.NodeDescription(node);
			// Unlike the panel controls, grid columns always set Visible, to "True" or "False".
			properties["Visible"] = Visible(node) ? "True" : "False";
			return PXTForm.WithProperties(WebForm.Attribute(Global.NodeName(node)), properties);
		}

		// The attribute's value in a grid variable of the name given, read only unless told.
		public static string AttributeInWebpanelGridAsVariable(XmlNode node, string name, bool notEditable = false, bool readOnly = true)
		{
			// This signature takes notEditable before readOnly, but Properties takes them the
			// other way round. Keep the order of the arguments as it is.
			return PXTForm.GridVariable(name, ThemeClass(node), Global.NodeDescription(node), Visible(node), null, Properties(node, readOnly, notEditable));
		}

		public static string VariableInWebpanelGrid(XmlNode node, bool notEditable)
		{
			return VariableInWebpanelGrid(node, Global.NodeName(node), notEditable);
		}

		public static string VariableInWebpanelGrid(XmlNode node, string name)
		{
			return VariableInWebpanelGrid(node, name, false);
		}

		public static string VariableInWebpanelGrid(XmlNode node, string name, bool notEditable)
		{
			// A grid variable is editable unless its node says readOnly="true".
			return AttributeInWebpanelGridAsVariable(node, name, notEditable, false);
		}

		// The grid's own properties: its rows per page, and whether its rows can be selected.
		public static Dictionary<string, object> GetGridCustomProperties(XmlNode mainNode, XmlNode layoutNode, bool hasMultiRowSelection, bool isPopup, string panelName, string gridName, bool addToParentGXUIControl, KBModel model)
		{
			// Rows is passed as the raw attribute text. Popups allow selection even without
			// multi-row selection.
			return new Dictionary<string, object>
			{
				{ "Rows", Global.AttributeValue(layoutNode, "rows") },
				{ "AllowSelection", hasMultiRowSelection || isPopup ? "True" : "False" },
				{ "AddToParentGXUIControl", addToParentGXUIControl ? "True" : "False" },
			};
		}

		private static string ThemeClass(XmlNode node)
		{
			return Global.ThemeClass("themeClass", "Attribute", node);
		}

		private static bool Visible(XmlNode node)
		{
			// Any value but "false", in any case, counts as visible.
			return Global.AttributeValue(node, "visible").ToLower() != "false";
		}

		private static Dictionary<string, object> Properties(XmlNode node, bool readOnly, bool notEditable)
		{
			// Tooltip is always present, even when it is empty. ReadOnly is only ever set to
			// "True" and Enabled only to "False". When a flag is off, the key is left out.
			Dictionary<string, object> properties = new Dictionary<string, object> { { "Tooltip", Global.AttributeValue(node, "tooltipText") } };
			if (readOnly || Global.AttributeValue(node, "readOnly").ToLower() == "true")
				properties["ReadOnly"] = "True";
			if (notEditable)
				properties["Enabled"] = "False";
			return properties;
		}

		// A control of the web panel says Visible only where it is hidden.
		private static Dictionary<string, object> PanelProperties(XmlNode node, bool readOnly)
		{
			Dictionary<string, object> properties = Properties(node, readOnly, false);
			if (!Visible(node))
				properties["Visible"] = "False";
			return properties;
		}
	}
}
