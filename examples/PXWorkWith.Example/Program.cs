// Does the GeneXus host's part, and no more: loads the KB and a PXWorkWith instance, takes the
// template named on the command line from the factory, sets its properties and renders it.
// usage: PXWorkWith.Example <template> <instance.xml> <kb.xml>
using System;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Packages.Patterns;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXWorkWith;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length != 3)
			return Fail("usage: PXWorkWith.Example <template> <instance.xml> <kb.xml>");
		Template template = TemplatesClassesFactory.GetTemplateInstance(args[0]);
		if (template == null)
			return Fail("unknown template: " + args[0]);
		foreach (string path in new[] { args[1], args[2] })
			if (!File.Exists(path))
				return Fail("file not found: " + path);

		KBModel model = KBModel.Load(args[2]);
		XmlDocument document = new XmlDocument();
		document.Load(args[1]);
		XmlNode gridNode = document.SelectSingleNode("//selection | //prompt");
		if (gridNode == null)
			return Fail("no <selection> or <prompt> grid in " + args[1]);
		template.SetProperty("Instance", new PXWorkWithInstance(model, document));
		template.SetProperty("GridElement", new UGridElement(gridNode));
		template.SetProperty("GridNode", gridNode);
		// As GeneXus, keep no half-written form: write it out only once the render has completed.
		StringWriter form = new StringWriter();
		bool newLinePending = false;
		try
		{
			template.Render(form, ref newLinePending);
		}
		catch (PatternApplicationException e)
		{
			return Fail(e.Message.Replace("\r", " ").Replace("\n", " "));
		}
		Console.WriteLine(form.ToString());
		return 0;
	}

	private static int Fail(string message)
	{
		Console.Error.WriteLine(message);
		return 1;
	}
}
