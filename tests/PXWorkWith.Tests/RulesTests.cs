/*
 * Checks how saved KB settings and attributes on the instance's nodes change the rendered forms.
 * Each test loads the sample KB and the WWCustomer instance through Host and may alter one setting
 * or one node. It then renders GridWebForm, or a FixedData section on its own, and checks the HTML
 * with TemplatesTests.InOrder or plain matches. KbWithSetting stores its changed settings only on
 * the model it returns, so the other renders keep the defaults.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Packages.Patterns;
using PuntoExe.Patterns.PXWorkWith;
using Xunit;
using static PXWorkWith.Tests.TemplatesTests;

namespace PXWorkWith.Tests
{
	public class RulesTests
	{
		/// <summary>
		/// Returns a freshly loaded sample KB whose saved settings differ in one attribute of one
		/// group element, e.g. group Form, name OrderPosition, value GridTop. If the group is not a
		/// child of the settings root, the cast yields null and SetAttribute throws a
		/// NullReferenceException.
		/// </summary>
		private static KBModel KbWithSetting(string group, string name, string value)
		{
			KBModel model = Host.Kb();
			// The edit is made on a clone, so the document ToXmlDocument returned is left
			// unchanged.
			XmlDocument settings = (XmlDocument)PXWorkWithSettings.Get(model).ToXmlDocument().Clone();
			((XmlElement)settings.DocumentElement.SelectSingleNode(group)).SetAttribute(name, value);
			model.PatternSettings[PXWorkWithSettings.PatternName] = settings;
			return model;
		}

		/// <summary>
		/// Sets the given attribute on the grid node, the first selection or prompt element. The
		/// value is "true" unless another is passed.
		/// </summary>
		private static XmlDocument Customer(string gridAttribute = null, string value = "true")
		{
			XmlDocument instance = Host.Instance("WWCustomer.xml");
			if (gridAttribute != null)
				((XmlElement)Host.Grid(instance)).SetAttribute(gridAttribute, value);
			return instance;
		}

		[Fact]
		public void SettingsSavedInTheKbPlaceTheOrderChoiceAndTheRefreshAction()
		{
			// By default the order choice comes first inside the search table. With GridTop it
			// moves after the filters and the report button, just above the grid.
			string filterTop = Host.RenderGrid("GridWebForm", Customer(), Host.Kb());
			string besideGrid = Host.RenderGrid("GridWebForm", Customer(), KbWithSetting("Form", "OrderPosition", "GridTop"));
			InOrder(filterTop, "id=\"TableSearch\"", "name=\"OrderedBy\"", "name=\"CustomerNameFilter\"", "name=\"btnReport\"");
			InOrder(besideGrid, "id=\"TableSearch\"", "name=\"CustomerNameFilter\"", "name=\"btnReport\"", "name=\"OrderedBy\"", "<gxGrid");

			// With the tabs gone, CustomerStatus is the last filter element, so the default
			// position puts imgRefresh in the next cell of that row.
			XmlDocument withoutTabs = Customer();
			XmlNode tabs = withoutTabs.SelectSingleNode("//filter/tabs");
			tabs.ParentNode.RemoveChild(tabs);
			string lastElement = Host.RenderGrid("GridWebForm", withoutTabs, Host.Kb());
			string columnRight = Host.RenderGrid("GridWebForm", withoutTabs, KbWithSetting("Form", "RefreshActionPosition", "ColumnRight"));
			Assert.Matches("name=\"CustomerStatus\"[^/]*/>\\s*</TD>\\s*<TD>\\s*<gxImage name=\"imgRefresh\"", lastElement);
			Assert.Matches("id=\"TableSearch\"[\\s\\S]*</TABLE>\\s*</TD>\\s*<TD valign=\"bottom\">\\s*<gxImage name=\"imgRefresh\"", columnRight);
			// ColumnRight puts the image in its own bottom-aligned cell after the search table,
			// and it must not also stay in the last row.
			Assert.Single(Regex.Matches(columnRight, "imgRefresh"));
		}

		[Fact]
		public void NodesOwnThemeClassWinsOverTheSetting()
		{
			// The node's own class, Strong, beats the Label setting Plain; the CityId filter has
			// none and falls back to Plain.
			XmlDocument instance = Customer();
			((XmlElement)instance.SelectSingleNode("//variable[@name='CustomerNameFilter']")).SetAttribute("labelThemeClass", "Strong");

			string html = Host.RenderGrid("GridWebForm", instance, KbWithSetting("ThemeClasses", "Label", "Plain"));

			Assert.Contains("<gxTextBlock name=\"TextBlockCustomerNameFilter\" class=\"Strong\">", html);
			Assert.Contains("<gxTextBlock name=\"TextBlockCityIdFilter\" class=\"Plain\">", html);
		}

		[Fact]
		public void TwoPaneDialogAddsTheSelectedGridAndItsActions()
		{
			// Adds the add and remove-all images after the main grid, then GridSelected, whose
			// columns take the Selected suffix and start with a check box.
			string html = Host.RenderGrid("GridWebForm", Customer("useTwoPaneDialog"), Host.Kb());

			InOrder(html, "</gxGrid>", "name=\"imgAddSelected\"", "name=\"imgRemoveAll\"", "<TD id=\"WWCustomer_GridCellMainSelected\">",
				"<TD id=\"WWCustomer_GridCellSelected\">", "<gxGrid name=\"GridSelected\"",
				"<gxVariable name=\"SelectedSelected\" Visible=\"True\" ControlType=\"Check Box\" CheckedValue=\"1\" UncheckedValue=\"0\"/>",
				"<gxVariable name=\"CustomerIdSelected\"", "<gxVariable name=\"CustomerBalanceSelected\"", "</gxGrid>");
		}

		[Fact]
		public void TrnAsBcGridWritesItsRowVariablesAndAReadOnlyVariableForEachKey()
		{
			// Writes alert columns, a hidden ReadOnly variable per key and Grid-suffixed
			// variables, with MainMode and RowsLotInserted after the grid; the plain form's
			// CountryId attribute is left out.
			string html = Host.RenderGrid("GridWebForm", Customer("trnAsBC"), Host.Kb());

			InOrder(html, "<gxGrid name=\"Grid\" class=\"Grid\" border", "name=\"RowAlert\"", "name=\"RowErrorMessage\" Visible=\"False\"",
				"<gxVariable name=\"CustomerIdReadOnly\" Visible=\"False\"/>", "<gxVariable name=\"CustomerIdGrid\" class=\"Attribute\" Title=\"Id\" Visible=\"True\"/>",
				"</gxGrid>", "name=\"MainMode\"", "name=\"RowsLotInserted\"");
			Assert.DoesNotContain("<gxAttribute name=\"CountryId\"/>", html);

			// Pointing the instance at transaction Invoice, which the test treats as absent from
			// the sample KB, makes the render throw.
			XmlDocument unknown = Customer("trnAsBC");
			unknown.DocumentElement.SetAttribute("transaction", "Invoice");
			Assert.Throws<PatternApplicationException>(() => Host.RenderGrid("GridWebForm", unknown, Host.Kb()));
		}

		[Fact]
		public void UserDefinedFixedDataIsFoundByItsName()
		{
			XmlDocument instance = Customer();
			Assert.Contains("name=\"TotalCustomers\"", Host.RenderGrid("GridWebForm", instance, Host.Kb()));

			((XmlElement)instance.SelectSingleNode("//fixedDataSection")).SetAttribute("name", "Totals");
			Assert.DoesNotContain("name=\"TotalCustomers\"", Host.RenderGrid("GridWebForm", instance, Host.Kb()));
		}

		[Fact]
		public void GridChildThatIsNeitherAttributeNorVariableStopsTheRender()
		{
			XmlDocument instance = Customer();
			instance.SelectSingleNode("//selection/attributes").AppendChild(instance.CreateElement("image"));

			PatternApplicationException error = Assert.Throws<PatternApplicationException>(() => Host.RenderGrid("GridWebForm", instance, Host.Kb()));
			// The message names the offending element's tag.
			Assert.EndsWith("type: image", error.Message);
		}

		[Fact]
		public void ColumnDependantSectionLinesItsRowsUpInTheSameColumns()
		{
			// A row of three variables, a row of two, a loose variable and a rectangle, all in one
			// columnsDependant section.
			XmlNode section = Host.Node(
				"<bottomFixedData columnsDependant='true'><row description='Totals'><variable name='A' description='A'/>" +
				"<variable name='B' description='B'/><variable name='C' description='C'/></row>" +
				"<row><variable name='D' description='D'/><variable name='E' description='E'/></row>" +
				"<variable name='F' description='F'/><rectangle><variable name='G'/></rectangle></bottomFixedData>");
			string html = Host.RenderSection("FixedData", ("FixedAttributesNode", section), ("mainNode", section), ("FormCaption", "Bottom"),
				("ParameterList", new PuntoExe.Patterns.PXWorkWith.Helpers.ParameterList(section)), ("promptLists", new PuntoExe.Patterns.PXWorkWith.Helpers.PromptLists()), ("KBModel", null));

			XmlDocument form = new XmlDocument();
			form.LoadXml(html.Replace("'", "\""));
			XmlNodeList rows = form.SelectNodes("/TR/TD/TABLE/TR");
			// Each row must span six columns, a cell without colspan counting as one; the third
			// row reaches six by ending in a cell with colspan 3.
			Assert.Equal(5, rows.Count);
			foreach (XmlNode row in rows)
				Assert.Equal(6, row.SelectNodes("TD").Cast<XmlElement>().Sum(cell => cell.HasAttribute("colspan") ? int.Parse(cell.GetAttribute("colspan")) : 1));
			Assert.Equal("3", ((XmlElement)rows[2].LastChild).GetAttribute("colspan"));
		}
	}
}
