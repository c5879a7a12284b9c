/*
 * Gives typed read access to the PXWorkWith pattern settings, which are held as XML. Get uses the
 * document the KB model holds under the pattern name, and otherwise loads the embedded default
 * resource. Each group property selects a child of the root element by name and wraps it. Each
 * member of a group reads the attribute of that node that has the member's name.
 */
using System.Xml;
using Artech.Architecture.Common.Objects;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXWorkWith
{
	// The PXWorkWith settings: those saved in the KB, else the defaults that ship with the library
	// (Resources/PXWorkWithSettings.xml). Each typed group reads the same document.
	public class PXWorkWithSettings
	{
		public const string PatternName = "PXWorkWith";

		private readonly XmlDocument m_Document;

		private PXWorkWithSettings(XmlDocument document)
		{
			m_Document = document;
		}

		public static PXWorkWithSettings Get(KBModel model)
		{
			// A saved document takes precedence, so the defaults are loaded only when the model
			// has no entry for the pattern.
			if (model.PatternSettings.TryGetValue(PatternName, out XmlDocument saved))
				return new PXWorkWithSettings(saved);
			XmlDocument defaults = new XmlDocument();
			using (System.IO.Stream stream = typeof(PXWorkWithSettings).Assembly.GetManifestResourceStream("PXWorkWithSettings.xml"))
				defaults.Load(stream);
			return new PXWorkWithSettings(defaults);
		}

		/// <summary>
		/// Returns the held document itself, so edits made to it show up in later reads through the
		/// group properties.
		/// </summary>
		public XmlDocument ToXmlDocument()
		{
			return m_Document;
		}

		/// <summary>
		/// Each access selects the node again and builds a new wrapper. When the root has no child
		/// of that name, the group holds null.
		/// </summary>
		public ThemeClassesSettings ThemeClasses => new ThemeClassesSettings(Group("ThemeClasses"));
		public LabelsSettings Labels => new LabelsSettings(Group("Labels"));
		public FormSettings Form => new FormSettings(Group("Form"));
		public GridSettings Grid => new GridSettings(Group("Grid"));

		private XmlNode Group(string name)
		{
			return m_Document.DocumentElement.SelectSingleNode(name);
		}

		public abstract class SettingsGroup
		{
			private readonly XmlNode m_Node;

			protected SettingsGroup(XmlNode node)
			{
				m_Node = node;
			}

			protected string Value(string name)
			{
				return Global.AttributeValue(m_Node, name);
			}
		}

		public class ThemeClassesSettings : SettingsGroup
		{
			internal ThemeClassesSettings(XmlNode node) : base(node) { }
			public string MaximizedTable => Value(nameof(MaximizedTable));
			public string ViewTable => Value(nameof(ViewTable));
			public string DataFormCellLabel => Value(nameof(DataFormCellLabel));
			public string DataFormCellAttribute => Value(nameof(DataFormCellAttribute));
			public string Separator => Value(nameof(Separator));
			public string Grid => Value(nameof(Grid));
			public string TextActionGridAttribute => Value(nameof(TextActionGridAttribute));
			public string PgmName => Value(nameof(PgmName));
		}

		public class LabelsSettings : SettingsGroup
		{
			internal LabelsSettings(XmlNode node) : base(node) { }
			public string OrderedBy => Value(nameof(OrderedBy));
		}

		public class FormSettings : SettingsGroup
		{
			internal FormSettings(XmlNode node) : base(node) { }
			public string OrderPosition => Value(nameof(OrderPosition));
		}

		public class GridSettings : SettingsGroup
		{
			internal GridSettings(XmlNode node) : base(node) { }
			/// <summary>
			/// int.Parse throws when the attribute text is not a whole number, for example "2px".
			/// </summary>
			public int CellSpacing => int.Parse(Value(nameof(CellSpacing)));
			public int CellPadding => int.Parse(Value(nameof(CellPadding)));
			public string EmptyActionItemText => Value(nameof(EmptyActionItemText));
			public string TitleAction => Value(nameof(TitleAction));
		}
	}
}
