using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXWorkWith;
using PuntoExe.Patterns.PXWorkWith.Helpers;

// The settings are the pattern's global state: the tests take them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PXWorkWith.Tests
{
	// Does the host's part as the example does: the sample's KB and instances, a template from the factory.
	internal static class Host
	{
		/// <summary>
		/// Each call loads the file afresh, so a test may change the model's settings without
		/// touching another test. The path is relative to the working directory.
		/// </summary>
		public static KBModel Kb() => KBModel.Load("sample/KB.xml");

		public static XmlDocument Instance(string name)
		{
			XmlDocument document = new XmlDocument();
			document.Load("sample/" + name);
			return document;
		}

		/// <summary>
		/// The first selection or prompt element in document order. A prompt instance goes through
		/// the same path as a work-with one.
		/// </summary>
		public static XmlNode Grid(XmlDocument instance) => instance.SelectSingleNode("//selection | //prompt");

		public static string RenderGrid(string templateName, XmlDocument instance, KBModel model)
		{
			Template template = TemplatesClassesFactory.GetTemplateInstance(templateName);
			// Instance, GridElement and GridNode are all read by the template, and all three come
			// from the same grid node.
			template.SetProperty("Instance", new PXWorkWithInstance(model, instance));
			template.SetProperty("GridElement", new UGridElement(Grid(instance)));
			template.SetProperty("GridNode", Grid(instance));
			return Render(template);
		}

		// A section template on its own, with the settings loaded as GridWebForm loads them.
		public static string RenderSection(string templateName, params (string Name, object Value)[] properties)
		{
			// A new KBModel holds no saved pattern settings. The settings go into global config,
			// which is why the tests run one at a time.
			XmlDocument settings = PXWorkWithSettings.Get(new KBModel()).ToXmlDocument();
			GlobalWorkWithConfig.FromXml(settings);
			GlobalConfigGeneral.FromXml(settings);
			Template template = TemplatesClassesFactory.GetTemplateInstance(templateName);
			foreach ((string name, object value) in properties)
				template.SetProperty(name, value);
			return Render(template);
		}

		public static XmlNode Node(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			return document.DocumentElement;
		}

		private static string Render(Template template)
		{
			StringWriter writer = new StringWriter();
			// Starting with no pending new line keeps the first text from being indented.
			bool newLinePending = false;
			template.Render(writer, ref newLinePending);
			return writer.ToString();
		}
	}
}
