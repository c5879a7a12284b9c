/*
 * Writes the form markup for one node of a work-with form description by walking the child
 * elements of FixedAttributesNode and emitting table rows, label cells, text blocks and controls
 * through base.Write. Its inputs are the node, the main node, a form caption, a parameter list,
 * prompt lists and a KB model, held in a per-instance PropertyTable that callers fill before
 * RenderCode runs; when the node is null nothing is written. Row, label and action children are
 * written inline, and any other child is treated as an attribute or variable. Each column of a
 * "columns" child and each "rectangle" child is handed to a fresh nested instance. That instance
 * gets the same inputs plus a derived caption prefix and renders recursively. The descriptive
 * string properties are backed by static fields shared by every instance.
 */
namespace Artech.TemplateEngine
{
    using System;
    using System.IO;
    using Artech.Genexus;
    using Artech.Common;
    using System.ComponentModel;
    using Artech.Helper;
    using System.Collections.Generic;
    using System.Xml;
    using Artech.Common.Helpers;
    using Artech.Genexus.Common.Helpers;
    using Artech.Architecture.Common;
    using Artech.Architecture.Common.Helpers;
    using Artech.Architecture.Common.Objects;
    using Artech.Architecture.Common.Services;
    using Artech.Common.Helpers.Names;
    using Artech.Common.Helpers.Structure;
    using PuntoExe.Patterns.PXTools.Helper;
    using PuntoExe.Patterns.PXWorkWith.Helpers;

    [Serializable]
    public class FixedData : Template, ITemplateInterface, ITemplateInfoInterface
    {
        

        /// <summary>
        /// Holds the nested instance created by CompileFixedData for the column or rectangle being
        /// written; each call replaces it, so it refers only to the most recent nested render.
        /// </summary>
        protected Template m_FixedData;

        public FixedData()
        {
        }

        /// <summary>
        /// Static backing field: assigning DirectoryName through any instance changes the value
        /// every instance sees, and the same holds for LanguageString, Description and
        /// TargetLanguage below.
        /// </summary>
        private static string myDirectoryName = "P:\\Patterns\\PuntoExe\\5.0\\for XTilo\\DktCompiler\\PXWorkWith\\";
        /// <summary>
        /// INTERNAL USE (Artech) Property to set and get directory where templates will be saved in GX.
        /// </summary>
        // Properties can be used to store fixed values
        public virtual string DirectoryName
        {
            get
            {
                return (myDirectoryName);
            }
            set
            {
                myDirectoryName = value;
            }
        }

        /// <summary>
        /// Public static field, so it can also be changed directly without any instance;
        /// LanguageString reads and writes it.
        /// </summary>
        public static string myLanguageString = "C#";
        /// <summary>
        /// INTERNAL USE (Artech) Property to set and get programming language string.
        /// </summary>
        // Properties can be used to store fixed values
        public virtual string LanguageString
        {
            get
            {
               return (myLanguageString);
            }
            set
            {
                myLanguageString = value ;
            }
        }

        public static string myDescription = "View Template";
        /// <summary>
        /// INTERNAL USE (Artech) Property to set and get description in GX.
        /// </summary>
        // Properties can be used to store fixed values
        public virtual string Description
        {
            get
            {
                return (myDescription);
            }
            set
            {
                myDescription = value ;
            }
        }

        public static string myTargetLanguage = "GX";
        /// <summary>
        /// INTERNAL USE (Artech) Property to set and get Programming language from our template (GX - Net - Java).
        /// </summary>
        // Properties can be used to store fixed values
        public virtual string TargetLanguage
        {
            get
            {
                return (myTargetLanguage);
            }
            set
            {
                myTargetLanguage = value ;
            }
        }

        // Property to access the PropertyTable
        protected PropertyTable m_Properties = CreatePropertiesTable();

        /// <summary>
        /// The table is built per instance by the field initializer above. Replacing it through
        /// this setter swaps every value the typed properties below read, since each of them looks
        /// up its key in this table.
        /// </summary>
        public virtual PropertyTable PropertiesObject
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
        
