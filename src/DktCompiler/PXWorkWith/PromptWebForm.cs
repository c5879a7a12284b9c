/*
 * Builds a web form part as text. It writes an XML Part element that wraps an HTML body in CDATA.
 * It asks the template helper for template elements one at a time and, for each element type,
 * writes the HTML built from DktGridParameters and the model's work-with settings. Filter,
 * fixed-data and javascript sub-templates are created fresh before each use, given their
 * properties, and rendered into Response with the shared m_NewLinePending flag. After the element
 * loop it writes the post-code of every action collection, some hidden variables and the closing
 * tags. Instance, GridElement and GridNode must be set before RenderCode runs, because it reads
 * Instance.Model first.
 */
namespace Artech.TemplateEngine {
using System;using System.Collections;using System.Collections.Generic;using System.Text;using System.Globalization;using System.Threading;using System.IO;using Artech.Genexus.Common;using Artech.Genexus.Common.Parts;using Artech.Helper;using Artech.Packages.Patterns;using PuntoExe.Patterns.PXTools.Helper;using PuntoExe.Patterns.PXWorkWith;using PuntoExe.Patterns.PXWorkWith.Helpers;using System.Xml;using Artech.Genexus.Common.Properties.HTMLSFL;

	/// <summary>
	/// Template for the selection and grid tab web form. The description, language and directory
	/// values are static fields reached through instance properties, so setting one through any
	/// instance changes it for every instance.
	/// </summary>
	[Serializable]
	public class GridWebForm : Template, ITemplateInterface, ITemplateInfoInterface
	{
        /// <summary>
        /// Static, so the DirectoryName setter replaces this value for all instances of the class.
        /// </summary>
        private static string myDirectoryName = "P:\\Patterns\\PuntoExe\\5.0\\for MelmeLia\\DktCompiler\\PXWorkWith\\";
        public static string myLanguageString = "C#";
        public static string myDescription = "Selection and Grid Tab Web Form";
		public static string myTargetLanguage = "GX";

        /// <summary>
        /// Each of these three fields is replaced with a new object by its Compile method right
        /// before it is rendered, so properties set for one render never carry over to the next.
        /// </summary>
        protected Template m_FilterTemplate;
        protected Template m_FixedData;
        protected Template m_JavascriptForm;

		/// <summary>
		/// Each instance gets its own table declaring Instance, GridElement and GridNode, but no
		/// values. The typed properties below read and write this table by key.
		/// </summary>
		protected Artech.Helper.PropertyTable m_Properties = CreatePropertiesTable();
		public GridWebForm()
		{
		}

		/// <summary>
		/// The getter and setter work on the static field, not on per-instance state.
		/// </summary>
		public virtual string DirectoryName
		{
			get
			{
				return myDirectoryName;
			}
			set
			{
				myDirectoryName = value;
			}
		}

		public virtual string LanguageString
		{
			get
			{
				return myLanguageString;
			}
			set
			{
				myLanguageString = value;
			}
		}
		public virtual string Description
		{
			get
			{
				return myDescription;
			}
			set
			{
				myDescription = value;
			}
		}
		public virtual string TargetLanguage 
		{
			get
			{
				return myTargetLanguage;
			}
			set
			{
				myTargetLanguage = value;
			}
		}

		/// <summary>
		/// Replacing the table changes what Instance, GridElement and GridNode return, because they
		/// read by key from whichever table is current.
		/// </summary>
		public virtual Artech.Helper.PropertyTable PropertiesObject
		{
			get
			{
				return m_Properties;
			}
			set
			{
				m_Properties = value;
			}
		}

		#region Properties

		[System.ComponentModel.Description("")]
		public virtual PXWorkWithInstance Instance 
		{
			get
			{
				// The cast throws InvalidCastException if the table holds a non-null value of
				// another type under this key.
				return (PXWorkWithInstance)m_Properties["Instance"];
			}
			set
			{
				m_Properties["Instance"] = value;
			}
		}

		[System.ComponentModel.Description("")]
		public virtual UGridElement GridElement 
		{
			get
			{
				// Same keyed lookup as Instance; the value is passed unchanged to
				// DktGridParameters and to every sub-template.
				return (UGridElement)m_Properties["GridElement"];
			}
			set
			{
				m_Properties["GridElement"] = value;
			}
		}

		[System.ComponentModel.Description("")]
		public virtual System.Xml.XmlNode GridNode 
		{
			get
			{
				// Raw XML node for the grid; used only to build DktGridParameters and to feed the
				// sub-templates.
				return (System.Xml.XmlNode)m_Properties["GridNode"];
			}
			set
			{
				m_Properties["GridNode"] = value;
			}
		}

		#endregion 
		/// <summary>
		/// Drops any values already set, leaving a fresh table that declares the same three
		/// properties.
		/// </summary>
		public virtual void CreateEmptyPropertiesTable()
		{
			m_Properties = CreatePropertiesTable();
		}

		/// <summary>
		/// A new FilterTemplate is made for each filter block: the main filter, each tab, and the
		/// insert variables.
		/// </summary>
		private void CompileFilterTemplate()
		{
			m_FilterTemplate = new FilterTemplate();
		}

		/// <summary>
		/// A new FixedData template is made for each fixed-data section that gets rendered.
		/// </summary>
		private void CompileFixedData()
		{
			m_FixedData = new FixedData();
		}

		/// <summary>
		/// Called once per render, after the element loop.
		/// </summary>
		private void CompileJavascriptForm()
		{
			m_JavascriptForm = new JavascriptForm();
		}

