/*
 * Checks what each template writes: the factory's name-to-class mapping, the sample's whole grid
 * and prompt forms, and the filter, fixed data and JavaScript sections rendered alone through
 * Host. Most checks go through InOrder, which proves only that fragments appear in the given
 * sequence, not what lies between them. Some tests also read attributes that a render writes back
 * into its input nodes.
 */
using System;
using System.Xml;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXWorkWith.Helpers;
using Xunit;

namespace PXWorkWith.Tests
{
	public class TemplatesTests
	{
		/// <summary>
		/// Each fragment is searched, ordinally, from the end of the previous match, so fragments
		/// must appear in sequence without overlapping. For "abab" with "b" then "a", b is found at
		/// 1, the search resumes at 2 and a is found at 2. A failure names the search position and
		/// the fragment not found.
		/// </summary>
		internal static void InOrder(string html, params string[] fragments)
		{
			int position = 0;
			foreach (string fragment in fragments)
			{
				int found = html.IndexOf(fragment, position, StringComparison.Ordinal);
				Assert.True(found >= 0, "not found after position " + position + ": " + fragment);
				position = found + fragment.Length;
			}
		}

		[Fact]
		public void FactoryGivesEachTemplateItListsAndNullForAnyOther()
		{
			// The prompt and grid names both map to GridWebForm; a name the factory does not list
			// gives null rather than an exception.
			Assert.IsType<GridWebForm>(TemplatesClassesFactory.GetTemplateInstance("PromptWebForm"));
			Assert.IsType<GridWebForm>(TemplatesClassesFactory.GetTemplateInstance("GridWebForm"));
			Assert.IsType<FilterTemplate>(TemplatesClassesFactory.GetTemplateInstance("FilterTemplate"));
			Assert.IsType<FixedData>(TemplatesClassesFactory.GetTemplateInstance("FixedData"));
			Assert.IsType<JavascriptForm>(TemplatesClassesFactory.GetTemplateInstance("JavascriptForm"));
			Assert.Null(TemplatesClassesFactory.GetTemplateInstance("WebForm"));
		}

		[Fact]
		public void GridWebFormWritesTheSampleGridsWholeForm()
		{
			// Follows the whole form from the Part header to its end, including the exact CR LF
			// and tab before the closing Source and Part tags.
			string html = Host.RenderGrid("GridWebForm", Host.Instance("WWCustomer.xml"), Host.Kb());

			InOrder(html, "<Part type=\"WebForm\">", "<gxVariable name=\"AutoRefreshTimer\" ControlType=\"Timer\" Interval=\"60\"/>",
				"<TABLE id=\"WWCustomer_MainDataTable\"", "<gxErrorViewer name=\"ctlError\"/>",
				"<gxVariable name=\"CountryId\" class=\"Attribute\" ReadOnly=\"True\"/>", "<gxAttribute name=\"CountryName\"",
				"<TABLE id=\"TableSearch\" class=\"TableMaximized\"", "Values=\"1:Name,2:Newest first\"",
				"name=\"CustomerNameFilter\"", "event=\"PromptCity\"", "name=\"CustomerSinceTo\"",
				"<DIV id=\"WWCustomer_Tab1\"", "name=\"CustomerAddressFilter\"", "<DIV id=\"WWCustomer_Tab2\"",
				"name=\"imgRefresh\"", "name=\"imgSearch\"", "FilterSeparator",
				"name=\"imgExport\"", "name=\"imgInsert\"", "name=\"imgDelete\"", "name=\"btnReport\"",
				"<TD id=\"WWCustomer_GridCell\">", "<gxGrid name=\"Grid\" class=\"Grid\" order=\"CustomerName\"",
				"name=\"GridRowNumber\"", "<gxVariable name=\"Invoices\"", "Values=\":(Actions),SendMail:Send e-mail,Disable:Disable\"",
				"<gxAttribute name=\"CustomerId\"", "<gxVariable name=\"CustomerName_TTpTxt\"", "<gxAttribute name=\"CustomerName\" Tooltip",
				"<gxVariable name=\"CustomerBalance\"", "</gxGrid>", "name=\"CurrentPage\"", "name=\"OrderSelected\"",
				"name=\"imgPagingFirst\"", "name=\"imgPagingLast\"", "name=\"lblGridPage\"", "name=\"GridPageJump\"", "name=\"PageRows\"",
				"GridSpaceSeparator", "CategoryText1\" class=\"CategoryText\">Totals", "name=\"TotalBalance\"",
				"Balances are in the customer&#39;s currency.", "name=\"btnRecalculate\"", "name=\"btnClose\"",
				"<gxTextBlock name=\"txtPgmName\" class=\"PgmName\">WWCustomer</gxTextBlock>", "<gxButton name=\"btnDisable\" class=\"Invisible\"",
				"name=\"RunScript\"", "<gxTextBlock name=\"ConfirmDelete\"", "<gxTextBlock name=\"ConfirmDisable\"", "name=\"btnConfirmYes\"",
				"<gxAttribute name=\"CountryId\"/>", "src=\"PXWorkWith.js\"", "</BODY>]]>\r\n\t</Source>\r\n</Part>");
			// No two-pane dialog was requested, so no selected grid is written.
			Assert.DoesNotContain("GridSelected", html);
		}

