using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXWorkWith.Helpers
{
	// The prompts of the controls: a control with prompt="PromptObject" opens that object.
	public class PromptLists
	{
		public bool HasPrompt(XmlNode node)
		{
			return Global.AttributeValue(node, "prompt") != "";
		}

		public string ToHtml(XmlNode node)
		{
			if (!HasPrompt(node))
				return "";
			ActionGeneral prompt = ActionGeneral.Standard("Prompt");
			return PXTForm.Image("imgprompt_" + Global.NodeName(node), prompt.Image,
				GlobalWorkWithConfig.Config.Theme("ImageAction"), Global.AttributeValue(node, "prompt"), prompt.Caption);
		}

		public string ToHtmlGrid(XmlNode node)
		{
			if (!HasPrompt(node))
				return "";
			ActionGeneral prompt = ActionGeneral.Standard("Prompt");
			Dictionary<string, object> properties = new Dictionary<string, object> { { "Event", Global.AttributeValue(node, "prompt") }, { "Image", prompt.Image }, { "Tooltip", prompt.Caption } };
			return PXTForm.GridVariable("prompt_" + Global.NodeName(node), GlobalWorkWithConfig.Config.Theme("ImageAction"), "", true, null, properties);
		}
	}

	// The grid's parameters: <parameters><parameter name="" direction="in|out|inout" instanced="true"/>.
	// A parameter is an in-parameter unless its direction is out.
	public class ParameterList
	{
		private readonly List<XmlNode> m_Parameters;

		public ParameterList(XmlNode gridNode)
		{
			m_Parameters = gridNode.SelectNodes("parameters/parameter").Cast<XmlNode>().ToList();
		}

		public int Count => m_Parameters.Count;

		public string this[int index] => Global.NodeName(m_Parameters[index]);

		public bool IsInstanced(int index)
		{
			return Global.AttributeValue(m_Parameters[index], "instanced").ToLower() == "true";
		}

		public bool IsInParm(string name)
		{
			return m_Parameters.Any(parameter => Global.NodeName(parameter) == name && Global.AttributeValue(parameter, "direction") != "out");
		}
	}

	// The names of the object's variables.
	public class ObjectVariables : List<string>
	{
		public ObjectVariables(XmlNode gridNode)
		{
			AddRange(gridNode.SelectNodes(".//variable").Cast<XmlNode>().Select(Global.NodeName).Distinct());
		}
	}

	// The grid's orders: <orders><order name="" description=""><attribute name="" descending="true"/></order></orders>.
	public class OrderOptions
	{
		private readonly List<XmlNode> m_Orders;

		public OrderOptions(XmlNode gridNode)
		{
			m_Orders = gridNode.SelectNodes("orders/order").Cast<XmlNode>().ToList();
		}

		public int Count => m_Orders.Count;

		// The OrderedBy combo: an option for each order, numbered from 1.
		public Dictionary<string, object> OptionCombobox()
		{
			HtmlControlCombobox combo = new HtmlControlCombobox();
			for (int index = 0; index < m_Orders.Count; index++)
			{
				string description = Global.NodeDescription(m_Orders[index]);
				combo.ControlValues.Add((index + 1).ToString(), description != "" ? description : Global.NodeName(m_Orders[index]));
			}
			return combo.ToDictionary();
		}

		// The first order's attributes, a descending one in parentheses.
		public string GridOrderExpression()
		{
			if (m_Orders.Count == 0)
				return "";
			return string.Join(", ", m_Orders[0].SelectNodes("attribute").Cast<XmlNode>()
				.Select(attribute => Global.AttributeValue(attribute, "descending") == "true" ? "(" + Global.NodeName(attribute) + ")" : Global.NodeName(attribute)));
		}
	}

	public static class GlobalWW
	{
		public static bool HasFilterTabs(XmlNode node)
		{
			return node.SelectNodes("filter/tabs/tab").Count > 0;
		}

		// An action of a section, written as the button or the image that it is.
		public static string FormActionToHtml(XmlNode actionNode, ActionButtons buttons, ImageActions images)
		{
			return buttons.ToHtml(Global.NodeName(actionNode)) + images.ToHtml(Global.NodeName(actionNode));
		}

		public static class GridWebForm
		{
			public static bool AttributePresentInGrid(string name, XmlNode gridNode)
			{
				return gridNode.SelectNodes("attributes/attribute").Cast<XmlNode>().Any(attribute => Global.NodeName(attribute) == name);
			}
		}
	}
}
