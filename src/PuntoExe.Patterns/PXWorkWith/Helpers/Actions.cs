using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Helpers;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXWorkWith.Helpers
{
	// An action node: <action name="" caption="" image="" confirm="" position="top|bottom|grid"
	// controlType="combo" multiRow="true" condition=""/>. It fires the event of its name.
	public class ActionGeneral
	{
		public enum ControlEnumType { LinkOrButton, Combo }

		public ActionGeneral(XmlNode node)
		{
			Node = node;
		}

		// The pattern's standard action of that name, as the settings in force define it.
		internal static ActionGeneral Standard(string name)
		{
			return new ActionGeneral(GlobalWorkWithConfig.Config.Action(name));
		}

		public XmlNode Node { get; }
		public string Name => Global.NodeName(Node);
		public string Caption => Global.AttributeValue(Node, "caption") != "" ? Global.AttributeValue(Node, "caption") : Name;
		public string Image => Global.AttributeValue(Node, "image");
		public string Confirm => Global.AttributeValue(Node, "confirm");
		public ControlEnumType ControlType => Global.AttributeValue(Node, "controlType").ToLower() == "combo" ? ControlEnumType.Combo : ControlEnumType.LinkOrButton;

		public string ToHtmlImage()
		{
			return PXTForm.Image("img" + Name, Image, GlobalWorkWithConfig.Config.Theme("ImageAction"), Name, Caption);
		}
	}

	// An action on each row of the grid: a column with its image, or its caption as a link.
	public class GridAction : ActionGeneral
	{
		public GridAction(XmlNode node) : base(node) { }

		public string ToHtml()
		{
			Dictionary<string, object> properties = new Dictionary<string, object> { { "Event", Name }, { "Image", Image }, { "Tooltip", Caption } };
			string themeClass = Image != "" ? GlobalWorkWithConfig.Config.Theme("ImageAction") : GlobalWorkWithConfig.Config.Theme("TextActionGridAttribute");
			return PXTForm.GridVariable(Name, themeClass, Image != "" ? "" : Caption, true, null, properties);
		}
	}

	public abstract class ActionList
	{
		private readonly List<ActionGeneral> m_Actions;

		protected ActionList(IEnumerable<XmlNode> nodes)
		{
			m_Actions = nodes.Select(node => new ActionGeneral(node)).ToList();
		}

		public int Count => m_Actions.Count;

		internal bool HasConfirms => m_Actions.Any(action => action.Confirm != "");

		// Every action but those that template elements of their own place by name.
		public string ToHtml()
		{
			return Join(m_Actions.Where(action => !PlacedByName(action.Name)).Select(ToHtml));
		}

		// The action of that name, "" where the list has none.
		public string ToHtml(string name)
		{
			return Join(m_Actions.Where(action => action.Name == name).Select(ToHtml));
		}

		// What the actions need after the form: the hidden message of each confirmation.
		public string PostCodeToHtml()
		{
			return Join(m_Actions.Where(action => action.Confirm != "")
				.Select(action => PXTForm.TextBlock("Confirm" + action.Name, action.Confirm, GlobalWorkWithConfig.Config.Theme("Invisible"))));
		}

		protected abstract string ToHtml(ActionGeneral action);

		protected virtual bool PlacedByName(string name)
		{
			return false;
		}

		protected static IEnumerable<XmlNode> ActionNodes(XmlNode node, bool images)
		{
			return node.SelectNodes(".//action").Cast<XmlNode>().Where(action => (Global.AttributeValue(action, "image") != "") == images);
		}

		private static string Join(IEnumerable<string> html)
		{
			return string.Join("\r\n\t\t", html);
		}
	}

	// The actions written as buttons.
	public class ActionButtons : ActionList
	{
		// The bottom buttons that GridWebForm places by name.
		private static readonly string[] NamedButtons = { "Enter", "Cancel", "AddLines" };

		private readonly string m_ThemeSetting;

		public ActionButtons(XmlNode node, KBModel model) : this(ActionNodes(node, false), "ActionButton") { }

		internal ActionButtons(IEnumerable<XmlNode> nodes, string themeSetting) : base(nodes)
		{
			m_ThemeSetting = themeSetting;
		}

		protected override bool PlacedByName(string name)
		{
			return NamedButtons.Contains(name);
		}

		protected override string ToHtml(ActionGeneral action)
		{
			return WebForm.Button("btn" + action.Name, GlobalWorkWithConfig.Config.Theme(m_ThemeSetting), action.Caption, action.Name);
		}
	}

	// The actions written as images.
	public class ImageActions : ActionList
	{
		public ImageActions(XmlNode node, KBModel model) : base(ActionNodes(node, true)) { }

		internal ImageActions(IEnumerable<XmlNode> nodes) : base(nodes) { }

		// The refresh action, and the search action where the grid generates one.
		public static string SearchActionsToHtml(bool generateSearch, KBModel model)
		{
			string[] names = generateSearch ? new[] { "Refresh", "Search" } : new[] { "Refresh" };
			return new ImageActions(names.Select(GlobalWorkWithConfig.Config.Action)).ToHtml();
		}

		protected override string ToHtml(ActionGeneral action)
		{
			return action.ToHtmlImage();
		}
	}

	// The dialog in which the user confirms an action, once for all the actions of the form.
	public class Confirms
	{
		private readonly bool m_HasConfirms;

		internal Confirms(params ActionList[] lists)
		{
			m_HasConfirms = lists.Any(list => list.HasConfirms);
		}

		public string ToHtml()
		{
			if (!m_HasConfirms)
				return "";
			GlobalWorkWithConfig config = GlobalWorkWithConfig.Config;
			return WebForm.Variable("ConfirmMessage", config.Theme("Invisible"), null, null)
				+ WebForm.Button("btnConfirmYes", config.Theme("ActionButton"), config.Label("ConfirmYes"), "ConfirmYes")
				+ WebForm.Button("btnConfirmNo", config.Theme("ActionButton"), config.Label("ConfirmNo"), "ConfirmNo");
		}
	}

	// The transaction modes of the grid (<modes insert="true" update="true" delete="true"
	// display="true" edit="true"/>), and the actions of the two-pane dialog.
	public class TrnModes
	{
		private static readonly string[] TwoPaneActions = { "AddSelected", "AddAll", "RemoveSelected", "RemoveAll" };
		private static readonly string[] Names = new[] { "Insert", "Update", "Delete", "Display", "Edit" }.Concat(TwoPaneActions).ToArray();

		private readonly XmlNode m_Modes;
		private readonly bool m_TwoPane;

		internal TrnModes(XmlNode gridNode, bool useTwoPaneDialog)
		{
			m_Modes = gridNode.SelectSingleNode("modes");
			m_TwoPane = useTwoPaneDialog;
		}

		public string TrnModeInsertImageActionToHtml() => ToHtml("Insert");
		public string TrnModeUpdateImageActionToHtml() => ToHtml("Update");
		public string TrnModeDeleteImageActionToHtml() => ToHtml("Delete");
		public string TrnModeDisplayImageActionToHtml() => ToHtml("Display");
		public string EditImageActionToHtml() => ToHtml("Edit");
		public string AddSelectedActionToHtml() => ToHtml("AddSelected");
		public string AddAllActionToHtml() => ToHtml("AddAll");
		public string RemoveSelectedActionToHtml() => ToHtml("RemoveSelected");
		public string RemoveAllActionToHtml() => ToHtml("RemoveAll");

		public ImageActions TrnModesToImageActions()
		{
			return new ImageActions(Names.Where(Enabled).Select(GlobalWorkWithConfig.Config.Action));
		}

		private bool Enabled(string mode)
		{
			return TwoPaneActions.Contains(mode) ? m_TwoPane : Global.AttributeValue(m_Modes, mode.ToLower()) == "true";
		}

		private string ToHtml(string mode)
		{
			return Enabled(mode) ? ActionGeneral.Standard(mode).ToHtmlImage() : "";
		}
	}
}
