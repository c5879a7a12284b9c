using System;
using System.Xml;

namespace PuntoExe.Patterns.PXTools.Helper
{
	// The colspans of a tabular section, so that each of its rows fills the same number of
	// columns. A row is column dependant (columnsDependant="true", its own or the section's):
	// its controls stand in the section's columns, lined up with those of the rows above.
	public class ColumnsDependant
	{
		private readonly XmlNode m_SectionNode;
		private readonly int m_Columns = 1;

		public ColumnsDependant(XmlNode node, XmlNode sectionNode)
		{
			m_SectionNode = sectionNode;
			foreach (XmlNode child in node.ChildNodes)
				m_Columns = Math.Max(m_Columns, Cells(child));
		}

		// The colspan of the child's last cell on its row of the section.
		public int TabularDataColSpan(XmlNode child)
		{
			return child.Name == "row" || Cells(child) == 1 ? m_Columns : m_Columns - 1;
		}

		public bool IsColumnDependant(XmlNode row)
		{
			string flag = Global.AttributeValue(row, "columnsDependant");
			if (flag == "")
				flag = Global.AttributeValue(m_SectionNode, "columnsDependant");
			return flag.ToLower() == "true";
		}

		// The colspan of a control of a column-dependant row: its last control takes the columns left.
		public int ColumnsDependantUsed(XmlNode control)
		{
			XmlNode row = control.ParentNode;
			return control == row.LastChild ? 1 + m_Columns - RowCells(row) : 1;
		}

		private int Cells(XmlNode child)
		{
			if (child.Name == "columns" || child.Name == "rectangle" || child.Name == "commanderForms")
				return 1;
			return child.Name == "row" && IsColumnDependant(child) ? RowCells(child) : 2;
		}

		// The first label cell, then a cell for each control, two where the control has its label.
		private static int RowCells(XmlNode row)
		{
			int cells = 1;
			for (int index = 0; index < row.ChildNodes.Count; index++)
			{
				XmlNode control = row.ChildNodes[index];
				bool opensCell = !(control.Name == "label" && index == 0) || (row.ChildNodes.Count > 1 && row.ChildNodes[1].Name == "label");
				if (opensCell)
					cells += index != 0 && control.Name != "label" && control.Name != "action" && Global.HasLabel(control) ? 2 : 1;
			}
			return cells;
		}
	}
}
