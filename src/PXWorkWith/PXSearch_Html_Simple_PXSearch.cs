/*
 * Turns an XML description of a filter form into nested HTML table markup. RenderCode walks the
 * child nodes of filterAttributes and writes one table row per node, choosing the layout by node
 * name: row, label, columns, rectangle, commanderForms, or a single attribute or variable field.
 * Nested containers are each rendered by a fresh FilterTemplate: each column, each rectangle, and
 * each form under commanderForms. That child gets this instance's settings and a derived caption
 * through SetProperty, then renders into the inherited Response. All settings live in one
 * PropertyTable keyed by name, so the typed properties and SetProperty reach the same values.
 * While rendering, the code also writes descriptionId and formCaption attributes back into the XML
 * nodes it visits.
 */
namespace Artech.TemplateEngine
{
    using System;
    using System.IO;
    using System.Xml;
    using System.ComponentModel;
    using System.Collections.Generic;
    using PuntoExe.Patterns.PXTools.Helper;
    using PuntoExe.Patterns.PXWorkWith.Helpers;
    using Artech.Helper;
    using Artech.Architecture.Common.Objects;
    using WebForm = Artech.Genexus.Common.Helpers.WebForm;
    
    /// <summary>
    /// Renders a filter form and, recursively, fresh copies of itself for nested containers. It
    /// also exposes template metadata through the directory, language, description and
    /// target-language properties.
    /// </summary>
    [Serializable()]
    public class FilterTemplate : Template, ITemplateInterface, ITemplateInfoInterface
    {
        
        /// <summary>
        /// Child template recreated at the start of every nested render and used only until its
        /// Render returns, so a value left from an earlier call is never read.
        /// </summary>
        protected Template m_FilterTemplate;
        
        /// <summary>
        /// Each instance builds its own table when constructed. The keys registered in
        /// CreatePropertiesTable are the names the typed properties below and the SetProperty calls
        /// on a child template must use.
        /// </summary>
        protected PropertyTable m_Properties = CreatePropertiesTable();
        
        public FilterTemplate()
        {
        }
        
        /// <summary>
        /// Backed by a static field, so setting it on any instance changes the value every
        /// FilterTemplate returns; LanguageString, Description and TargetLanguage work the same
        /// way.
        /// </summary>
        public virtual string DirectoryName
        {
            get { return myDirectoryName; }
            set { myDirectoryName = value; }
        }
        
        public virtual string LanguageString
        {
            get { return myLanguageString; }
            set { myLanguageString = value; }
        }
        
        public virtual string Description
        {
            get { return myDescription; }
            set { myDescription = value; }
        }
        
        public virtual string TargetLanguage
        {
            get { return myTargetLanguage; }
            set { myTargetLanguage = value; }
        }
        
        /// <summary>
        /// Assigning a new table swaps every typed property value at once, because each typed
        /// property below reads and writes through this table by key.
        /// </summary>
        public virtual PropertyTable PropertiesObject
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }
        
        /// <summary>
        /// Node whose child nodes are the rows to render; when it is null RenderCode returns before
        /// writing anything.
        /// </summary>
        [Description("")]
        public virtual XmlNode filterAttributes
        {
            get { return (XmlNode)m_Properties["filterAttributes"]; }
            set { m_Properties["filterAttributes"] = value; }
        }
        
        /// <summary>
        /// Context node handed to the Global class helpers and ControlInfo when choosing cell and
        /// label classes and building field controls; it is never walked for rows itself.
        /// </summary>
        [Description("")]
        public virtual XmlNode mainNode
        {
            get { return (XmlNode)m_Properties["mainNode"]; }
            set { m_Properties["mainNode"] = value; }
        }
        
        /// <summary>
        /// Prefix for generated text block names and for the captions given to nested containers.
        /// It starts as an empty string, so the concatenations that build names never meet null.
        /// </summary>
        [Description("")]
        public virtual string FormCaption
        {
            get { return (string)m_Properties["FormCaption"]; }
            set { m_Properties["FormCaption"] = value; }
        }
        
        /// <summary>
        /// When true, search action buttons are added to the last row. RenderFilterTemplate always
        /// sets it false on a child, so only the outermost level can show them.
        /// </summary>
        [Description("")]
        public virtual bool showRefresh
        {
            get { return (bool)m_Properties["showRefresh"]; }
            set { m_Properties["showRefresh"] = value; }
        }
        
        /// <summary>
        /// Passed unchanged to every nested template.
        /// </summary>
        [Description("")]
        public virtual ObjectVariables vars
        {
            get { return (ObjectVariables)m_Properties["vars"]; }
            set { m_Properties["vars"] = value; }
        }
        