        private static class Constants
        {
            internal static class SessionKey
            {
                public const String TrnContext = "TrnContext";
                public const String GridState = "GridState";
                public const String RecentLinks = "RecentLinks";
            }

            internal static class TooltipText
            {
                public const String Postfix = "_TTpTxt";
                public const String PostfixBug = "_TTTBug";
            }

            public const String WCViewTabsName = "HWCViewTabs";
            public const String InsertVariablePrefix = "Insert_";
            public const String TransactionPrefix = "T";
            public const String WebpanelPrefix = "H";
            public const String PXWCViewTabsName = "HWCViewTabs";
        }

#region Properties
		/// <summary>
		/// Each typed property reads and writes m_Properties under the same string key that
		/// CreatePropertiesTable registers and that RenderCode passes to SetProperty for nested
		/// renders. The getter casts, so a stored value of another type throws InvalidCastException
		/// when read.
		/// </summary>
		[Description("")]
		public virtual XmlNode FixedAttributesNode
		{
			get
			{
				 return (XmlNode)m_Properties["FixedAttributesNode"];
			}
			set
			{
				m_Properties["FixedAttributesNode"] = value;			}
		}
		
        [Description("")]
		public virtual XmlNode mainNode
		{
			get
			{
				 return (XmlNode)m_Properties["mainNode"];
			}
			set
			{
				m_Properties["mainNode"] = value;			}
		}
		
        [Description("")]
		public virtual String FormCaption
		{
			get
			{
				 return (String)m_Properties["FormCaption"];
			}
			set
			{
				m_Properties["FormCaption"] = value;			}
		}
		
        [Description("")]
		public virtual ParameterList ParameterList
		{
			get
			{
				 return (ParameterList)m_Properties["ParameterList"];
			}
			set
			{
				m_Properties["ParameterList"] = value;			}
		}
		
        [Description("")]
		public virtual PromptLists promptLists
		{
			get
			{
				 return (PromptLists)m_Properties["promptLists"];
			}
			set
			{
				m_Properties["promptLists"] = value;			}
		}
		