		/// <summary>
		/// Writes the whole form to writer, while the sub-templates render into Response. The
		/// output is the Part opening, an optional timer, then for each template element its
		/// preceding HTML plus that element's fragment, then the trailing HTML, the post-code and
		/// hidden controls, and finally the closing tags.
		/// </summary>
		public virtual void RenderCode(TextWriter writer)
		{
			// Both global config objects are reloaded from this model's settings, so every later
			// GlobalWorkWithConfig.Config lookup in this method reflects the same model.
			PXWorkWithSettings kbSettings = PXWorkWithSettings.Get(Instance.Model);
			GlobalWorkWithConfig.FromXml(kbSettings.ToXmlDocument());
			GlobalConfigGeneral.FromXml(kbSettings.ToXmlDocument());

			// All later layout decisions read from this object: nodes, action collections, flags
			// and names.
			DktGridParameters dktParameters=new DktGridParameters( Instance, GridElement, GridNode );
			// Id of the inner table that holds the main filter fields.
			string filterTable = "TableSearch";
			// For example, a PanelName of WWCustomer gives the prefix WWCustomer_. For procedure
			// web panels and procedure HTML documents no prefix is used.
			string panelPrefix = dktParameters.PanelName + "_";
			if ( dktParameters.Type == Global.ObjType.ProcedureWebPanel || dktParameters.Type == Global.ObjType.ProcedureHtmlDocument )
			{
				panelPrefix = "";
			}

#region --- $GXI_WF_Open ---
// Opens the Part and a CDATA section, so the HTML body that follows can be written as-is; it is
// closed at the end of the method.
Write( writer, "<Part type=\"" );
Write( writer, PartType.WebForm );
Write( writer, "\">\r\n\t<Source><![CDATA[<BODY>\r\n" );
#endregion
 // The autoRefresh value is lowercased first, so True or TRUE also turn on the timer. The interval
 // string goes to PXTForm.Timer unchanged.
 if ( Global.AttributeValue( dktParameters.MainNode, "autoRefresh" ).ToLower() == "true" )
{
#region --- $GXI_DIRECT_WEB ---
Write( writer, PXTForm.Timer( Global.AttributeValue( dktParameters.MainNode, "autoRefreshInterval" ) ) );
Write( writer, "\r\n" );
#endregion
}
#region --- $GXI_WF_Open ---
// OpenWebForm runs before the first NextWebFormElement call. The prefix is handed over for the
// main grid's container ids.
dktParameters.TemplateHelper.OpenWebForm();
dktParameters.TemplateHelper.AddPrefixWebFormId( "MainDataTable", panelPrefix );
dktParameters.TemplateHelper.AddPrefixWebFormId( "GridCellMain", panelPrefix );
dktParameters.TemplateHelper.AddPrefixWebFormId( "GridMainTable", panelPrefix );
dktParameters.TemplateHelper.AddPrefixWebFormId( "GridCell", panelPrefix );
// The selected-grid ids get the prefix only with the two-pane dialog. The selected grid itself is
// emitted only under the same flag.
if ( dktParameters.UseTwoPaneDialog )
{
	dktParameters.TemplateHelper.AddPrefixWebFormId( "GridCellMainSelected", panelPrefix );
	dktParameters.TemplateHelper.AddPrefixWebFormId( "GridMainTableSelected", panelPrefix );
	dktParameters.TemplateHelper.AddPrefixWebFormId( "GridCellSelected", panelPrefix );
}

// Each result carries the element type plus the HTML text between the previous element and this
// one. The loop stops at WebFormEnd, whose preceding HTML is written after the loop.
TemplateHelperWebFormResult webFormResult = dktParameters.TemplateHelper.NextWebFormElement();
while (webFormResult.ElementType != TemplateElementType.WebFormEnd)
{
#endregion
// The template text before the element is copied first, then the element's own fragment is added
// by the switch.
Write( writer, webFormResult.HtmlPrevious );
Write( writer, "\r\n" );
switch (webFormResult.ElementType)
{
#region WorkWithImageActions 
case TemplateElementType.WorkWithImageActions :
	{
// An empty collection writes nothing, so the element disappears from the form.
if ( dktParameters.ImageActions.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.ImageActions.ToHtml() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithTopActionButtons 
case TemplateElementType.WorkWithTopActionButtons :
	{
if ( dktParameters.TopActionButtons.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.TopActionButtons.ToHtml() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithFilterTable 
case TemplateElementType.WorkWithFilterTable :
	{
// The filter block appears when there are filter variables, an order choice in any position, or
// filter tabs on the layout node.
if (dktParameters.FilterVariables.Count > 0 || dktParameters.NeedsOrderChoice || GlobalWW.HasFilterTabs(dktParameters.LayoutNode ) )
{
// The outer table defaults to the maximized class. It switches to the view class only when filter
// tabs exist and their height attribute is exactly 100%.
string tableClass = kbSettings.ThemeClasses.MaximizedTable;
if ( GlobalWW.HasFilterTabs(dktParameters.MainNode) )
	if ( Global.AttributeValue(dktParameters.MainNode.SelectSingleNode("filter/tabs"), "height" ) == "100%" )
		tableClass = kbSettings.ThemeClasses.ViewTable;
Write( writer, "\t\t" );
Write( writer, PXTForm.BeginTable("", tableClass, 0, 0, "none", 0 ) );
Write( writer, "\r\n\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t<TD height=\"1\">\r\n" );
// With the ColumnRight position and no tabs, the filter table is wrapped in a one-row outer table.
// Its second, bottom-aligned cell gets the search actions further down.
bool showRefreshOnTop = GlobalWorkWithConfig.Config.Form("RefreshActionPosition") == "ColumnRight" && !GlobalWW.HasFilterTabs(dktParameters.LayoutNode);
if ( showRefreshOnTop )
{
Write( writer, "\t\t\t\t\t" );
// The outer wrapper gets the maximized class only when filter/attributes has maximized set to true
// in any letter case; otherwise its class is empty.
Write( writer, PXTForm.BeginTable("", Global.AttributeValue( dktParameters.LayoutNode.SelectSingleNode("filter/attributes"), "maximized" ).ToLower() == "true" ? kbSettings.ThemeClasses.MaximizedTable : "", 0, 0, "none", 0 ) );
Write( writer, "\r\n\t\t\t\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t\t\t\t<TD>\r\n" );
}
Write( writer, "\t\t\t\t\t\t\t\t" );
// Inner filter table with id TableSearch. It uses the same maximized rule, but reads
// filter/attributes from MainNode instead of LayoutNode.
Write( writer, PXTForm.BeginTable(filterTable, Global.AttributeValue( dktParameters.MainNode.SelectSingleNode("filter/attributes"), "maximized" ).ToLower() == "true" ? kbSettings.ThemeClasses.MaximizedTable : "", 0, 0, "none", 0 ) );
Write( writer, "\r\n" );
// The order combo sits inside the filter table only when OrderPosition is FilterTop. Otherwise the
// WorkWithOrderChoice element emits it, so it is written in only one of the two places.
if ( dktParameters.NeedsOrderChoice && kbSettings.Form.OrderPosition == "FilterTop" )
{
	Dictionary<string, object> orderProps = dktParameters.OrderOptions.OptionCombobox();
Write( writer, "\t\t\t\t\t\t\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t\t\t\t\t\t\t<TD class=\"" );
Write( writer, kbSettings.ThemeClasses.DataFormCellLabel );
Write( writer, "\">\r\n\t\t\t\t\t\t\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("OrderedText", kbSettings.Labels.OrderedBy, Global.LabelClass(dktParameters.MainNode)) );
Write( writer, "\r\n\t\t\t\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t<TD class=\"" );
Write( writer, kbSettings.ThemeClasses.DataFormCellAttribute );
Write( writer, "\">\r\n\t\t\t\t\t\t\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("OrderedBy", null, null, orderProps) );
Write( writer, "\r\n\t\t\t\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t</TR>\r\n" );
}
// The LastElementRight position with no tabs is passed to the filter template as showRefresh. The
// other positions give false here.
bool showRefresh = GlobalWorkWithConfig.Config.Form("RefreshActionPosition") == "LastElementRight" && !GlobalWW.HasFilterTabs(dktParameters.MainNode);
XmlNode filterAttributes = dktParameters.LayoutNode.SelectSingleNode("filter/attributes");
// Properties are set on the new template just before Render. Render takes Response and the
// newline-pending flag by ref, so the flag's state carries back into this template.
CompileFilterTemplate();
if (m_FilterTemplate != null)
{
	m_FilterTemplate.SetProperty("Instance",Instance);
	m_FilterTemplate.SetProperty("GridElement",GridElement);
	m_FilterTemplate.SetProperty("GridNode",GridNode);
	m_FilterTemplate.SetProperty("IndentLevel",IndentLevel);
	m_FilterTemplate.SetProperty("programName", dktParameters.PanelName);
	m_FilterTemplate.SetProperty("filterAttributes", filterAttributes);
	m_FilterTemplate.SetProperty("mainNode", dktParameters.LayoutNode);
	m_FilterTemplate.SetProperty("textBlockCaption", "Attributes");
	m_FilterTemplate.SetProperty("showRefresh", showRefresh);
	m_FilterTemplate.SetProperty("vars", dktParameters.Vars);
	m_FilterTemplate.SetProperty("promptLists", dktParameters.PromptLists);
	m_FilterTemplate.SetProperty("generateSearch", dktParameters.GenerateSearch );
	m_FilterTemplate.SetProperty("KBModel",Instance.Model);
	m_FilterTemplate.Render(Response,ref m_NewLinePending);
}
// Closes the TableSearch table opened above, after the filter fields are rendered.
Write( writer, "\t\t\t\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
// Closes the ColumnRight wrapper: the search actions go in a bottom-aligned cell next to the
// filter table.
if ( showRefreshOnTop )
{
Write( writer, "\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t\t<TD valign=\"bottom\">\r\n\t\t\t\t\t\t\t\t" );
Write( writer, ImageActions.SearchActionsToHtml( dktParameters.GenerateSearch, Instance.Model ) );
Write( writer, "\r\n\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
Write( writer, "\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t</TR>\r\n" );
// Filter tabs get their own row under the attribute filters, holding one hidden DIV per tab
// between the htmTabIni and htmTabFin text blocks.
if ( GlobalWW.HasFilterTabs(dktParameters.LayoutNode ) )
{
	string tabsHeight = "";
	string tabsWidth = "";
	XmlNode tabsNode = dktParameters.LayoutNode.SelectSingleNode("filter/tabs");
	// An empty height defaults to 100 and an empty width defaults to 100%; set values are used as
	// written.
	if ( Global.AttributeValue(tabsNode, "height" ) != "" )
		tabsHeight = Global.AttributeValue(tabsNode, "height" );
	else
		tabsHeight = "100";
	if ( Global.AttributeValue(tabsNode, "width" ) != "" )
		tabsWidth = Global.AttributeValue(tabsNode, "width" );
	else
		tabsWidth = "100%";
Write( writer, "\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, "<table cellpadding=\"0\" cellspacing=\"0\" height=\"" );
Write( writer, tabsHeight );
Write( writer, "\" width=\"" );
Write( writer, tabsWidth );
Write( writer, "\"><tbody>\r\n\t\t\t\t\t\t<TR>\r\n\t\t\t\t\t\t\t<TD width=\"100%\">\r\n\t\t\t\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock( "htmTabIni" ) );
Write( writer, "\r\n" );
// Numbering starts at 1. The first tab gets id PanelName_Tab1 and prefix Tab1_, the second
// PanelName_Tab2 and Tab2_, and so on, in document order.
int tabIndex = 1;
foreach ( XmlNode tabNode in tabsNode.SelectNodes("tab") )
{
	string tabId = dktParameters.PanelName + "_Tab" + tabIndex.ToString().Trim();
	string prefix = "Tab" + tabIndex.ToString().Trim() + "_";
#region
Write( writer, "\t\t\t\t\t\t\t\t" );
Write( writer, "<DIV id=\"" );
Write( writer, tabId );
// Each tab's fields go in a DIV with class InvisibleTable and the tab id computed above.
Write( writer, "\" class=\"InvisibleTable\">\r\n\t\t\t\t\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.BeginTable("","",0,0) );
Write( writer, "\r\n" );
// The tab node itself is the filterAttributes source. The prefix goes in as FormCaption and the
// tab id as the caption, and showRefresh is always false for tabs.
CompileFilterTemplate();
if (m_FilterTemplate != null)
{
	m_FilterTemplate.SetProperty("Instance",Instance);
	m_FilterTemplate.SetProperty("GridElement",GridElement);
	m_FilterTemplate.SetProperty("GridNode",GridNode);
	m_FilterTemplate.SetProperty("IndentLevel",IndentLevel);
	m_FilterTemplate.SetProperty("programName", dktParameters.PanelName);
	m_FilterTemplate.SetProperty("FormCaption", prefix);
	m_FilterTemplate.SetProperty("filterAttributes", tabNode);
	m_FilterTemplate.SetProperty("mainNode", dktParameters.LayoutNode);
	m_FilterTemplate.SetProperty("textBlockCaption", tabId);
	m_FilterTemplate.SetProperty("showRefresh", false);
	m_FilterTemplate.SetProperty("vars", dktParameters.Vars);
	m_FilterTemplate.SetProperty("promptLists", dktParameters.PromptLists);
	m_FilterTemplate.SetProperty("generateSearch", dktParameters.GenerateSearch );
	m_FilterTemplate.SetProperty("KBModel",Instance.Model);
	m_FilterTemplate.Render(Response,ref m_NewLinePending);
}
Write( writer, "\t\t\t\t\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n\t\t\t\t\t\t\t\t" );
Write( writer, "</DIV>\r\n" );
#endregion
tabIndex++;
}
Write( writer, "\t\t\t\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock( "htmTabFin" ) );
Write( writer, "\r\n\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n" );
// Search actions for tabs get their own bottom-aligned cell unless the position is
// TemplatePosition. In that case the WorkWithFilterSearchActions element writes them instead.
if ( GlobalWorkWithConfig.Config.Form("RefreshActionPosition") != "TemplatePosition" )
{
Write( writer, "\t\t\t\t\t\t\t" );
Write( writer, "<TD valign=\"bottom\">\r\n\t\t\t\t\t\t\t\t" );
Write( writer, ImageActions.SearchActionsToHtml( dktParameters.GenerateSearch, Instance.Model ) );
Write( writer, "\r\n\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n" );
}
Write( writer, "\t\t\t\t\t\t" );
Write( writer, "</TR>\r\n\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t</TR>\r\n" );
}
// Closes the outer filter table opened at the start of this element.
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithFilterSeparator 
case TemplateElementType.WorkWithFilterSeparator :
	{
// The separator follows a narrower rule than the filter table: the order choice counts only when
// it is placed at FilterTop, and tabs are checked on MainNode.
if (dktParameters.FilterVariables.Count > 0 || (dktParameters.NeedsOrderChoice && kbSettings.Form.OrderPosition == "FilterTop") || GlobalWW.HasFilterTabs(dktParameters.MainNode ) )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("FilterSeparator", "", kbSettings.ThemeClasses.Separator) );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithFilterSearchActions 
case TemplateElementType.WorkWithFilterSearchActions :
	{
// Search actions go here only with the TemplatePosition setting and only when a filter block has
// content. This mirrors the separator's condition.
if (GlobalWorkWithConfig.Config.Form("RefreshActionPosition") == "TemplatePosition" &&
		(dktParameters.FilterVariables.Count > 0 || 
		(dktParameters.NeedsOrderChoice && kbSettings.Form.OrderPosition == "FilterTop") ||
		GlobalWW.HasFilterTabs(dktParameters.MainNode )) )
{
Write( writer, "\t\t" );
Write( writer, ImageActions.SearchActionsToHtml( dktParameters.GenerateSearch, Instance.Model ) );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithFixedData 
case TemplateElementType.WorkWithFixedData :
	{
// Type and name come from attributes on the current template element, so one template can hold
// several fixed-data spots.
string fixedDataType = dktParameters.TemplateHelper.AttributeValue("FixedDataType");
string fixedDataName = dktParameters.TemplateHelper.AttributeValue("FixedDataName");
XmlNode fixedNode = null;
// Takes the first fixedDataSection whose type matches. For User Defined, the name must match as
// well. For example, type User Defined with name Extra skips User Defined sections with other
// names. Any other type takes its first match whatever the name.
foreach ( XmlNode item in dktParameters.LayoutNode.SelectNodes("fixedData/fixedDataSection") )
{
	if ( Global.AttributeValue(item, "type" ) == fixedDataType )
	{
		if ( fixedDataType == "User Defined" && Global.AttributeValue(item, "name" ) == fixedDataName ) 
		{
			fixedNode = item;
			break;
		}
		if ( fixedDataType != "User Defined" )
		{
			fixedNode = item;
			break;
		}
	}
}
if ( fixedNode != null )
{
// A matching section with no child nodes produces no output.
if ( fixedNode.HasChildNodes )
{
// The caption joins prefix, type and name. Type Header gives FixedDataSectionHeader, while User
// Defined with name Extra gives FixedDataSectionUser DefinedExtra, keeping the space.
if ( fixedDataType != "User Defined" )
	fixedDataName = "";
string formCaption = "FixedDataSection" + fixedDataType + fixedDataName;
Write( writer, "\t\t" );
// The fixed-data template renders inside a maximized table that is closed after it.
Write( writer, PXTForm.BeginTable("", kbSettings.ThemeClasses.MaximizedTable, 0, 0, "none", 0 ) );
Write( writer, "\r\n" );
CompileFixedData();
if (m_FixedData != null)
{
	m_FixedData.SetProperty("Instance",Instance);
	m_FixedData.SetProperty("GridElement",GridElement);
	m_FixedData.SetProperty("GridNode",GridNode);
	m_FixedData.SetProperty("IndentLevel",IndentLevel);
	m_FixedData.SetProperty("FixedAttributesNode", fixedNode);
	m_FixedData.SetProperty("mainNode", dktParameters.LayoutNode);
	m_FixedData.SetProperty("FormCaption", formCaption);
	m_FixedData.SetProperty("ParameterList", dktParameters.ParameterList);
	m_FixedData.SetProperty("promptLists", dktParameters.PromptLists);
	m_FixedData.SetProperty("KBModel",Instance.Model);
	m_FixedData.Render(Response,ref m_NewLinePending);
}
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
}
break;
#endregion
#region WorkWithFixedDataTop 
case TemplateElementType.WorkWithFixedDataTop :
	{
// The top fixed data comes from a single fixed node and uses the caption TopFixedData. Its
// separator element below applies the same null and child-node test.
XmlNode fixedNode = dktParameters.LayoutNode.SelectSingleNode("fixedData/topFixedData");
if ( fixedNode != null )
{
if ( fixedNode.HasChildNodes )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.BeginTable("", kbSettings.ThemeClasses.MaximizedTable, 0, 0, "none", 0 ) );
Write( writer, "\r\n" );
CompileFixedData();
if (m_FixedData != null)
{
	m_FixedData.SetProperty("Instance",Instance);
	m_FixedData.SetProperty("GridElement",GridElement);
	m_FixedData.SetProperty("GridNode",GridNode);
	m_FixedData.SetProperty("IndentLevel",IndentLevel);
	m_FixedData.SetProperty("FixedAttributesNode", fixedNode);
	m_FixedData.SetProperty("mainNode", dktParameters.LayoutNode);
	m_FixedData.SetProperty("FormCaption", "TopFixedData");
	m_FixedData.SetProperty("ParameterList", dktParameters.ParameterList);
	m_FixedData.SetProperty("promptLists", dktParameters.PromptLists);
	m_FixedData.SetProperty("KBModel",Instance.Model);
	m_FixedData.Render(Response,ref m_NewLinePending);
}
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
}
break;
#endregion
#region WorkWithFixedDataTopSeparator 
case TemplateElementType.WorkWithFixedDataTopSeparator :
	{
// The separator appears only when the top fixed data itself is written, checked with the same node
// and the same tests.
XmlNode fixedNode = dktParameters.LayoutNode.SelectSingleNode("fixedData/topFixedData");
if ( fixedNode != null )
{
if ( fixedNode.HasChildNodes )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("TopFixedDataSeparator", "", kbSettings.ThemeClasses.Separator) );
Write( writer, "\r\n" );
}
}
}
break;
#endregion
#region WorkWithImage_PaginationFirst 
case TemplateElementType.WorkWithImage_PaginationFirst :
	{
// Paging images are written only when paging is needed and the paging-buttons setting is exactly
// Template Elements. The next three cases use the same test.
if ( dktParameters.NeedPaging && dktParameters.UsePagingButtons == "Template Elements" )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.PagingFirst.ToHtmlImage() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithImage_PaginationPrevious 
case TemplateElementType.WorkWithImage_PaginationPrevious :
	{
if ( dktParameters.NeedPaging && dktParameters.UsePagingButtons == "Template Elements" )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.PagingPrevious.ToHtmlImage() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithImage_PaginationNext 
case TemplateElementType.WorkWithImage_PaginationNext :
	{
if ( dktParameters.NeedPaging && dktParameters.UsePagingButtons == "Template Elements" )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.PagingNext.ToHtmlImage() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithImage_PaginationLast 
case TemplateElementType.WorkWithImage_PaginationLast :
	{
if ( dktParameters.NeedPaging && dktParameters.UsePagingButtons == "Template Elements" )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.PagingLast.ToHtmlImage() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithPageJump 
case TemplateElementType.WorkWithPageJump :
	{
// Writes a one-row table with a label, the GridPageJump variable and the jump image action.
if ( dktParameters.NeedPaging && dktParameters.AllowPageJump )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.BeginTable("", "", 0, 0, "none", 0 ) );
Write( writer, "\r\n\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("lbvGridPageJump", GlobalWorkWithConfig.Config.Label("PagingPageJump"), Global.LabelClass(dktParameters.MainNode)) );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("GridPageJump") );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, dktParameters.PagingPageJump.ToHtmlImage() );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t</TR>\r\n\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithPageRowsSelector 
case TemplateElementType.WorkWithPageRowsSelector :
	{
// Same layout as the page jump, with the PageRows variable for choosing rows per page.
if ( dktParameters.NeedPaging && dktParameters.AllowPageRowsChange )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.BeginTable("", "", 0, 0, "none", 0 ) );
Write( writer, "\r\n\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("lbvPageRows", GlobalWorkWithConfig.Config.Label("PagingPageRows"), Global.LabelClass(dktParameters.MainNode)) );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("PageRows") );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, dktParameters.PagingPageRows.ToHtmlImage() );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t</TR>\r\n\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithOrderChoice 
case TemplateElementType.WorkWithOrderChoice :
	{
// The order choice goes here only when it is not placed inside the filter table at FilterTop.
if ( dktParameters.NeedsOrderChoice && kbSettings.Form.OrderPosition != "FilterTop")
{
	Dictionary<string, object> orderProps = dktParameters.OrderOptions.OptionCombobox();
Write( writer, "\t\t" );
Write( writer, PXTForm.BeginTable("", "", 0, 0, "none", 0 ) );
Write( writer, "\r\n\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("OrderedText", kbSettings.Labels.OrderedBy, Global.LabelClass(dktParameters.MainNode)) );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t<TD>\r\n\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("OrderedBy", null, null, orderProps) );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t</TR>\r\n\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithFilterAttributes_InsertVariables 
case TemplateElementType.WorkWithFilterAttributes_InsertVariables :
	{
// Runs only when MainNode has an insertVariables child. The filter template gets the categorized
// insert variables, the caption Insert, and both refresh and search turned off.
if ( dktParameters.MainNode.SelectSingleNode("insertVariables") != null )
{
Write( writer, "\t\t" );
Write( writer, "<TABLE cellpadding=\"0\" cellspacing=\"0\">\r\n" );

CompileFilterTemplate();
if (m_FilterTemplate != null)
{
	m_FilterTemplate.SetProperty("Instance",Instance);
	m_FilterTemplate.SetProperty("GridElement",GridElement);
	m_FilterTemplate.SetProperty("GridNode",GridNode);
	m_FilterTemplate.SetProperty("IndentLevel",IndentLevel);
	m_FilterTemplate.SetProperty("filterAttributes", dktParameters.InsertVariablesWithCategory);
	m_FilterTemplate.SetProperty("mainNode", dktParameters.LayoutNode);
	m_FilterTemplate.SetProperty("textBlockCaption", "Insert");
	m_FilterTemplate.SetProperty("showRefresh", false);
	m_FilterTemplate.SetProperty("vars", dktParameters.Vars);
	m_FilterTemplate.SetProperty("promptLists", dktParameters.PromptLists);
	m_FilterTemplate.SetProperty("generateSearch", false);
	m_FilterTemplate.SetProperty("KBModel",Instance.Model);
	m_FilterTemplate.Render(Response,ref m_NewLinePending);
}
Write( writer, "\t\t" );
Write( writer, "</TABLE>\r\n" );
}
}
break;
#endregion
#region TrnModeInsert_ImageAction 
// The transaction-mode image actions are written unconditionally; whatever Modes returns is
// written as-is.
case TemplateElementType.TrnModeInsert_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.TrnModeInsertImageActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeUpdate_ImageAction 
case TemplateElementType.TrnModeUpdate_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.TrnModeUpdateImageActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeDelete_ImageAction 
case TemplateElementType.TrnModeDelete_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.TrnModeDeleteImageActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeDisplay_ImageAction 
case TemplateElementType.TrnModeDisplay_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.TrnModeDisplayImageActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeEdit_ImageAction 
case TemplateElementType.TrnModeEdit_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.EditImageActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeAddSelected_ImageAction 
case TemplateElementType.TrnModeAddSelected_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.AddSelectedActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeAddAll_ImageAction 
case TemplateElementType.TrnModeAddAll_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.AddAllActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeRemoveSelected_ImageAction 
case TemplateElementType.TrnModeRemoveSelected_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.RemoveSelectedActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region TrnModeRemoveAll_ImageAction 
case TemplateElementType.TrnModeRemoveAll_ImageAction :
	{
Write( writer, "\t\t" );
Write( writer, dktParameters.Modes.RemoveAllActionToHtml() );
Write( writer, "\r\n" );
}
break;
#endregion
#region WorkWithGrid_Attributes 
// Main grid: an optional scroll DIV, BeginGrid, then the fixed columns (row number, selection,
// link actions, action combo, BC row state), then one column per layout attribute or variable,
// EndGrid, and the hidden paging and order variables.
case TemplateElementType.WorkWithGrid_Attributes :
	{
string gridOrderExpression = "";
// Read from the current template element; any casing of true turns it on.
bool addToParentGXUIControl = dktParameters.TemplateHelper.AttributeValue("AddToParentGXUIControl").ToLower() == "true";
// With TrnAsBC the grid gets an empty order expression.
if (!dktParameters.TrnAsBC) gridOrderExpression = dktParameters.OrderOptions.GridOrderExpression();
// Scrolling wraps the grid in the htmDivIni and htmDivFin text blocks, written before and after
// it.
if (dktParameters.GridScroll)
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("htmDivIni") );
Write( writer, "\r\n" );
}
Dictionary<string, object> caoGrid = ControlInfo.GetGridCustomProperties(dktParameters.MainNode, dktParameters.LayoutNode, dktParameters.HasMultiRowActionsWithSelectionRows, dktParameters.IsPopup, dktParameters.PanelName, dktParameters.GridName, addToParentGXUIControl, Instance.Model);
// A non-empty gridThemeClass on MainNode overrides the theme's grid class.
string gridClass = Global.AttributeValue(dktParameters.MainNode,"gridThemeClass");
if (gridClass == string.Empty) gridClass = kbSettings.ThemeClasses.Grid;
#region --- $GXI_WF_BG --- <%=dktParameters.GridName%>
Write( writer, "\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.BeginGrid( dktParameters.GridName, gridClass, null, gridOrderExpression, 0, BackColorStyle_Enum.Report, kbSettings.Grid.CellSpacing, kbSettings.Grid.CellPadding, caoGrid) );
Write( writer, "\r\n" );
#endregion
// The row number column exists whenever there is selection or a collection source. Its last
// argument is HasGridRowNumber, so without row numbers that flag is false.
if ( dktParameters.HasGridRowNumber || dktParameters.HasGridSelection || dktParameters.BasedOnCollection )
{
#region --- $GXI_GRIDVAR --- GridRowNumber
Write( writer, "\t\t\t" );
Write( writer, PXTForm.GridVariable("GridRowNumber", GlobalWorkWithConfig.Config.Theme("RowNumberGridAttribute"), "", dktParameters.HasGridRowNumber) );
Write( writer, "\r\n" );
#endregion
}
if ( dktParameters.HasMultiRowActionsWithSelectionRows )
{
// The Selected column uses a checkbox control built with the values 1 and 0.
HtmlControlCheckbox checkbox = new HtmlControlCheckbox("","1","0");
#region --- $GXI_GRIDVAR --- Selected
Write( writer, "\t\t\t" );
Write( writer, PXTForm.GridVariable("Selected", "", "", true, null, checkbox.ToDictionary()) );
Write( writer, "\r\n" );
#endregion
}
// Only link-or-button actions become their own columns; Combo actions go into the single Actions
// combo below.
foreach ( GridAction action in dktParameters.Actions )
{
if ( action.ControlType == ActionGeneral.ControlEnumType.LinkOrButton )
{
Write( writer, "\t\t\t" );
Write( writer, action.ToHtml() );
Write( writer, "\r\n" );
}
}
if (dktParameters.HasTextGridActions)
{
// Without conditional text actions, the combo lists an empty entry with the empty-item text, then
// each Combo action by name and caption. With conditional actions, no values are added here.
HtmlControlCombobox actionControl = new HtmlControlCombobox();
if (!dktParameters.HasTextGridConditionActions) {
	actionControl.ControlValues.Add("", kbSettings.Grid.EmptyActionItemText);
	foreach (GridAction action in dktParameters.Actions)
	{
		if (action.ControlType == ActionGeneral.ControlEnumType.Combo) 
			actionControl.ControlValues.Add(action.Name, action.Caption);
	}
}
#region --- $GXI_GRIDVAR --- Actions
Write( writer, "\t\t\t" );
Write( writer, PXTForm.GridVariable("Actions", kbSettings.ThemeClasses.TextActionGridAttribute, kbSettings.Grid.TitleAction, true, null, actionControl.ToDictionary()) );
Write( writer, "\r\n" );
#endregion
}
// For a transaction used as a business component, the row-state columns are added. RowAlert is
// written without the flag argument that the other five get as false.
if ( dktParameters.TrnAsBC )
{
#region --- $GXI_GRIDVAR --- RowAlert
Write( writer, "\t\t\t" );
Write( writer, PXTForm.GridVariable("RowAlert", null, "") );
Write( writer, "\r\n\t\t\t" );
Write( writer, PXTForm.GridVariable("RowMode", null, "", false) );
Write( writer, "\r\n\t\t\t" );
Write( writer, PXTForm.GridVariable("RowNewId", null, "", false) );
Write( writer, "\r\n\t\t\t" );
Write( writer, PXTForm.GridVariable("RowNewLotId", null, "", false) );
Write( writer, "\r\n\t\t\t" );
Write( writer, PXTForm.GridVariable("RowNewLotOrd", null, "", false) );
Write( writer, "\r\n\t\t\t" );
Write( writer, PXTForm.GridVariable("RowErrorMessage", null, "", false) );
Write( writer, "\r\n" );
#endregion
// Adds one column named after each primary-key attribute of the transaction's root level, with
// ReadOnly appended; for CustomerId that is CustomerIdReadOnly.
foreach ( TransactionAttribute key in dktParameters.Transaction.Structure.Root.PrimaryKey )
	{
#region --- $GXI_GRIDVAR --- 
Write( writer, "\t\t\t" );
Write( writer, PXTForm.GridVariable(key.Name + "ReadOnly", null, "", false) );
Write( writer, "\r\n" );
#endregion
}
}
// Always false in this method; passed to every column writer below.
bool notEditable=false; 
// Every child of attributes becomes a column in document order. After each one, its prompt list
// HTML is written. A node that is not attribute, variable or variableReference throws
// PatternApplicationException.
foreach ( XmlNode parameter in dktParameters.LayoutNode.SelectNodes("attributes/*") )
{
	if ( parameter.Name == "attribute" )
	{
		if (dktParameters.TrnAsBC)
		{
#region --- $GXI_ATTGRI_BC ---
Write( writer, "\t\t\t" );
// In BC mode, attributes are written as variables named after the node with Grid appended.
Write( writer, ControlInfo.AttributeInWebpanelGridAsVariable(parameter, Global.NodeName(parameter) + "Grid", notEditable, false) );
Write( writer, "\r\n" );
#endregion
}
else
{
			// Applies when tooltipText is non-empty and visible is true in any case. It writes an
			// extra column named after the node with _TTpTxt appended. Then visible on the shared
			// layout node is set to false, so the main column is written hidden, and it is set
			// back afterwards.
			bool hasTooltip = Global.AttributeValue(parameter, "tooltipText") != string.Empty && Global.AttributeValue(parameter, "visible").ToLower() == "true";
			if (hasTooltip)
			{
#region --- $GXI_ATTGRI ---
Write( writer, "\t\t\t" );
Write( writer, ControlInfo.AttributeInWebpanelGridAsVariable(parameter, Global.NodeName(parameter) + "_TTpTxt", notEditable) );
Write( writer, "\r\n" );
#endregion
XmlAttribute nodeAttributeVisible = parameter.Attributes["visible"];
				nodeAttributeVisible.Value = "false";
			}
#region --- $GXI_ATTGRI ---
Write( writer, "\t\t\t" );
Write( writer, ControlInfo.AttributeInWebpanelGrid(parameter, notEditable, Instance.Model) );
Write( writer, "\r\n" );
#endregion
if (hasTooltip)
			{
				// Restores the attribute as lowercase true, whatever casing it had before, so
				// later reads of this layout node see it as visible.
				XmlAttribute nodeAttributeVisible = parameter.Attributes["visible"];
				nodeAttributeVisible.Value = "true";
			}
		}
	}
	else if ( parameter.Name == "variable" || parameter.Name == "variableReference" )
	{
			// For variables the tooltip column also requires readOnly to be true; editable
			// variables keep a single visible column.
			bool hasTooltip = Global.AttributeValue(parameter, "tooltipText") != string.Empty && 
								Global.AttributeValue(parameter, "visible").ToLower() == "true" &&
								Global.AttributeValue(parameter, "readOnly").ToLower() == "true";
			if (hasTooltip)
			{
#region --- $GXI_VARGRI --- <%=ControlInfo.VariableInWebpanelGrid(parameter, Global.NodeName(parameter) + "_TTpTxt", notEditable)%>
Write( writer, "\t\t\t" );
Write( writer, ControlInfo.VariableInWebpanelGrid(parameter, Global.NodeName(parameter) + "_TTpTxt", notEditable) );
Write( writer, "\r\n" );
#endregion
// Same temporary hiding as for attributes: the shared node is changed for the one call that
// follows, then restored to true.
XmlAttribute nodeAttributeVisible = parameter.Attributes["visible"];
				nodeAttributeVisible.Value = "false";
			}
#region --- $GXI_VARGRI --- <%=ControlInfo.VariableInWebpanelGrid(parameter, notEditable)%>
Write( writer, "\t\t\t" );
Write( writer, ControlInfo.VariableInWebpanelGrid(parameter, notEditable) );
Write( writer, "\r\n" );
#endregion
if (hasTooltip)
			{
				XmlAttribute nodeAttributeVisible = parameter.Attributes["visible"];
				nodeAttributeVisible.Value = "true";
			}
	}
	else
	{
		// Stops generation for any unexpected child element under attributes.
		throw new PatternApplicationException("UnexpecteddktParameters.MainNode type: " + parameter.Name);
	}
#region --- $GXI_PROMPT_WEB --- <%=dktParameters.PromptLists.ToHtmlGrid(parameter)%>
// Runs for both attributes and variables, after the column and any tooltip handling.
Write( writer, "\t\t\t" );
Write( writer, dktParameters.PromptLists.ToHtmlGrid(parameter) );
Write( writer, "\r\n" );
#endregion
}
#region --- $GXI_WF_EG ---
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndGrid() );
Write( writer, "\r\n" );
#endregion
// Hidden form variables written after the grid: CurrentPage and GridPages when paging is needed,
// OrderSelected when the grid has an order.
if ( dktParameters.NeedPaging )
{
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("CurrentPage") );
Write( writer, "\r\n\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("GridPages") );
Write( writer, "\r\n" );
}
if ( dktParameters.HasOrder )
{
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("OrderSelected") );
Write( writer, "\r\n" );
}
// Closes the scroll DIV opened before BeginGrid.
if ( dktParameters.GridScroll )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("htmDivFin") );
Write( writer, "\t\t\t\t\t\t\t\r\n" );
}
}
break;
#endregion
#region WorkWithGridSelected_Attributes 
case TemplateElementType.WorkWithGridSelected_Attributes :
	{
// The selected grid of the two-pane dialog exists only with that flag. Its ids got the panel
// prefix at the start only under the same flag.
if ( dktParameters.UseTwoPaneDialog )
{
bool addToParentGXUIControl = dktParameters.TemplateHelper.AttributeValue("AddToParentGXUIControl").ToLower() == "true";
if (dktParameters.GridScroll)
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("htmDivSelectedIni") );
Write( writer, "\r\n" );
}
// Custom properties are computed with the same arguments as the main grid, including GridName,
// even though the grid is named GridSelectedName.
Dictionary<string, object> caoGrid = ControlInfo.GetGridCustomProperties(dktParameters.MainNode, dktParameters.LayoutNode, dktParameters.HasMultiRowActionsWithSelectionRows, dktParameters.IsPopup, dktParameters.PanelName, dktParameters.GridName, addToParentGXUIControl, Instance.Model);
string gridClass = Global.AttributeValue(dktParameters.MainNode,"gridThemeClass");
if (gridClass == string.Empty) gridClass = kbSettings.ThemeClasses.Grid;
#region --- $GXI_WF_BG --- <%=dktParameters.GridSelectedName%>
Write( writer, "\t\t\t" );
// The selected grid has no order expression.
Write( writer, Artech.Genexus.Common.Helpers.WebForm.BeginGrid( dktParameters.GridSelectedName, gridClass, null, "", 0, BackColorStyle_Enum.Report, kbSettings.Grid.CellSpacing, kbSettings.Grid.CellPadding, caoGrid) );
Write( writer, "\r\n" );
#endregion
// Unlike the main grid, the row number column here depends only on HasGridRowNumber.
if ( dktParameters.HasGridRowNumber )
{
#region --- $GXI_GRIDVAR --- GridRowNumberSelected
Write( writer, "\t\t\t" );
Write( writer, PXTForm.GridVariable("GridRowNumberSelected", GlobalWorkWithConfig.Config.Theme("RowNumberGridAttribute"), "", dktParameters.HasGridRowNumber) );
Write( writer, "\r\n" );
#endregion
}
// The selection checkbox is always present in the selected grid.
HtmlControlCheckbox checkbox = new HtmlControlCheckbox("","1","0");
#region --- $GXI_GRIDVAR --- SelectedSelected
Write( writer, "\t\t\t" );
Write( writer, PXTForm.GridVariable("SelectedSelected", "", "", true, null, checkbox.ToDictionary()) );
Write( writer, "\r\n" );
#endregion
// Columns get the node name with Selected appended. Only attribute and variable nodes are
// accepted, so a variableReference node, which the main grid accepts, throws here.
foreach ( XmlNode parameter in dktParameters.LayoutNode.SelectNodes("attributes/*") )
{
	if ( parameter.Name == "attribute" )
	{
		string actionSelectedName = Global.NodeName( parameter ) + "Selected";
#region --- $GXI_ATTGRI --- <%= ControlInfo.AttributeInWebpanelGridAsVariable(parameter,actionSelectedName)%>
Write( writer, "\t\t\t" );
Write( writer, ControlInfo.AttributeInWebpanelGridAsVariable(parameter,actionSelectedName) );
Write( writer, "\r\n" );
#endregion
}
	else if ( parameter.Name == "variable" )
	{
		string actionSelectedName = Global.NodeName( parameter ) + "Selected";
#region --- $GXI_VARGRI --- <%= ControlInfo.VariableInWebpanelGrid(parameter,actionSelectedName)%>
Write( writer, "\t\t\t" );
Write( writer, ControlInfo.VariableInWebpanelGrid(parameter,actionSelectedName) );
Write( writer, "\r\n" );
#endregion
}
	else
	{
		throw new PatternApplicationException("UnexpecteddktParameters.MainNode type: " + parameter.Name);
	}
}
#region --- $GXI_WF_EG ---
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndGrid() );
Write( writer, "\r\n" );
#endregion
if ( dktParameters.GridScroll )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("htmDivSelectedFin") );
Write( writer, "\t\t\t\t\t\t\t\r\n" );
}
}
}
break;
#endregion
#region WorkWithGridSeparator 
case TemplateElementType.WorkWithGridSeparator :
	{
// ShowProgramName is compared as the exact string true, so other casings hide the separator unless
// bottom buttons exist.
if ( dktParameters.ShowProgramName == "true" || dktParameters.BottomActionButtons.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("GridSpaceSeparator", "", kbSettings.ThemeClasses.Separator) );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithImage_PaginationPagesNumberer 
case TemplateElementType.WorkWithImage_PaginationPagesNumberer :
	{
// Writes nested tables with label and value text blocks for the current page and the total pages.
// The values are the literals CurrentPage and Pages, styled with the paging status theme classes.
if ( dktParameters.ShowPagingStatus )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.BeginTable("", "", 0, 0, "none", 0 ) );
Write( writer, "\r\n\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t<TD align=\"right\">\r\n\t\t\t\t\t" );
Write( writer, PXTForm.BeginTable("", "", 0, 0, "none", 0 ) );
Write( writer, "\r\n\t\t\t\t\t\t" );
Write( writer, "<TR>\r\n\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("lblGridPage", GlobalWorkWithConfig.Config.Label("PagingCurrentPage"), GlobalWorkWithConfig.Config.Theme("PagingStatusLabel")) );
Write( writer, "\r\n\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("txtGridPage", "CurrentPage", GlobalWorkWithConfig.Config.Theme("PagingStatusText")) );
Write( writer, "\r\n\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("lblGridPages", GlobalWorkWithConfig.Config.Label("PagingTotalPages"), GlobalWorkWithConfig.Config.Theme("PagingStatusLabel")) );
Write( writer, "\r\n\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t" );
Write( writer, PXTForm.TextBlock("txtGridPages", "Pages", GlobalWorkWithConfig.Config.Theme("PagingStatusText")) );
Write( writer, "\r\n\t\t\t\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n\t\t\t\t" );
Write( writer, "</TD>\r\n\t\t\t</TR>\r\n\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithFixedDataBottom 
case TemplateElementType.WorkWithFixedDataBottom :
	{
// The bottom fixed data works like the top section, with the bottomFixedData node and the caption
// BottomFixedData.
XmlNode fixedNode = dktParameters.LayoutNode.SelectSingleNode("fixedData/bottomFixedData");
if ( fixedNode != null )
{
if ( fixedNode.HasChildNodes )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.BeginTable("", kbSettings.ThemeClasses.MaximizedTable, 0, 0, "none", 0 ) );
Write( writer, "\r\n" );
CompileFixedData();
if (m_FixedData != null)
{
	m_FixedData.SetProperty("Instance",Instance);
	m_FixedData.SetProperty("GridElement",GridElement);
	m_FixedData.SetProperty("GridNode",GridNode);
	m_FixedData.SetProperty("IndentLevel",IndentLevel);
	m_FixedData.SetProperty("FixedAttributesNode", fixedNode);
	m_FixedData.SetProperty("mainNode", dktParameters.LayoutNode);
	m_FixedData.SetProperty("FormCaption", "BottomFixedData");
	m_FixedData.SetProperty("ParameterList", dktParameters.ParameterList);
	m_FixedData.SetProperty("promptLists", dktParameters.PromptLists);
	m_FixedData.SetProperty("KBModel",Instance.Model);
	m_FixedData.Render(Response,ref m_NewLinePending);
}
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.EndTable() );
Write( writer, "\r\n" );
}
}
}
break;
#endregion
#region WorkWithProgramName 
case TemplateElementType.WorkWithProgramName :
	{
// Exact-case comparison, the same as for the grid separator.
if ( dktParameters.ShowProgramName == "true" )
{
Write( writer, "\t\t" );
Write( writer, PXTForm.TextBlock("txtPgmName", dktParameters.PanelName, kbSettings.ThemeClasses.PgmName ) );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithBottomActionButtons 
case TemplateElementType.WorkWithBottomActionButtons :
	{
if ( dktParameters.BottomActionButtons.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.BottomActionButtons.ToHtml() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region ActionEvents 
case TemplateElementType.ActionEvents :
	{
// The combo action events are written only when at least one exists.
if ( dktParameters.CombosActions.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.CombosActions.ToHtml() );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithBottomActionButtons_Enter 
case TemplateElementType.WorkWithBottomActionButtons_Enter :
	{
// The next three elements write only the bottom button selected by the key passed to ToHtml.
if ( dktParameters.BottomActionButtons.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.BottomActionButtons.ToHtml("Enter") );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithBottomActionButtons_Cancel 
case TemplateElementType.WorkWithBottomActionButtons_Cancel :
	{
if ( dktParameters.BottomActionButtons.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.BottomActionButtons.ToHtml("Cancel") );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithBottomActionButtons_Add_Lines 
case TemplateElementType.WorkWithBottomActionButtons_Add_Lines :
	{
if ( dktParameters.BottomActionButtons.Count > 0 )
{
Write( writer, "\t\t" );
Write( writer, dktParameters.BottomActionButtons.ToHtml("AddLines") );
Write( writer, "\r\n" );
}
}
break;
#endregion
#region WorkWithErrorViewer 
case TemplateElementType.WorkWithErrorViewer :
	{
// The error viewer is always written, with the control name ctlError.
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.ErrorViewer("ctlError") );
Write( writer, "\r\n" );
}
break;
#endregion
}
// Advances to the next element. This call is what ends the loop once WebFormEnd is returned.
webFormResult = dktParameters.TemplateHelper.NextWebFormElement();
}
// Writes the template text after the last element, which would otherwise be lost when the loop
// exits.
Write( writer, webFormResult.HtmlPrevious );
Write( writer, "\r\n" );

// The javascript form gets only IndentLevel, none of the grid properties.
CompileJavascriptForm();
if (m_JavascriptForm != null)
{
	m_JavascriptForm.SetProperty("IndentLevel",IndentLevel);
	m_JavascriptForm.Render(Response,ref m_NewLinePending);
}
// Post-code for every action collection, the mode actions and the confirms is always written, each
// followed by a newline.
Write( writer, dktParameters.TopActionButtons.PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.BottomActionButtons.PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.ImageActions.PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.FixedActionButtons.PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.FixedImageActions.PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.Modes.TrnModesToImageActions().PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.CombosActions.PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.AllActionEvents.PostCodeToHtml() );
Write( writer, "\r\n" );
Write( writer, dktParameters.Confirms.ToHtml() );
Write( writer, "\r\n" );
// BC mode adds the hidden MainMode, RowsInserted and RowsLotInserted variables. With refresh on
// lost focus it also adds a hidden button bound to TrnAsBCRefresh.
if ( dktParameters.TrnAsBC )
{
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("MainMode") );
Write( writer, "\r\n\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("RowsInserted") );
Write( writer, "\r\n\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("RowsLotInserted") );
Write( writer, "\r\n" );
if ( dktParameters.RefreshOnLostFocus )
{
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Button("btnTrmAsBCRefresh", "InvisibleButton", "", "TrnAsBCRefresh") );
Write( writer, "\r\n" );
}
}
else
{
// A parameter is written as a form attribute when it is an attribute not shown in the grid, or
// when it is not instanced. For example, an instanced attribute already in the grid is skipped,
// while a variable that is not instanced is written.
for ( int i = 0; i < dktParameters.ParameterList.Count; i++ )
		{
	if ((!Global.IsVariable(dktParameters.ParameterList[i]) && !GlobalWW.GridWebForm.AttributePresentInGrid( dktParameters.ParameterList[i], dktParameters.MainNode ) ) || !dktParameters.ParameterList.IsInstanced( i ))
			{
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Attribute(dktParameters.ParameterList[i]) );
Write( writer, "\r\n" );
}
}
}
// The RowSelected variable is written only when the grid has a row-selected control.
if ( dktParameters.HasRowSelectedControl )
{
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("RowSelected") );
Write( writer, "\r\n" );
}
// When the grid load is forced and the selected variable is not initialized, a hidden
// ReloadSelected combo is added. Its only value is False.
if ( dktParameters.ForceGridLoad && !dktParameters.InitializeSelectedVariable )
{
HtmlControlCombobox actionControl = new HtmlControlCombobox();
actionControl.ControlValues.Add("False","False");
Dictionary<string,object> properties = new Dictionary<string,object>();
actionControl.AddToDictionary(properties);
#region --- $GXI_WF_VAR ---
Write( writer, "\t\t" );
Write( writer, Artech.Genexus.Common.Helpers.WebForm.Variable("ReloadSelected", "InvisibleAttribute", null, properties) );
Write( writer, "\r\n" );
#endregion
}
// Shared javascripts are added for every object type except HTML documents and report web panels.
if ( dktParameters.Type != Global.ObjType.HtmlDocument && dktParameters.Type != Global.ObjType.ReportWebPanel )
{
Write( writer, PXTForm.Javascripts() );
Write( writer, "\r\n" );

}
#region --- $GXI_WF_Close ---
// Closes the body, the CDATA section, Source and Part opened at the start, so the output is
// complete XML.
Write( writer, "</BODY>]]>\r\n\t</Source>\r\n</Part>" );
#endregion
}

		/// <summary>
		/// No resources are held, so there is nothing to release.
		/// </summary>
		public virtual void DisposeDomain()
		{

		}

		/// <summary>
		/// Used by the field initializer and by CreateEmptyPropertiesTable. It declares the three
		/// keys the typed properties read, with empty description strings.
		/// </summary>
		private static PropertyTable CreatePropertiesTable()
		{
			PropertyTable objProperties = new PropertyTable();

			PropertySpec objPropertySpec;
			
			objPropertySpec=new PropertySpec("Instance",typeof(PXWorkWithInstance),"","");
			objProperties.Properties.Add(objPropertySpec);

			objPropertySpec=new PropertySpec("GridElement",typeof(UGridElement),"","");
			objProperties.Properties.Add(objPropertySpec);

			objPropertySpec=new PropertySpec("GridNode",typeof(System.Xml.XmlNode),"","");
			objProperties.Properties.Add(objPropertySpec);

			return objProperties;
		}
	}
}
