// Stand-in for the GeneXus SDK (Artech): the template engine base that the compiled templates
// derive from. It is not the product; it does the plain work that the templates ask of it.
using System;
using System.IO;
using Artech.Helper;

namespace Artech.TemplateEngine
{
	public interface ITemplateInterface
	{
		void RenderCode(TextWriter writer);
		void DisposeDomain();
		void CreateEmptyPropertiesTable();
		PropertyTable PropertiesObject { get; set; }
	}

	public interface ITemplateInfoInterface
	{
		string DirectoryName { get; set; }
		string LanguageString { get; set; }
		string Description { get; set; }
		string TargetLanguage { get; set; }
	}

	[Serializable]
	public abstract class Template
	{
		public int IndentLevel { get; set; }

		protected TextWriter Response;

		protected bool m_NewLinePending;

		// Writes the value's text; after a new line, the text starts IndentLevel tabs in.
		public void Write(TextWriter writer, object value)
		{
			string text = value == null ? "" : value.ToString();
			if (text.Length == 0)
				return;
			if (m_NewLinePending && IndentLevel > 0)
				writer.Write(new string('\t', IndentLevel));
			writer.Write(text);
			m_NewLinePending = text.EndsWith("\n");
		}

		public void SetProperty(string name, object value)
		{
			if (name == "IndentLevel")
				IndentLevel = (int)value;
			else
				((ITemplateInterface)this).PropertiesObject[name] = value;
		}

		public void Render(TextWriter writer, ref bool newLinePending)
		{
			Response = writer;
			m_NewLinePending = newLinePending;
			((ITemplateInterface)this).RenderCode(writer);
			newLinePending = m_NewLinePending;
		}
	}
}