        [Description("")]
		public virtual Artech.Architecture.Common.Objects.KBModel KBModel
		{
			get
			{
				 return (Artech.Architecture.Common.Objects.KBModel)m_Properties["KBModel"];
			}
			set
			{
				m_Properties["KBModel"] = value;			}
		}
		

		
#endregion

#region Construct Empty Properties Table
        /// <summary>
        /// Replaces the table with a freshly built one and drops every value set so far; the inputs
        /// must be set again before RenderCode.
        /// </summary>
        public virtual void CreateEmptyPropertiesTable()
        {
            m_Properties = CreatePropertiesTable();
        }
#endregion
        /// <summary>
        /// Creates a new instance on each call, so every column or rectangle gets its own property
        /// table and its own local counters.
        /// </summary>
        private void CompileFixedData()
        {
            m_FixedData = new FixedData();
        }
        
        
        /// <summary>
        /// Writes markup only when FixedAttributesNode is set and has children. textBlockIndex,
        /// columnIndex and rectangleIndex are local to each call, so generated names are unique
        /// within one node. Nested renders avoid clashes because their FormCaption carries a "Col"
        /// or "Rec" suffix.
        /// </summary>
        public virtual void RenderCode(TextWriter writer)
        {
			if (this.FixedAttributesNode != null)
			{
            
// Shared by category texts and unnamed labels, and advanced only when a name is built from it.
// With FormCaption "Form", the first category text is "FormCategoryText1" and a following unnamed
// label gets "LabelTextForm2".
int textBlockIndex = 1;
int columnIndex = 1;
int rectangleIndex = 1;
int colspan;
// Gives both the column span of each child and whether a row lays its items out directly as cells
// of the current row.
ColumnsDependant columnsDependants = new ColumnsDependant(FixedAttributesNode, FixedAttributesNode);
string tableClass = "";
ActionButtons actionButtons = new ActionButtons(FixedAttributesNode, KBModel);
ImageActions imageActions = new ImageActions(FixedAttributesNode, KBModel);


                if (FixedAttributesNode.ChildNodes.Count > 0)
                {
                    // A node named "column" is rendered into a table that the columns branch below
                    // has already opened. The outer row, cell and wrapper table are therefore
                    // written only for other names, and the same test guards the closing tags at
                    // the end.
                    if (FixedAttributesNode.Name != "column")
                    {
base.Write(writer, "\t\t");
                        base.Write(writer, "<TR>\r\n\t\t\t<TD>\r\n");
// The wrapper table gets the MaximizedTable theme class only when the node's "maximized"
// attribute, lowercased, equals "true"; otherwise the class stays empty.
if (Global.AttributeValue(FixedAttributesNode, "maximized").ToLower() == "true") tableClass = GlobalWorkWithConfig.Config.Theme("MaximizedTable");
base.Write(writer, "\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", tableClass, 0, 0, "none", 0));
base.Write(writer, "\r\n");
                    }

                    foreach (XmlNode child in FixedAttributesNode.ChildNodes)
                    {
						string colspanStr = "";
						// A colspan attribute is built only for spans above one; a span of 1 or
						// less leaves colspanStr empty.
						colspan = columnsDependants.TabularDataColSpan(child);
						if (colspan > 1)
							colspanStr = " colspan=\"" + colspan.ToString() + "\"";
base.Write(writer, "\t\t\t\t\t");
                        base.Write(writer, "<TR>\r\n");
                        //row
                        if (child.Name == "row")
                        {
							bool isColumnDependant = columnsDependants.IsColumnDependant(child);

							// A row with a description first gets a category cell. When the row
							// also has children, the row is closed and a new one opened, so the
							// category sits on its own line above the items.
							if (Global.NodeDescription(child) != String.Empty)
                            {
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, (" "));
base.Write(writer, "class=\"");
                        base.Write(writer, (Global.CategoryCellClass(child, mainNode)));
base.Write(writer, "\">\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.TextBlock(FormCaption + "CategoryText" + textBlockIndex.ToString(), Global.NodeDescription(child), Global.CategoryClass(child))));
base.Write(writer, "\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
                                if (child.ChildNodes.Count > 0)
									{
base.Write(writer, "\t\t\t\t\t");
                        base.Write(writer, "</TR>\r\n\t\t\t\t\t<TR>\r\n");
                                }
							textBlockIndex++;
                            }


							if (child.ChildNodes.Count > 0)
							{
								string textBlockName = "";
								// The first item's description goes into a leading label cell,
								// ahead of the item cells.
								if (Global.NodeDescription(child.FirstChild) != String.Empty)
								{
									String labelClass = "";
									textBlockName = "";
									// A label with no name gets the generated name "LabelText" +
									// FormCaption + counter instead of its TextBlockName, and uses
									// up one counter value.
									if (child.FirstChild.Name == "label" && Global.NodeName(child.FirstChild) == String.Empty)
										{
											textBlockName = "LabelText" + FormCaption + textBlockIndex.ToString();
											textBlockIndex++;
										}
									else
										textBlockName = Global.TextBlockName(child.FirstChild);

									// Label nodes pass themselves and mainNode to LabelClass;
									// other nodes use the overload that takes null first.
									if (child.FirstChild.Name == "label")
										labelClass = Global.LabelClass(child.FirstChild, mainNode);
									else
										labelClass = Global.LabelClass(null, child.FirstChild, mainNode);
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD class=\"");
                        base.Write(writer, (Global.LabelCellClass(child.FirstChild, mainNode)));
base.Write(writer, "\">\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.TextBlock(textBlockName, Global.NodeDescription(child.FirstChild), labelClass)));
base.Write(writer, "\r\n");
} else {
// With no description on the first item, an empty label cell is still written, so the row keeps
// the same cell layout.
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD class=\"");
                        base.Write(writer, (Global.LabelCellClass(mainNode)));
base.Write(writer, "\">\r\n");
}
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
                                    

								// table
								if (!isColumnDependant)
								{
									// In a row that is not column dependant, the label cell
									// already used one column, so the remaining span drops by one
									// before the items are wrapped in a nested single-row table. A
									// colspan of 3 becomes 2 and writes colspan="2", while 2
									// becomes 1 and writes no attribute. Column-dependant rows
									// skip this wrapper and write their items straight into the
									// current row.
									colspan--;
									if (colspan > 1)
										colspanStr = " colspan=\"" + colspan.ToString() + "\"";
									else
										colspanStr = "";

									String maximizedTableWidth = "";
									if (Global.AttributeValue(FixedAttributesNode, "maximized").ToLower() == "true")
										maximizedTableWidth = "width=\"100%\"";
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, (" "));
base.Write(writer, (maximizedTableWidth));
base.Write(writer, ">\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
base.Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        base.Write(writer, "<TR>\r\n");
}


// Position of the item within the row. Position 0 already had its description written in the
// leading label cell, so several branches below emit a text block only when n != 0.
int n = 0;
								foreach (XmlNode dt in child)
								{
									// A label in first position gets no cell of its own, unless
									// the row's second child is also a label. In that case its
									// cell is opened and closed empty, because label text is
									// written only for n != 0.
									bool showLabelCell = !(dt.Name == "label" && n == 0) || (child.ChildNodes.Count != 1 && child.ChildNodes[1].Name == "label");
									colspanStr = "";

									int cols = 1;
									// In column-dependant rows each item's span comes from
									// ColumnsDependantUsed; otherwise it stays 1 and no colspan is
									// written.
									if (isColumnDependant)
										cols = columnsDependants.ColumnsDependantUsed(dt);

									if (cols > 1)
										colspanStr = " colspan=\"" + cols.ToString() + "\"";

									if (showLabelCell)
									{
										// Non-first items for which HasLabel is true open a
										// label-class cell; all other items open an
										// attribute-class cell carrying their colspan.
										if (Global.HasLabel(dt) && n != 0)
										{
base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "<TD class=\"");
                        base.Write(writer, (Global.LabelCellClass(dt, mainNode)));
base.Write(writer, "\">\r\n");
}
										else
										{
base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, (" "));
base.Write(writer, "class=\"");
                        base.Write(writer, (Global.AttributeCellClass(dt, mainNode)));
base.Write(writer, "\">\r\n");
}

									}

									if (dt.Name == "label")
									{
										if (n != 0)
										{
											textBlockName = "";
												if (Global.NodeName(dt) == String.Empty)
												{
													textBlockName = "LabelText" + FormCaption + textBlockIndex.ToString();
													textBlockIndex++;
												}
												else
													textBlockName = Global.TextBlockName(dt);
												string labelClass = Global.LabelClass(dt, mainNode);
base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.TextBlock(textBlockName, Global.NodeDescription(dt), labelClass)));
base.Write(writer, "\r\n");
}
									}
									else
									{
										if (dt.Name == "action")
										{
base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (GlobalWW.FormActionToHtml(dt, actionButtons, imageActions)));
base.Write(writer, "\r\n");
									}
									else
									{
										// For an item past the first that has a description, the
										// text block goes into the cell just opened. That cell is
										// then closed and followed by an attribute cell with the
										// item's colspan, which gives a label and value pair.
										if (n != 0)
										{
										if (Global.NodeDescription(dt) != String.Empty)
										{
											textBlockName = Global.TextBlockName(dt);

base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.TextBlock(textBlockName, Global.NodeDescription(dt), Global.LabelClass(null, dt, mainNode))));
base.Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, (" "));
base.Write(writer, "class=\"");
                        base.Write(writer, (Global.AttributeCellClass(dt, mainNode)));
base.Write(writer, "\">\r\n");
}
										}

