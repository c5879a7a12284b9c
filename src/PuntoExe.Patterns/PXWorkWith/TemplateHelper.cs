/*
 * Splits an embedded HTML template into the runs of markup between its TemplateElement tags.
 * OpenWebForm loads the text and resets the position. After that, each NextWebFormElement call
 * returns the markup up to the next tag, with registered id prefixes applied, together with that
 * tag's type, and keeps the tag's attributes for AttributeValue. Once no tag remains, it returns
 * the rest of the template as WebFormEnd. A prefix affects only markup returned by calls made
 * after the prefix is added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace PuntoExe.Patterns.PXWorkWith
{
	public enum TemplateElementType
	{
		WorkWithImageActions, WorkWithTopActionButtons, WorkWithFilterTable, WorkWithFilterSeparator,
		WorkWithFilterSearchActions, WorkWithFixedData, WorkWithFixedDataTop, WorkWithFixedDataTopSeparator,
		WorkWithImage_PaginationFirst, WorkWithImage_PaginationPrevious, WorkWithImage_PaginationNext,
		WorkWithImage_PaginationLast, WorkWithPageJump, WorkWithPageRowsSelector, WorkWithOrderChoice,
		WorkWithFilterAttributes_InsertVariables, TrnModeInsert_ImageAction, TrnModeUpdate_ImageAction,
		TrnModeDelete_ImageAction, TrnModeDisplay_ImageAction, TrnModeEdit_ImageAction,
		TrnModeAddSelected_ImageAction, TrnModeAddAll_ImageAction, TrnModeRemoveSelected_ImageAction,
		TrnModeRemoveAll_ImageAction, WorkWithGrid_Attributes, WorkWithGridSelected_Attributes,
		WorkWithGridSeparator, WorkWithImage_PaginationPagesNumberer, WorkWithFixedDataBottom,
		WorkWithProgramName, WorkWithBottomActionButtons, ActionEvents, WorkWithBottomActionButtons_Enter,
		WorkWithBottomActionButtons_Cancel, WorkWithBottomActionButtons_Add_Lines, WorkWithErrorViewer,
		WebFormEnd
	}

	public class TemplateHelperWebFormResult
	{
		public TemplateHelperWebFormResult(TemplateElementType elementType, string htmlPrevious)
		{
			ElementType = elementType;
			HtmlPrevious = htmlPrevious;
		}

		public TemplateElementType ElementType { get; }

		// The template's HTML since the element before, its ids prefixed.
		public string HtmlPrevious { get; }
	}

	// Walks the web form template (Resources/WebFormTemplate.html): HTML in which each
	// <TemplateElement type="" .../> stands where GridWebForm writes that part of the form.
	public class TemplateHelper
	{
		/// <summary>
		/// Group 1 is the attribute text. Because that text cannot contain '&gt;', a value holding
		/// '&gt;' stops the tag from matching.
		/// </summary>
		private static readonly Regex Element = new Regex("<TemplateElement\\s([^>]*?)/>");
		private static readonly Regex Attribute = new Regex("(\\w+)=\"([^\"]*)\"");
		private static readonly Regex Id = new Regex("\\bid=\"([^\"]*)\"");

		private readonly Dictionary<string, string> m_Prefixes = new Dictionary<string, string>();
		private Dictionary<string, string> m_Attributes = new Dictionary<string, string>();
		private string m_Template;
		/// <summary>
		/// Index where the next search starts, just past the last tag returned.
		/// </summary>
		private int m_Position;

		public void OpenWebForm()
		{
			using (Stream stream = typeof(TemplateHelper).Assembly.GetManifestResourceStream("WebFormTemplate.html"))
			using (StreamReader reader = new StreamReader(stream))
				m_Template = reader.ReadToEnd();
			m_Position = 0;
		}

		public void AddPrefixWebFormId(string id, string prefix)
		{
			m_Prefixes[id] = prefix;
		}

		public TemplateHelperWebFormResult NextWebFormElement()
		{
			Match element = Element.Match(m_Template, m_Position);
			int end = element.Success ? element.Index : m_Template.Length;
			// With prefix "W" registered for "Table1", id="Table1" becomes id="WTable1". Ids
			// without a prefix stay as written.
			string previous = Id.Replace(m_Template.Substring(m_Position, end - m_Position), id =>
				m_Prefixes.TryGetValue(id.Groups[1].Value, out string prefix) ? "id=\"" + prefix + id.Groups[1].Value + "\"" : id.Value);
			// A fresh dictionary keeps the previous tag's attributes from carrying over. When no
			// tag is found, Groups[1] is empty, so AttributeValue then returns "".
			m_Attributes = new Dictionary<string, string>();
			foreach (Match attribute in Attribute.Matches(element.Groups[1].Value))
				m_Attributes[attribute.Groups[1].Value] = attribute.Groups[2].Value;
			// On the last call the failed match has length 0, so the position becomes the template
			// length. Later calls then return empty markup as WebFormEnd again.
			m_Position = end + element.Length;
			// Enum.Parse is case-sensitive and throws when the type attribute is missing or names
			// no TemplateElementType member.
			TemplateElementType type = element.Success ? Enum.Parse<TemplateElementType>(AttributeValue("type")) : TemplateElementType.WebFormEnd;
			// Only carriage returns and line feeds are trimmed from the ends; spaces and tabs
			// stay.
			return new TemplateHelperWebFormResult(type, previous.Trim('\r', '\n'));
		}

		// An attribute of the element last reached, "" where it has none.
		public string AttributeValue(string name)
		{
			return m_Attributes.TryGetValue(name, out string value) ? value : "";
		}
	}
}