        /// <summary>
        /// Prefix for HTML ids such as the first-label cell, the commanderForms cell and the form
        /// DIVs; it defaults to an empty string.
        /// </summary>
        [Description("")]
        public virtual string programName
        {
            get { return (string)m_Properties["programName"]; }
            set { m_Properties["programName"] = value; }
        }
        
        /// <summary>
        /// Consulted for each field node. When it reports a prompt, the control and the HTML from
        /// ToHtml are laid out side by side in a one-row table.
        /// </summary>
        [Description("")]
        public virtual PromptLists promptLists
        {
            get { return (PromptLists)m_Properties["promptLists"]; }
            set { m_Properties["promptLists"] = value; }
        }
        
        /// <summary>
        /// Passed to ImageActions.SearchActionsToHtml and to every nested template.
        /// </summary>
        [Description("")]
        public virtual bool generateSearch
        {
            get { return (bool)m_Properties["generateSearch"]; }
            set { m_Properties["generateSearch"] = value; }
        }
        
        /// <summary>
        /// Passed to ControlInfo when building controls, to the search actions and to nested
        /// templates.
        /// </summary>
        [Description("")]
        public virtual KBModel KBModel
        {
            get { return (KBModel)m_Properties["KBModel"]; }
            set { m_Properties["KBModel"] = value; }
        }
        
        /// <summary>
        /// Replaces the table with a freshly built one, dropping all values. FormCaption and
        /// programName come back as empty strings; the other keys are given no value.
        /// </summary>
        public virtual void CreateEmptyPropertiesTable()
        {
            m_Properties = CreatePropertiesTable();
        }
        
        private void CompileFilterTemplate()
        {
            m_FilterTemplate = new FilterTemplate();
        }
        
        /// <summary>
        /// Renders one container node as a complete nested filter form. The child template receives
        /// this instance's indent level, variables, prompt lists, search flag and model, plus the
        /// given node as its rows and the given caption, with showRefresh forced off. programName
        /// is copied only when setProgramName is true, which only the commanderForms branches pass.
        /// Columns and rectangles therefore leave the child with its default empty programName, so
        /// ids built inside them start with "_".
        /// </summary>
        private void RenderFilterTemplate(XmlNode filterNode, string caption, bool setProgramName)
        {
            CompileFilterTemplate();
            if (m_FilterTemplate != null)
            {
                m_FilterTemplate.SetProperty("IndentLevel", IndentLevel);
                if (setProgramName)
                    m_FilterTemplate.SetProperty("programName", programName);
                m_FilterTemplate.SetProperty("filterAttributes", filterNode);
                m_FilterTemplate.SetProperty("FormCaption", caption);
                m_FilterTemplate.SetProperty("showRefresh", false);
                m_FilterTemplate.SetProperty("vars", vars);
                m_FilterTemplate.SetProperty("promptLists", promptLists);
                m_FilterTemplate.SetProperty("generateSearch", generateSearch);
                m_FilterTemplate.SetProperty("KBModel", KBModel);
                // Output goes to the inherited Response, not to the writer given to RenderCode.
                // The pending-newline flag is passed by reference, so the child's final state
                // carries back into this template.
                m_FilterTemplate.Render(Response, ref m_NewLinePending);
            }
        }
        