										if (dt.Name == "attribute")
										{
											// Attributes whose name is in the parameter list are
											// written through AttributeAsVariableInWebpanel; all
											// other attributes go through AttributeInWebpanel.
											if (this.ParameterList.IsInParm(Global.NodeName(dt)))
											{
base.Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (ControlInfo.AttributeAsVariableInWebpanel(dt, mainNode, KBModel)));
base.Write(writer, "\r\n");
}
											else
											{
base.Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (ControlInfo.AttributeInWebpanel(dt, mainNode, KBModel)));
base.Write(writer, "\r\n");
}
										}
										else
										{
											// Any item other than an attribute is written as a
											// variable. When promptLists reports a prompt, the
											// control and the prompt markup sit side by side in a
											// one-row, two-cell table.
											bool hasPrompt = promptLists.HasPrompt(dt);
											if (hasPrompt)
											{
base.Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
base.Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t\t\t\t\t<TD>\r\n");
}
base.Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (ControlInfo.VariableInWebpanel(dt, mainNode, KBModel)));
base.Write(writer, "\r\n");
											if (hasPrompt)
											{
base.Write(writer, "\t\t\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (promptLists.ToHtml(dt)));
base.Write(writer, "\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TR>\r\n\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (WebForm.EndTable()));
base.Write(writer, "\r\n");
}
										}
									}
									}
									// Closes the cell opened under the same condition above, so
									// skipped first labels leave no unmatched closing tag.
									if (showLabelCell)
									{
base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
}
									n++;
								}
								// Closes the nested row, table and cell that were opened only for
								// rows that are not column dependant.
								if (!isColumnDependant)
								{
base.Write(writer, "\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TR>\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, (WebForm.EndTable()));
base.Write(writer, "\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
}

							}
						}
						else
						{
							//columns
							if (child.Name == "columns")
                        {
// A "columns" child becomes one cell holding a single-row table, with one top-aligned cell per
// column, each filled by a nested render.
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, ">\r\n");
if (Global.AttributeValue(child, "maximized").ToLower() == "true")
								{
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", GlobalWorkWithConfig.Config.Theme("MaximizedTable"), 0, 0, "none", 0));
base.Write(writer, "\r\n");
}

							else
									{
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", "", 0, 0, "none", 0));
base.Write(writer, "\r\n");
}
base.Write(writer, "\t\t\t\t\t\t\t\t");
                        base.Write(writer, "<TR>\r\n");
                            foreach (XmlNode column in child)
							{
								String columnWidth = "";
								// The column's width attribute is copied into the cell only when
								// it is non-empty.
								if (Global.AttributeValue(column, "width") != String.Empty)
									columnWidth = " width='" + Global.AttributeValue(column, "width") + "'";
base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "<TD valign=\"top\" height='100%' ");
                        base.Write(writer, (columnWidth));
base.Write(writer, ">\r\n");
// Caption prefix for the nested render. FormCaption "Form" with the first column gives "FormCol1",
// so an unnamed label inside becomes "LabelTextFormCol11". columnIndex counts across every columns
// child of this node.
String formCaption = FormCaption + "Col" + columnIndex.ToString();
								columnIndex++;
								
								if (Global.AttributeValue(column, "maximized").ToLower() == "true")
								{
base.Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", GlobalWorkWithConfig.Config.Theme("MaximizedTable"), 0, 0, "none", 0));
base.Write(writer, "\r\n");
}
								else
								{
									// Non-maximized columns get a table with an extra width
									// property of "1" passed to BeginTable.
									Dictionary<string, Object> tableProperties = new Dictionary<string, Object>();
									tableProperties.Add("width","1");

base.Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", "", 0, 0, "none", 0, tableProperties));
base.Write(writer, "\r\n");
}

								// The nested instance receives the column as its node, the current
								// indent level and the same mainNode, ParameterList, promptLists
								// and KBModel. It renders through the inherited Render with
								// Response and m_NewLinePending rather than writer. A column node
								// named "column" skips its own wrapper, because this branch has
								// already opened the table.
								CompileFixedData();
								if (m_FixedData != null)
								{
									m_FixedData.SetProperty("IndentLevel", base.IndentLevel);
									m_FixedData.SetProperty("FixedAttributesNode", column);
									m_FixedData.SetProperty("mainNode", mainNode);
									m_FixedData.SetProperty("FormCaption", formCaption);
									m_FixedData.SetProperty("ParameterList", ParameterList);
									m_FixedData.SetProperty("promptLists", promptLists);
									m_FixedData.SetProperty("KBModel", KBModel);
									m_FixedData.Render(Response, ref m_NewLinePending);
								}

base.Write(writer, "\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (WebForm.EndTable()));
base.Write(writer, "\r\n\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
							}
base.Write(writer, "\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TR>\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, (WebForm.EndTable()));
base.Write(writer, "\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
						
						}
							else
								if (child.Name == "rectangle")
									{
										// Caption prefix for the nested render; FormCaption "Form"
										// and the first rectangle give "FormRec1".
										String formCaption = FormCaption + "Rec" + rectangleIndex.ToString();
										rectangleIndex++;

base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, ">\t\t\t\t\r\n");
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.BeginRectangle(child)));
base.Write(writer, "\r\n");
base.Write(writer, "\t\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", GlobalWorkWithConfig.Config.Theme("MaximizedTable"), 0, 0, "none", 0));
base.Write(writer, "\r\n");

										// Unlike columns, the rectangle node itself is passed
										// down, and its name is not "column". The nested render
										// therefore writes its own outer row, cell and wrapper
										// table inside the maximized table opened here, between
										// BeginRectangle and EndRectangle.
										CompileFixedData();
										if (m_FixedData != null)
										{
											m_FixedData.SetProperty("IndentLevel", base.IndentLevel);
											m_FixedData.SetProperty("FixedAttributesNode", child);
											m_FixedData.SetProperty("mainNode", mainNode);
											m_FixedData.SetProperty("FormCaption", formCaption);
											m_FixedData.SetProperty("ParameterList", ParameterList);
											m_FixedData.SetProperty("promptLists", promptLists);
											m_FixedData.SetProperty("KBModel", KBModel);
											m_FixedData.Render(Response, ref m_NewLinePending);
											}

