/*
 * Collects everything GridWebForm needs about one grid. The constructor reads the grid node's
 * actions, fixedData, modes, parameters, orders and variables once into helper lists; the flags,
 * names and filter nodes are read again from the node on every access. Actions are sorted by
 * position into image, button and grid lists, and Confirms is built last from all of them, so it
 * knows whether any action asks for confirmation. Building the transaction modes already calls
 * GlobalWorkWithConfig, so the settings must be loaded before construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns;
using PuntoExe.Patterns.PXTools.Helper;
using PuntoExe.Patterns.PXWorkWith.Helpers;

namespace PuntoExe.Patterns.PXWorkWith
{
	// What GridWebForm writes of a grid, worked out from the grid node (<selection> or <prompt>),
	// its instance and the settings in force. Each flag reads the grid node's attribute named like
	// it (AllowPageJump from allowPageJump="true"); the rest comes from the grid's content.
	public class DktGridParameters
	{
		/// <summary>
		/// This is kept only for Transaction, which needs the instance's document root and the KB's
		/// transactions.
		/// </summary>
		private readonly PXWorkWithInstance m_Instance;

		public DktGridParameters(PXWorkWithInstance instance, UGridElement gridElement, XmlNode gridNode)
		{
			m_Instance = instance;
			MainNode = gridNode;
			// The main node and the layout node are the same grid node.
			LayoutNode = gridNode;
			PanelName = gridElement.Name;
			// Any grid node not named prompt is taken as a Selection.
			Type = gridNode.Name == "prompt" ? Global.ObjType.Prompt : Global.ObjType.Selection;
			Vars = new ObjectVariables(gridNode);
			ParameterList = new ParameterList(gridNode);
			OrderOptions = new OrderOptions(gridNode);

			// Only action children of the grid's own actions element are read; actions elsewhere
			// in the grid are not.
			List<XmlNode> actions = gridNode.SelectNodes("actions/action").Cast<XmlNode>().ToList();
			List<XmlNode> top = actions.Where(action => Position(action) == "top").ToList();
			List<XmlNode> grid = actions.Where(action => Position(action) == "grid").ToList();
			// A top action with an image becomes an image action, and one without becomes a
			// button, so each top action lands in exactly one of the two lists.
			ImageActions = new ImageActions(top.Where(action => Global.AttributeValue(action, "image") != ""));
			TopActionButtons = new ActionButtons(top.Where(action => Global.AttributeValue(action, "image") == ""), "ActionButton");
			// Bottom actions are always buttons, even when they carry an image.
			BottomActionButtons = new ActionButtons(actions.Where(action => Position(action) == "bottom"), "ActionButton");
			// Every grid action is in Actions, and it is also in exactly one of CombosActions (the
			// Invisible theme) or AllActionEvents.
			Actions = grid.Select(action => new GridAction(action)).ToList();
			CombosActions = new ActionButtons(grid.Where(IsCombo), "Invisible");
			AllActionEvents = new ActionButtons(grid.Where(action => !IsCombo(action)), "ActionButton");
			// Without a fixedData child, a new empty element gives both fixed lists no actions.
			// Otherwise they take nested actions at any depth, split by their image attribute.
			XmlNode fixedData = gridNode.SelectSingleNode("fixedData") ?? gridNode.OwnerDocument.CreateElement("fixedData");
			FixedActionButtons = new ActionButtons(fixedData, instance.Model);
			FixedImageActions = new ImageActions(fixedData, instance.Model);
			// UseTwoPaneDialog reads MainNode, so MainNode has to be assigned above this line.
			Modes = new TrnModes(gridNode, UseTwoPaneDialog);
			// Every list is built before this point. The modes list holds the settings' actions
			// for the enabled modes and the two-pane actions.
			Confirms = new Confirms(ImageActions, TopActionButtons, BottomActionButtons, CombosActions, AllActionEvents,
				FixedActionButtons, FixedImageActions, Modes.TrnModesToImageActions());
		}

		public string PanelName { get; }
		public Global.ObjType Type { get; }
		public XmlNode MainNode { get; }
		public XmlNode LayoutNode { get; }
		public TemplateHelper TemplateHelper { get; } = new TemplateHelper();
		public ObjectVariables Vars { get; }
		public PromptLists PromptLists { get; } = new PromptLists();
		public ParameterList ParameterList { get; }

		public ImageActions ImageActions { get; }
		public ActionButtons TopActionButtons { get; }
		public ActionButtons BottomActionButtons { get; }
		public ActionButtons FixedActionButtons { get; }
		public ImageActions FixedImageActions { get; }
		public ActionButtons CombosActions { get; }
		public ActionButtons AllActionEvents { get; }
		public List<GridAction> Actions { get; }
		public Confirms Confirms { get; }
		public TrnModes Modes { get; }

		/// <summary>
		/// The nodes are matched at any depth under filter/attributes, in document order.
		/// </summary>
		public XmlNodeList FilterVariables => MainNode.SelectNodes("filter/attributes//attribute | filter/attributes//variable");
		public XmlNode InsertVariablesWithCategory => MainNode.SelectSingleNode("insertVariables");

		public OrderOptions OrderOptions { get; }
		/// <summary>
		/// For example, with one order HasOrder is true but NeedsOrderChoice is false.
		/// </summary>
		public bool HasOrder => OrderOptions.Count > 0;
		public bool NeedsOrderChoice => OrderOptions.Count > 1;

		/// <summary>
		/// Without a gridName attribute the grid is called "Grid", so GridSelectedName becomes
		/// "GridSelected".
		/// </summary>
		public string GridName => Global.AttributeValue(MainNode, "gridName") != "" ? Global.AttributeValue(MainNode, "gridName") : "Grid";
		public string GridSelectedName => GridName + "Selected";
		public bool IsPopup => Type == Global.ObjType.Prompt;
		/// <summary>
		/// multiRow must be exactly "true"; unlike Flag, "True" does not count here.
		/// </summary>
		public bool HasMultiRowActionsWithSelectionRows => Actions.Any(action => Global.AttributeValue(action.Node, "multiRow") == "true");
		public bool HasTextGridActions => Actions.Any(action => action.ControlType == ActionGeneral.ControlEnumType.Combo);
		public bool HasTextGridConditionActions => Actions.Any(action => action.ControlType == ActionGeneral.ControlEnumType.Combo && Global.AttributeValue(action.Node, "condition") != "");

		/// <summary>
		/// These return the raw attribute text, which is "" when the attribute is absent.
		/// </summary>
		public string UsePagingButtons => Global.AttributeValue(MainNode, "usePagingButtons");
		public string ShowProgramName => Global.AttributeValue(MainNode, "showProgramName");
		public bool NeedPaging => Flag(nameof(NeedPaging));
		public bool AllowPageJump => Flag(nameof(AllowPageJump));
		public bool AllowPageRowsChange => Flag(nameof(AllowPageRowsChange));
		public bool ShowPagingStatus => Flag(nameof(ShowPagingStatus));
		/// <summary>
		/// Each read builds a new action from the settings, and it throws
		/// PatternApplicationException when the settings lack that action.
		/// </summary>
		public ActionGeneral PagingFirst => ActionGeneral.Standard(nameof(PagingFirst));
		public ActionGeneral PagingPrevious => ActionGeneral.Standard(nameof(PagingPrevious));
		public ActionGeneral PagingNext => ActionGeneral.Standard(nameof(PagingNext));
		public ActionGeneral PagingLast => ActionGeneral.Standard(nameof(PagingLast));
		public ActionGeneral PagingPageJump => ActionGeneral.Standard(nameof(PagingPageJump));
		public ActionGeneral PagingPageRows => ActionGeneral.Standard(nameof(PagingPageRows));

		public bool UseTwoPaneDialog => Flag(nameof(UseTwoPaneDialog));
		public bool GenerateSearch => Flag(nameof(GenerateSearch));
		public bool TrnAsBC => Flag(nameof(TrnAsBC));
		public bool RefreshOnLostFocus => Flag(nameof(RefreshOnLostFocus));
		public bool HasGridRowNumber => Flag(nameof(HasGridRowNumber));
		public bool HasGridSelection => Flag(nameof(HasGridSelection));
		public bool BasedOnCollection => Flag(nameof(BasedOnCollection));
		public bool GridScroll => Flag(nameof(GridScroll));
		public bool HasRowSelectedControl => Flag(nameof(HasRowSelectedControl));
		public bool ForceGridLoad => Flag(nameof(ForceGridLoad));
		public bool InitializeSelectedVariable => Flag(nameof(InitializeSelectedVariable));

		// The instance's transaction (its root's transaction=""), as the KB holds it.
		public Transaction Transaction
		{
			get
			{
				// A root without a transaction attribute gives the name "". Failing lookups throw,
				// and Program prints the message.
				string name = Global.AttributeValue(m_Instance.Document.DocumentElement, "transaction");
				if (!m_Instance.Model.Transactions.TryGetValue(name, out Transaction transaction))
					throw new PatternApplicationException("The KB has no transaction " + name);
				return transaction;
			}
		}

		private bool Flag(string member)
		{
			// For example, Flag("AllowPageJump") reads allowPageJump and accepts "TRUE"; an absent
			// attribute gives false. Because of nameof, renaming a property changes which
			// attribute it reads.
			return Global.AttributeValue(MainNode, char.ToLower(member[0]) + member.Substring(1)).ToLower() == "true";
		}

		// An action stands above the grid unless its position says bottom or grid.
		private static string Position(XmlNode action)
		{
			string position = Global.AttributeValue(action, "position");
			// Any other value is passed through. An action with, say, position="left" therefore
			// falls into none of the top, grid or bottom lists.
			return position == "" ? "top" : position;
		}

		private static bool IsCombo(XmlNode action)
		{
			// Reuses ActionGeneral's case-insensitive reading of controlType="combo".
			return new ActionGeneral(action).ControlType == ActionGeneral.ControlEnumType.Combo;
		}
	}
}