        /// <summary>
        /// Writes one TR per child of filterAttributes, in document order, choosing markup by node
        /// name. Any name not handled explicitly is treated as a single field with a label cell and
        /// a control cell. The label, column and rectangle counters are local, so names restart on
        /// each call, but they are shared across all rows of that call. For example, two columns
        /// nodes with two columns each give captions ending Col1, Col2, Col3 and Col4.
        /// </summary>
        public virtual void RenderCode(TextWriter writer)
        {
            if (filterAttributes == null)
                return;
            
            // These counters start at 1 because they are appended straight to generated names.
            // rowIndex starts at 0 so it can be compared with the last child index and used to
            // suffix category text names.
            int labelIndex = 1;
            int rowIndex = 0;
            int columnIndex = 1;
            int rectangleIndex = 1;
            // Helper built over the filter node; it supplies each row's outer span and decides
            // whether a row's children line up with outer columns.
            ColumnsDependant columnsDependant = new ColumnsDependant(filterAttributes, filterAttributes);
            // Only the first rendered row's leading cell carries this id; for example, programName
            // P and FormCaption F give id="P_FFirstLabelCell". The id is cleared once each row is
            // finished.
            string firstLabelCellId = " id=\"" + programName + "_" + FormCaption + "FirstLabelCell\"";
            
            foreach (XmlNode node in filterAttributes.ChildNodes)
            {
                string colSpan = "";
                // Outer span of this row's cell; a span of 1 or less yields no colspan attribute.
                int span = columnsDependant.TabularDataColSpan(node);
                if (span > 1)
                    colSpan = " colspan=\"" + span.ToString() + "\"";
                // Compared with the count of all child nodes; search actions are attached only
                // where this is true and showRefresh is on.
                bool isLastRow = rowIndex == filterAttributes.ChildNodes.Count - 1;
                Write(writer, "\t\t\t\t");
                Write(writer, "<TR>\r\n");
                
                // A row node writes an optional category caption, then a leading label cell for
                // the first child, then each child in its own cell. Those cells go straight into
                // the outer row when the row is column-dependant, or inside a nested one-row table
                // otherwise.
                if (node.Name == "row")
                {
                    bool isColumnDependant = columnsDependant.IsColumnDependant(node);
                    // A described row gets a category caption cell first. When the row also has
                    // children, the TR is closed and reopened so its fields start on a fresh row.
                    if (Global.NodeDescription(node) != string.Empty)
                    {
                        Write(writer, "\t\t\t\t\t");
                        Write(writer, "<TD ");
                        Write(writer, colSpan);
                        Write(writer, " ");
                        Write(writer, "class=\"");
                        Write(writer, Global.CategoryCellClass(node, mainNode));
                        Write(writer, "\">\r\n\t\t\t\t\t\t");
                        // Category text names end in the row position, e.g. FormCaption F at
                        // rowIndex 2 gives FCategoryText2.
                        Write(writer, PXTForm.TextBlock(FormCaption + "CategoryText" + rowIndex.ToString(), Global.NodeDescription(node), Global.CategoryClass(node)));
                        Write(writer, "\r\n\t\t\t\t\t");
                        Write(writer, "</TD>\r\n");
                        if (node.ChildNodes.Count > 0)
                        {
                            Write(writer, "\t\t\t\t");
                            Write(writer, "</TR>\r\n\t\t\t\t<TR>\r\n");
                        }
                    }
                    if (node.ChildNodes.Count > 0)
                    {
                        // The first child's description fills the leading label cell, which is why
                        // children in position 0 skip their own description further down.
                        if (Global.NodeDescription(node.FirstChild) != string.Empty)
                        {
                            string description = Global.NodeDescription(node.FirstChild);
                            string labelClass;
                            string textBlockName;
                            // An unnamed label gets a counter-based name and advances the counter,
                            // e.g. FormCaption F with labelIndex 1 gives LabelTextF1. Named labels
                            // and all other node types use Global.TextBlockName.
                            if (node.FirstChild.Name == "label" && Global.NodeName(node.FirstChild) == string.Empty)
                            {
                                textBlockName = "LabelText" + FormCaption + labelIndex.ToString();
                                labelClass = Global.LabelClass(node.FirstChild, mainNode);
                                labelIndex++;
                            }
                            else
                            {
                                textBlockName = Global.TextBlockName(node.FirstChild);
                                labelClass = Global.LabelClass(null, node.FirstChild, mainNode);
                            }
                            // Stores on the XML node the name of the text block written for its
                            // description, so the node carries that name after rendering.
                            XmlAttribute descriptionId = node.FirstChild.OwnerDocument.CreateAttribute("descriptionId");
                            node.FirstChild.Attributes.Append(descriptionId);
                            descriptionId.Value = textBlockName;
                            Write(writer, "\t\t\t\t\t");
                            Write(writer, "<TD ");
                            Write(writer, firstLabelCellId);
                            Write(writer, " ");
                            Write(writer, "class=\"");
                            Write(writer, Global.LabelCellClass(node.FirstChild, filterAttributes));
                            Write(writer, "\">\r\n\t\t\t\t\t\t");
                            Write(writer, PXTForm.TextBlock(textBlockName, description, labelClass));
                            Write(writer, "\r\n");
                        }
                        else
                        {
                            // Without a description the leading cell is still written, empty, so
                            // every row keeps the same cell layout.
                            Write(writer, "\t\t\t\t\t");
                            Write(writer, "<TD ");
                            Write(writer, firstLabelCellId);
                            Write(writer, " ");
                            Write(writer, "class=\"");
                            Write(writer, GlobalWorkWithConfig.Config.Theme("DataFormCellLabel"));
                            Write(writer, "\">\r\n");
                        }
                        Write(writer, "\t\t\t\t\t");
                        Write(writer, "</TD>\r\n");
                        // When the row is not column-dependant, the leading label cell has already
                        // used one column. The remaining span goes to a single cell holding a
                        // nested table: span 3 becomes colspan="2", and span 2 becomes no colspan.
                        if (!isColumnDependant)
                        {
                            span--;
                            if (span > 1)
                                colSpan = " colspan=\"" + span.ToString() + "\"";
                            else
                                colSpan = "";
                            Write(writer, "\t\t\t\t\t");
                            Write(writer, "<TD ");
                            Write(writer, colSpan);
                            Write(writer, ">\r\n\t\t\t\t\t\t");
                            Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
                            Write(writer, "\r\n\t\t\t\t\t\t\t");
                            Write(writer, "<TR>\r\n");
                        }
                        
                        int childIndex = 0;
                        foreach (XmlNode child in node)
                        {
                            // A child gets its own cell unless it is a label in first position,
                            // whose text is already in the leading cell. If the second child is
                            // also a label, every child gets a cell, the first one included.
                            bool openCell = !(child.Name == "label" && childIndex == 0) || (node.ChildNodes.Count > 1 && node.ChildNodes[1].Name == "label");
                            colSpan = "";
                            span = 1;
                            // Column-dependant children take the number of outer columns the
                            // helper assigns to each; otherwise each child has span 1 and no
                            // colspan.
                            if (isColumnDependant)
                                span = columnsDependant.ColumnsDependantUsed(child);
                            if (span > 1)
                                colSpan = " colspan=\"" + span.ToString() + "\"";
                            if (openCell)
                            {
                                // A labelled child after the first opens a label-class cell. The
                                // description written further down then closes that cell and opens
                                // the attribute cell.
                                if (Global.HasLabel(child) && childIndex != 0)
                                {
                                    Write(writer, "\t\t\t\t\t\t\t\t");
                                    Write(writer, "<TD class=\"");
                                    Write(writer, Global.LabelCellClass(child, mainNode));
                                    Write(writer, "\">\r\n");
                                }
                                else
                                {
                                    Write(writer, "\t\t\t\t\t\t\t\t");
                                    Write(writer, "<TD ");
                                    Write(writer, colSpan);
                                    Write(writer, " ");
                                    Write(writer, "class=\"");
                                    Write(writer, Global.AttributeCellClass(child, mainNode));
                                    Write(writer, "\">\r\n");
                                }
                            }
                            if (child.Name == "label")
                            {
                                // A label in first position writes nothing here, because its text
                                // already went into the leading cell.
                                if (childIndex != 0)
                                {
                                    string textBlockName;
                                    if (Global.NodeName(child) == string.Empty)
                                    {
                                        textBlockName = "LabelText" + FormCaption + labelIndex.ToString();
                                        labelIndex++;
                                    }
                                    else
                                        textBlockName = Global.TextBlockName(child);
                                    string labelClass = Global.LabelClass(child, mainNode);
                                    Write(writer, "\t\t\t\t\t\t\t");
                                    Write(writer, PXTForm.TextBlock(textBlockName, Global.NodeDescription(child), labelClass));
                                    Write(writer, "\r\n");
                                }
                            }
                            else if (child.Name == "commanderForms")
                            {
                                // Each form under this node is wrapped in a DIV whose id is
                                // programName, an underscore, the name attribute and the 1-based
                                // form position. For example, programName P and name Tabs give
                                // P_Tabs1 and P_Tabs2. Each form is then rendered as a nested
                                // filter form with programName passed on.
                                string formsName = Global.AttributeValue(child, "name");
                                Dictionary<string, object> tableProperties = new Dictionary<string, object>();
                                // Width and height go into the table properties only when present,
                                // so an absent attribute leaves that size unset.
                                if (Global.AttributeValue(child, "width") != string.Empty)
                                    tableProperties.Add("width", Global.AttributeValue(child, "width"));
                                if (Global.AttributeValue(child, "height") != string.Empty)
                                    tableProperties.Add("height", Global.AttributeValue(child, "height"));
                                // Stamps the node with the caption of the form it was rendered in.
                                XmlAttribute formCaptionAttribute = child.OwnerDocument.CreateAttribute("formCaption");
                                child.Attributes.Append(formCaptionAttribute);
                                formCaptionAttribute.Value = FormCaption;
                                Write(writer, "\t\t\t\t\t\t\t\t\t");
                                Write(writer, PXTForm.BeginTable("", "", 0, 0, "none", 0, tableProperties));
                                Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t");
                                Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t\t\t\t<TD valign=\"top\">\r\n");
                                Write(writer, "\t\t\t\t\t\t\t\t\t\t\t\t");
                                // Named text blocks ending in Ini and Fin bracket the list of form
                                // DIVs.
                                Write(writer, PXTForm.TextBlock("htm" + formsName + "Ini"));
                                Write(writer, "\r\n");
                                int formIndex = 1;
                                foreach (XmlNode form in child.ChildNodes)
                                {
                                    string formCaption = formsName + formIndex.ToString().Trim();
                                    string formId = programName + "_" + formCaption;
                                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                                    Write(writer, "<DIV id=\"");
                                    Write(writer, formId);
                                    Write(writer, "\" class=\"InvisibleTable\"> \r\n\t\t\t\t\t\t\t\t\t\t");
                                    Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
                                    Write(writer, "\r\n");
                                    RenderFilterTemplate(form, formCaption, true);
                                    Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                                    Write(writer, WebForm.EndTable());
                                    Write(writer, "\r\n\t\t\t\t\t\t\t\t\t");
                                    Write(writer, "</DIV>\r\n");
                                    formIndex++;
                                }
                                Write(writer, "\t\t\t\t\t\t\t\t\t\t\t\t");
                                Write(writer, PXTForm.TextBlock("htm" + formsName + "Fin"));
                                Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t\t");
                                Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t\t\t\t\t");
                                Write(writer, WebForm.EndTable());
                                Write(writer, "\r\n");
                            }
                            else
                            {
                                // Children after the first write their description into the cell
                                // opened above, then close it and open the attribute cell with the
                                // child's span. The first child's description already sits in the
                                // leading cell.
                                if (childIndex != 0 && Global.NodeDescription(child) != string.Empty)
                                {
                                    string description = Global.NodeDescription(child);
                                    string textBlockName = Global.TextBlockName(child);
                                    XmlAttribute descriptionId = child.OwnerDocument.CreateAttribute("descriptionId");
                                    child.Attributes.Append(descriptionId);
                                    descriptionId.Value = textBlockName;
                                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                                    Write(writer, PXTForm.TextBlock(textBlockName, description, Global.LabelClass(null, child, filterAttributes)));
                                    Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                                    Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t<TD ");
                                    Write(writer, colSpan);
                                    Write(writer, " ");
                                    Write(writer, "class=\"");
                                    Write(writer, Global.AttributeCellClass(child, mainNode));
                                    Write(writer, "\">\r\n");
                                }
                                // With a prompt, the control goes into the first cell of a one-row
                                // table and the prompt HTML into the second.
                                bool hasPrompt = promptLists.HasPrompt(child);
                                if (hasPrompt)
                                {
                                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                                    Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
                                    Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t");
                                    Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t\t\t\t<TD>\r\n");
                                }
                                // Nodes named attribute are built by AttributeAsVariableInWebpanel
                                // with false as its third argument; every other node name goes to
                                // VariableInWebpanel.
                                if (child.Name == "attribute")
                                {
                                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                                    Write(writer, ControlInfo.AttributeAsVariableInWebpanel(child, mainNode, false, KBModel));
                                    Write(writer, "\r\n");
                                }
                                else
                                {
                                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                                    Write(writer, ControlInfo.VariableInWebpanel(child, mainNode, KBModel));
                                    Write(writer, "\r\n");
                                }
                                if (hasPrompt)
                                {
                                    Write(writer, "\t\t\t\t\t\t\t\t\t\t\t");
                                    Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
                                    Write(writer, promptLists.ToHtml(child));
                                    Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t\t");
                                    Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t\t\t\t\t");
                                    Write(writer, WebForm.EndTable());
                                    Write(writer, "\r\n");
                                }
                            }
                            // Closes only a cell that was opened above, keeping TD tags balanced
                            // when a first-position label got no cell.
                            if (openCell)
                            {
                                Write(writer, "\t\t\t\t\t\t\t\t");
                                Write(writer, "</TD>\r\n");
                            }
                            childIndex++;
                        }
                        
                        // Search actions go in an extra bottom-aligned cell at the end of the last
                        // row, only when showRefresh is on.
                        if (isLastRow && showRefresh)
                        {
                            Write(writer, "\t\t\t\t\t\t\t\t");
                            Write(writer, "<TD valign=\"bottom\">\r\n\t\t\t\t\t\t\t\t\t");
                            Write(writer, ImageActions.SearchActionsToHtml(generateSearch, KBModel));
                            Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                            Write(writer, "</TD>\r\n");
                        }
                        // Closes the nested row, table and cell that were opened for a row that is
                        // not column-dependant.
                        if (!isColumnDependant)
                        {
                            Write(writer, "\t\t\t\t\t\t\t");
                            Write(writer, "</TR>\r\n\t\t\t\t\t\t");
                            Write(writer, WebForm.EndTable());
                            Write(writer, "\r\n\t\t\t\t\t");
                            Write(writer, "</TD>\r\n");
                        }
                    }
                }
                else if (node.Name == "label")
                {
                    // A standalone label uses the same naming rule as labels inside rows and
                    // shares the same counter, so names stay unique across both.
                    string textBlockName;
                    if (Global.NodeName(node) == string.Empty)
                    {
                        textBlockName = "LabelText" + FormCaption + labelIndex.ToString();
                        labelIndex++;
                    }
                    else
                        textBlockName = Global.TextBlockName(node);
                    string labelClass = Global.LabelClass(node, mainNode);
                    Write(writer, "\t\t\t\t\t");
                    // An empty label-class cell comes first, and the label text goes into the
                    // following cell, styled as an attribute cell and using the row's span.
                    Write(writer, "<TD class='");
                    Write(writer, Global.LabelCellClass(mainNode));
                    Write(writer, "'>\r\n\t\t\t\t\t</TD>\r\n\t\t\t\t\t<TD ");
                    Write(writer, colSpan);
                    Write(writer, " ");
                    Write(writer, "class=\"");
                    Write(writer, Global.AttributeCellClass(mainNode));
                    Write(writer, "\">\r\n\t\t\t\t\t\t");
                    Write(writer, PXTForm.TextBlock(textBlockName, Global.NodeDescription(node), labelClass));
                    Write(writer, "\r\n\t\t\t\t\t");
                    Write(writer, "</TD>\r\n");
                }
                else if (node.Name == "columns")
                {
                    // A columns node becomes one cell holding a one-row table, with one
                    // top-aligned, full-height cell per column child; each column is rendered as a
                    // nested filter form.
                    Write(writer, "\t\t\t\t\t");
                    Write(writer, "<TD ");
                    Write(writer, colSpan);
                    Write(writer, ">\r\n");
                    // Maximized is compared with "true" after lowering case, so "True" also counts
                    // and any other value does not.
                    if (Global.AttributeValue(node, "maximized").ToLower() == "true")
                    {
                        Write(writer, "\t\t\t\t\t\t");
                        Write(writer, PXTForm.BeginTable("", GlobalWorkWithConfig.Config.Theme("MaximizedTable"), 0, 0, "none", 0));
                        Write(writer, "\r\n");
                    }
                    else
                    {
                        Write(writer, "\t\t\t\t\t\t");
                        Write(writer, PXTForm.BeginTable("", "", 0, 0, "none", 0));
                        Write(writer, "\r\n");
                    }
                    Write(writer, "\t\t\t\t\t\t\t");
                    Write(writer, "<TR>\r\n");
                    foreach (XmlNode column in node)
                    {
                        string width = "";
                        if (Global.AttributeValue(column, "width") != string.Empty)
                            width = " width=\"" + Global.AttributeValue(column, "width") + "\"";
                        Write(writer, "\t\t\t\t\t\t\t\t");
                        Write(writer, "<TD valign=\"top\" height=\"100%\" ");
                        Write(writer, width);
                        Write(writer, ">\r\n");
                        // Column captions continue the shared counter, e.g. FormCaption F gives
                        // FCol1, FCol2. Names generated inside the nested template start from that
                        // caption.
                        string caption = FormCaption + "Col" + columnIndex.ToString();
                        columnIndex++;
                        if (Global.AttributeValue(column, "maximized").ToLower() == "true")
                        {
                            Write(writer, "\t\t\t\t\t\t\t\t\t");
                            Write(writer, PXTForm.BeginTable("", GlobalWorkWithConfig.Config.Theme("MaximizedTable"), 0, 0, "none", 0));
                            Write(writer, "\r\n");
                        }
                        else
                        {
                            // A column that is not maximized gets a table width property of "1"
                            // instead of the maximized theme class.
                            Dictionary<string, object> tableProperties = new Dictionary<string, object>();
                            tableProperties.Add("width", "1");
                            Write(writer, "\t\t\t\t\t\t\t\t\t");
                            Write(writer, PXTForm.BeginTable("", "", 0, 0, "none", 0, tableProperties));
                            Write(writer, "\r\n");
                        }
                        RenderFilterTemplate(column, caption, false);
                        Write(writer, "\t\t\t\t\t\t\t\t\t");
                        Write(writer, WebForm.EndTable());
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n");
                    }
                    if (isLastRow && showRefresh)
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t");
                        Write(writer, "<TD valign=\"bottom\">\r\n\t\t\t\t\t\t\t\t\t");
                        Write(writer, ImageActions.SearchActionsToHtml(generateSearch, KBModel));
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n");
                    }
                    Write(writer, "\t\t\t\t\t\t\t");
                    Write(writer, "</TR>\r\n\t\t\t\t\t\t");
                    Write(writer, WebForm.EndTable());
                    Write(writer, "\r\n\t\t\t\t\t");
                    Write(writer, "</TD>\r\n");
                }
                else if (node.Name == "rectangle")
                {
                    // Rectangle captions follow the same scheme with Rec, e.g. FormCaption F gives
                    // FRec1, then FRec2.
                    string caption = FormCaption + "Rec" + rectangleIndex.ToString();
                    rectangleIndex++;
                    Write(writer, "\t\t\t\t\t");
                    Write(writer, "<TD ");
                    Write(writer, colSpan);
                    Write(writer, ">\r\n");
                    // On the last row with refresh, a wrapping one-row table is opened so the
                    // rectangle and the search actions sit side by side. It is closed after the
                    // rectangle.
                    if (isLastRow && showRefresh)
                    {
                        Write(writer, "\t\t\t\t\t\t");
                        Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
                        Write(writer, "\r\n\t\t\t\t\t\t\t");
                        Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t<TD>\r\n");
                    }
                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                    // The rectangle node itself becomes the nested template's filter node, so its
                    // children are rendered as the rows inside the maximized table.
                    Write(writer, PXTForm.BeginRectangle(node));
                    Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t");
                    Write(writer, PXTForm.BeginTable("", GlobalWorkWithConfig.Config.Theme("MaximizedTable"), 0, 0, "none", 0));
                    Write(writer, "\r\n");
                    RenderFilterTemplate(node, caption, false);
                    Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                    Write(writer, WebForm.EndTable());
                    Write(writer, "\r\n\t\t\t\t\t\t\t\t\t");
                    Write(writer, PXTForm.EndRectangle(node));
                    Write(writer, "\t\t\t\t\t\t\r\n");
                    if (isLastRow && showRefresh)
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t\t");
                        Write(writer, ImageActions.SearchActionsToHtml(generateSearch, KBModel));
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n\t\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t\t");
                        Write(writer, WebForm.EndTable());
                        Write(writer, "\r\n");
                    }
                    Write(writer, "\t\t\t\t\t");
                    Write(writer, "</TD>\r\n");
                }
                else if (node.Name == "commanderForms")
                {
                    // Same form-switching layout as the commanderForms case inside a row, but here
                    // it fills its own row cell. That cell's id is programName, an underscore, the
                    // name and FormsCell, e.g. P_TabsFormsCell.
                    string formsName = Global.AttributeValue(node, "name");
                    Dictionary<string, object> tableProperties = new Dictionary<string, object>();
                    if (Global.AttributeValue(node, "width") != string.Empty)
                        tableProperties.Add("width", Global.AttributeValue(node, "width"));
                    if (Global.AttributeValue(node, "height") != string.Empty)
                        tableProperties.Add("height", Global.AttributeValue(node, "height"));
                    XmlAttribute formCaptionAttribute = node.OwnerDocument.CreateAttribute("formCaption");
                    node.Attributes.Append(formCaptionAttribute);
                    formCaptionAttribute.Value = FormCaption;
                    Write(writer, "\t\t\t\t\t");
                    Write(writer, "<TD ");
                    Write(writer, colSpan);
                    Write(writer, " ");
                    Write(writer, "id=\"");
                    Write(writer, programName + "_" + formsName + "FormsCell");
                    Write(writer, "\">\r\n\t\t\t\t\t\t");
                    Write(writer, PXTForm.BeginTable("", "", 0, 0, "none", 0, tableProperties));
                    Write(writer, "\r\n\t\t\t\t\t\t\t");
                    Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t<TD valign=\"top\">\r\n");
                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                    Write(writer, PXTForm.TextBlock("htm" + formsName + "Ini"));
                    Write(writer, "\r\n");
                    int formIndex = 1;
                    foreach (XmlNode form in node.ChildNodes)
                    {
                        string formCaption = formsName + formIndex.ToString().Trim();
                        string formId = programName + "_" + formCaption;
                        Write(writer, "\t\t\t\t\t\t\t\t\t");
                        Write(writer, "<DIV id=\"");
                        Write(writer, formId);
                        Write(writer, "\" class=\"InvisibleTable\">\r\n\t\t\t\t\t\t\t\t\t\t");
                        Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
                        Write(writer, "\r\n");
                        RenderFilterTemplate(form, formCaption, true);
                        Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        Write(writer, WebForm.EndTable());
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t\t");
                        Write(writer, "</DIV>\r\n");
                        formIndex++;
                    }
                    Write(writer, "\t\t\t\t\t\t\t\t\t");
                    Write(writer, PXTForm.TextBlock("htm" + formsName + "Fin"));
                    Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                    Write(writer, "</TD>\r\n");
                    if (isLastRow && showRefresh)
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t");
                        Write(writer, "<TD valign=\"bottom\">\r\n\t\t\t\t\t\t\t\t\t");
                        Write(writer, ImageActions.SearchActionsToHtml(generateSearch, KBModel));
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n");
                    }
                    Write(writer, "\t\t\t\t\t\t\t");
                    Write(writer, "</TR>\r\n\t\t\t\t\t\t");
                    Write(writer, WebForm.EndTable());
                    Write(writer, "\r\n\t\t\t\t\t");
                    Write(writer, "</TD>\r\n");
                }
                else
                {
                    // Any other node name is a single field: a label cell, which carries the
                    // first-row id when this is the first row, followed by a control cell. The
                    // node's description, when present, becomes the label text.
                    Write(writer, "\t\t\t\t\t");
                    Write(writer, "<TD ");
                    Write(writer, firstLabelCellId);
                    Write(writer, " ");
                    Write(writer, "class=\"");
                    Write(writer, Global.LabelCellClass(node, mainNode));
                    Write(writer, "\">\r\n");
                    if (Global.NodeDescription(node) != string.Empty)
                    {
                        string description = Global.NodeDescription(node);
                        string textBlockName = Global.TextBlockName(node);
                        XmlAttribute descriptionId = node.OwnerDocument.CreateAttribute("descriptionId");
                        node.Attributes.Append(descriptionId);
                        descriptionId.Value = textBlockName;
                        Write(writer, "\t\t\t\t\t\t");
                        Write(writer, PXTForm.TextBlock(textBlockName, description, Global.LabelClass(null, node, mainNode)));
                        Write(writer, "\r\n");
                    }
                    Write(writer, "\t\t\t\t\t");
                    Write(writer, "</TD>\r\n\t\t\t\t\t<TD ");
                    Write(writer, colSpan);
                    Write(writer, " ");
                    Write(writer, "class=\"");
                    Write(writer, Global.AttributeCellClass(node, mainNode));
                    Write(writer, "\">\r\n");
                    bool hasPrompt = promptLists.HasPrompt(node);
                    // On the last row with refresh, the control cell holds a one-row table that
                    // puts the field and the search actions side by side; it is closed after the
                    // control.
                    if (isLastRow && showRefresh)
                    {
                        Write(writer, "\t\t\t\t\t\t");
                        Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
                        Write(writer, "\r\n\t\t\t\t\t\t\t");
                        Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t<TD>\r\n");
                    }
                    if (hasPrompt)
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t\t");
                        Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t");
                        Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t\t\t\t<TD>\r\n");
                    }
                    if (node.Name == "attribute")
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t\t");
                        Write(writer, ControlInfo.AttributeAsVariableInWebpanel(node, mainNode, false, KBModel));
                        Write(writer, "\r\n");
                    }
                    else
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t\t");
                        Write(writer, ControlInfo.VariableInWebpanel(node, mainNode, KBModel));
                        Write(writer, "\r\n");
                    }
                    if (hasPrompt)
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
                        Write(writer, promptLists.ToHtml(node));
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t\t\t\t\t");
                        Write(writer, WebForm.EndTable());
                        Write(writer, "\r\n");
                    }
                    if (isLastRow && showRefresh)
                    {
                        Write(writer, "\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t\t");
                        Write(writer, ImageActions.SearchActionsToHtml(generateSearch, KBModel));
                        Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        Write(writer, "</TD>\r\n\t\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t\t");
                        Write(writer, WebForm.EndTable());
                        Write(writer, "\r\n");
                    }
                    Write(writer, "\t\t\t\t\t");
                    Write(writer, "</TD>\r\n");
                }
                
                Write(writer, "\t\t\t\t");
                Write(writer, "</TR>\r\n");
                // rowIndex advances for every child node, whatever its type, because both
                // isLastRow and the category text names depend on position.
                rowIndex++;
                firstLabelCellId = "";
            }
        }
        
        public virtual void DisposeDomain()
        {
        }
        
        /// <summary>
        /// Builds the property schema with one PropertySpec per typed property, each with a
        /// matching name and type. Only FormCaption and programName get initial values, both empty
        /// strings.
        /// </summary>
        private static PropertyTable CreatePropertiesTable()
        {
            PropertyTable table = new PropertyTable();
            PropertySpec spec = new PropertySpec("filterAttributes", typeof(XmlNode), "", "");
            table.Properties.Add(spec);
            spec = new PropertySpec("mainNode", typeof(XmlNode), "", "");
            table.Properties.Add(spec);
            spec = new PropertySpec("FormCaption", typeof(string), "", "");
            table.Properties.Add(spec);
            table["FormCaption"] = "";
            spec = new PropertySpec("showRefresh", typeof(bool), "", "");
            table.Properties.Add(spec);
            spec = new PropertySpec("vars", typeof(ObjectVariables), "", "");
            table.Properties.Add(spec);
            spec = new PropertySpec("programName", typeof(string), "", "");
            table.Properties.Add(spec);
            table["programName"] = "";
            spec = new PropertySpec("promptLists", typeof(PromptLists), "", "");
            table.Properties.Add(spec);
            spec = new PropertySpec("generateSearch", typeof(bool), "", "");
            table.Properties.Add(spec);
            spec = new PropertySpec("KBModel", typeof(KBModel), "", "");
            table.Properties.Add(spec);
            return table;
        }
        
        /// <summary>
        /// Static defaults returned by the instance metadata properties above and shared by every
        /// instance.
        /// </summary>
        private static string myDirectoryName = @"P:\Patterns\PuntoExe\5.0\for XTilo\DktCompiler\PXWorkWith\";
        
        public static string myLanguageString = "C#";
        
        public static string myDescription = "Grid Template";
        
        public static string myTargetLanguage = "GX";
    }
}