base.Write(writer, "\t\t\t\t\t\t\t\t");
                        base.Write(writer, (WebForm.EndTable()));
base.Write(writer, "\r\n");
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.EndRectangle(child)));
base.Write(writer, "\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
									}
									else
                            if (child.Name == "label")
                            {
								//label
								String labelClass = "";
								// A standalone label takes the same two cells as an attribute: an
								// empty label-class cell, then its text in an attribute-class cell
								// with the row's colspan. Naming follows the same rule as row
								// labels.
								string textBlockName = "";
								if (Global.NodeName(child) == String.Empty)
								{
									textBlockName = "LabelText" + FormCaption + textBlockIndex.ToString();
									textBlockIndex++;
								}
								else
									textBlockName = Global.TextBlockName(child);


								labelClass = Global.LabelClass(child, mainNode);
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD class='");
                        base.Write(writer, (Global.LabelCellClass(mainNode)));
base.Write(writer, "'>\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, (" "));
base.Write(writer, "class=\"");
                        base.Write(writer, (Global.AttributeCellClass(mainNode)));
base.Write(writer, "\">\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.TextBlock(textBlockName, Global.NodeDescription(child), labelClass)));
base.Write(writer, "\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
							}
							else
                                //action
                                if (child.Name == "action")
                                {
// Actions use the same two-cell shape, with an empty label cell followed by the action markup.
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "<TD class='");
                        base.Write(writer, (Global.LabelCellClass(mainNode)));
base.Write(writer, "'>\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, (" "));
base.Write(writer, "class='");
                        base.Write(writer, (Global.AttributeCellClass(mainNode)));
base.Write(writer, "'>\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, (GlobalWW.FormActionToHtml(child, actionButtons, imageActions)));
base.Write(writer, "\r\n\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
							}
                            else
                            {
                                //attribute o variable
base.Write(writer, "\t\t\t\t\t\t");
                        // For an attribute or variable child, the label cell holds the description
                        // text when there is one. The value cell then applies the same
                        // parameter-list and prompt handling as row items.
                        base.Write(writer, "<TD class=\"");
                        base.Write(writer, (Global.LabelCellClass(child, mainNode)));
base.Write(writer, "\">\r\n");
if (Global.NodeDescription(child) != String.Empty)
								{
									string textBlockName = Global.TextBlockName(child);
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, (PXTForm.TextBlock(textBlockName, Global.NodeDescription(child), Global.LabelClass(mainNode))));
base.Write(writer, "\r\n");
}
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t");
                        base.Write(writer, "<TD ");
base.Write(writer, (colspanStr));
base.Write(writer, (" "));
base.Write(writer, "class=\"");
                        base.Write(writer, (Global.AttributeCellClass(child, mainNode)));
base.Write(writer, "\">\r\n");

								if (child.Name == "attribute")
								{
									if (this.ParameterList.IsInParm(Global.NodeName(child)))
									{
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, (ControlInfo.AttributeAsVariableInWebpanel(child, mainNode, KBModel)));
base.Write(writer, "\r\n");
}
									else
									{
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, (ControlInfo.AttributeInWebpanel(child, mainNode, KBModel)));
base.Write(writer, "\r\n");
}
								}
								else
								{
                                bool hasPrompt = promptLists.HasPrompt(child);
									if (hasPrompt)
									{
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, PXTForm.BeginTable("", "", 0, 0, "", 0));
base.Write(writer, "\r\n\t\t\t\t\t\t\t\t");
                        base.Write(writer, "<TR>\r\n\t\t\t\t\t\t\t\t\t<TD>\r\n");
}
base.Write(writer, "\t\t\t\t\t\t\t");
                        base.Write(writer, (ControlInfo.VariableInWebpanel(child, mainNode, KBModel)));
base.Write(writer, "\r\n");
									if (hasPrompt)
									{
base.Write(writer, "\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t\t<TD>\r\n\t\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, (promptLists.ToHtml(child)));
base.Write(writer, "\r\n\t\t\t\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t\t\t\t\t\t\t</TR>\r\n\t\t\t\t\t\t\t");
                        base.Write(writer, (WebForm.EndTable()));
base.Write(writer, "\r\n");
}
								}
base.Write(writer, "\t\t\t\t\t\t");
                        base.Write(writer, "</TD>\r\n");
}
                        }
base.Write(writer, "\t\t\t\t\t");
                        base.Write(writer, "</TR>\r\n");
                    }

                    // Closes the wrapper opened at the start under the same name test, so opening
                    // and closing tags stay balanced.
                    if (FixedAttributesNode.Name != "column")
                    {
base.Write(writer, "\t\t\t\t");
                        base.Write(writer, (WebForm.EndTable()));
base.Write(writer, "\r\n\t\t\t");
                        base.Write(writer, "</TD>\r\n\t\t</TR>\r\n");
}
                }
                
			}

      
        }
    
        public virtual void DisposeDomain()
        {
        }
        
        /// <summary>
        /// Registers the six inputs with their types, under the names that the typed properties and
        /// the nested SetProperty calls use. Each call builds a new table, so instances never share
        /// property values, unlike the static string properties.
        /// </summary>
        private static PropertyTable CreatePropertiesTable()
        {
            PropertyTable result = new PropertyTable();
            
            PropertySpec prop = new PropertySpec("FixedAttributesNode", typeof(XmlNode), "", "");
			result.Properties.Add(prop);
			prop = new PropertySpec("mainNode", typeof(XmlNode), "", "");
			result.Properties.Add(prop);
			prop = new PropertySpec("FormCaption", typeof(String), "", "");
			result.Properties.Add(prop);
			prop = new PropertySpec("ParameterList", typeof(ParameterList), "", "");
			result.Properties.Add(prop);
			prop = new PropertySpec("promptLists", typeof(PromptLists), "", "");
			result.Properties.Add(prop);
			prop = new PropertySpec("KBModel", typeof(Artech.Architecture.Common.Objects.KBModel), "", "");
			result.Properties.Add(prop);
			return result;
        }


    }
}