		[Fact]
		public void PromptWebFormWritesThePromptsForm()
		{
			string html = Host.RenderGrid("PromptWebForm", Host.Instance("PromptCustomer.xml"), Host.Kb());

			InOrder(html, "<TABLE id=\"PromptCustomer_MainDataTable\"", "name=\"CustomerNameFilter\"", "name=\"imgRefresh\"",
				"<gxGrid name=\"Grid\"", "AllowSelection=\"True\"", "<gxAttribute name=\"CustomerName\"", "</gxGrid>",
				"<gxButton name=\"btnEnter\" class=\"ActionButton\" caption=\"Select\" event=\"Enter\"/>", "name=\"btnCancel\"", "</Part>");
			Assert.DoesNotContain("OrderedBy", html);
			// Splitting on the fragment gives one more piece than it has occurrences, so this
			// requires exactly one Enter button.
			Assert.Equal(1, html.Split("name=\"btnEnter\"").Length - 1);
		}

		[Fact]
		public void FilterTemplateWritesRowsLabelsColumnsRectanglesFormsAndTheRefreshOnTheLastRow()
		{
			// One of each filter element: a described row mixing variables and a label, a loose
			// label, two columns, a rectangle, a forms commander with two forms, and an attribute
			// with a prompt.
			XmlNode filter = Host.Node(
				"<attributes><row description='Main'><variable name='A' description='A'/><label description='and'/><variable name='B'/></row>" +
				"<label description='Note'/><columns><column width='40%'><variable name='C' description='C'/></column>" +
				"<column maximized='true'><variable name='D' description='D'/></column></columns>" +
				"<rectangle description='Box'><variable name='E' description='E'/></rectangle>" +
				"<commanderForms name='Forms' width='100'><form><variable name='F' description='F'/></form><form><variable name='G'/></form></commanderForms>" +
				"<attribute name='H' description='H' prompt='PromptH'/></attributes>");

			string html = Host.RenderSection("FilterTemplate", ("filterAttributes", filter), ("mainNode", filter),
				("programName", "WWThing"), ("showRefresh", true), ("vars", null), ("promptLists", new PromptLists()),
				("generateSearch", false), ("KBModel", null));

			// Category and label texts share one running number: Main is 0, "and" is 1, Note is 2.
			// Each form becomes a numbered DIV between the forms' start and end blocks, and with
			// showRefresh the refresh image closes the last row.
			InOrder(html, "<TD  colspan=\"2\" class=\"CategoryCell\">", "CategoryText0\" class=\"CategoryText\">Main",
				"id=\"WWThing_FirstLabelCell\"", "TextBlockA", "name=\"A\"", "LabelText1\" class=\"Label\">and", "name=\"B\"",
				"LabelText2\" class=\"Label\">Note", "<TD valign=\"top\" height=\"100%\"  width=\"40%\">", "width=\"1\"", "name=\"C\"",
				"class=\"TableMaximized\"", "name=\"D\"", "<FIELDSET class=\"Rectangle\"><LEGEND>Box</LEGEND>", "name=\"E\"", "</FIELDSET>",
				"id=\"WWThing_FormsFormsCell\"", "htmFormsIni", "<DIV id=\"WWThing_Forms1\"", "name=\"F\"", "<DIV id=\"WWThing_Forms2\"",
				"name=\"G\"", "htmFormsFin", "<gxVariable name=\"H\"", "event=\"PromptH\"", "name=\"imgRefresh\"", "</TR>");
			Assert.DoesNotContain("imgSearch", html);
			// The render writes descriptionId back onto the attribute node, built from TextBlock
			// and the node's name.
			Assert.Equal("TextBlockH", filter.SelectSingleNode("attribute").Attributes["descriptionId"].Value);

			// A second render shows FormCaption copied as formCaption onto a commanderForms inside
			// a row, but not onto the row itself.
			XmlNode rowWithForms = Host.Node("<attributes><row><variable name='A'/><commanderForms name='Forms'><form/></commanderForms></row></attributes>");
			Host.RenderSection("FilterTemplate", ("filterAttributes", rowWithForms), ("mainNode", rowWithForms), ("programName", "WWThing"),
				("FormCaption", "Tab"), ("showRefresh", false), ("vars", null), ("promptLists", new PromptLists()),
				("generateSearch", false), ("KBModel", null));
			Assert.Equal("Tab", rowWithForms.SelectSingleNode("row/commanderForms").Attributes["formCaption"]?.Value);
			Assert.Null(rowWithForms.SelectSingleNode("row").Attributes["formCaption"]);
		}

