// Does the GeneXus host's part, and no more: loads the KB and a PXWorkWith instance, takes the
// template named on the command line from the factory, sets its properties and renders it.
// usage: PXWorkWith.Example <template> <instance.xml> <kb.xml>
using System;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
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
		bool newLinePending = false;
		template.Render(Console.Out, ref newLinePending);
		Console.WriteLine();
		return 0;
	}

	private static int Fail(string message)
	{
		Console.Error.WriteLine(message);
		return 1;
	}
}