		[Fact]
		public void FixedDataWritesItsSectionAndAnInParameterAsAVariable()
		{
			// Id is one of the grid's parameters, so the section writes it as a read-only variable
			// while Name and E stay attributes. An action with a caption becomes a button; one
			// with an image becomes an image control.
			XmlNode grid = Host.Node(
				"<selection><parameters><parameter name='Id'/></parameters><topFixedData>" +
				"<row description='Key'><attribute name='Id' description='Id'/><attribute name='Name' description='Name'/></row>" +
				"<label description='Note'/><columns><column><variable name='C' description='C' prompt='PromptC'/></column></columns>" +
				"<rectangle description='Box'><attribute name='E' description='E'/></rectangle><action name='Go' caption='Go on'/>" +
				"<action name='Print' image='Print.gif'/></topFixedData></selection>");
			XmlNode section = grid.SelectSingleNode("topFixedData");

			string html = Host.RenderSection("FixedData", ("FixedAttributesNode", section), ("mainNode", grid),
				("FormCaption", "TopFixedData"), ("ParameterList", new ParameterList(grid)), ("promptLists", new PromptLists()), ("KBModel", null));

			// Here label names carry the FormCaption, TopFixedData, ahead of their running number.
			InOrder(html, "CategoryText1\" class=\"CategoryText\">Key", "TextBlockId",
				"<gxVariable name=\"Id\" class=\"Attribute\" ReadOnly=\"True\"/>", "TextBlockName", "<gxAttribute name=\"Name\" class=\"Attribute\"/>",
				"LabelTextTopFixedData2\" class=\"Label\">Note", "name=\"C\"", "event=\"PromptC\"",
				"<FIELDSET class=\"Rectangle\"><LEGEND>Box</LEGEND>", "<gxAttribute name=\"E\"", "</FIELDSET>",
				"<gxButton name=\"btnGo\" class=\"ActionButton\" caption=\"Go on\" event=\"Go\"/>", "<gxImage name=\"imgPrint\" src=\"Print.gif\"");
		}

		[Fact]
		public void JavascriptFormWritesTheScriptBlockAndTheRunScriptVariable()
		{
			string html = Host.RenderSection("JavascriptForm");

			// With no properties set, the section renders to fixed text: an empty htmScript block
			// and the RunScript variable, each line ending in CR LF.
			Assert.Equal("<gxTextBlock name=\"htmScript\"></gxTextBlock> \r\n<gxVariable name=\"RunScript\" ControlType=\"Run Javascript\"/>\r\n", html);
		}
	}
}
