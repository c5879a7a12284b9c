using System.Xml;
using Artech.Architecture.Common.Objects;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXWorkWith
{
	// A PXWorkWith instance: its document, of the KB it belongs to. The root names the
	// transaction that the instance works with (transaction="").
	public class PXWorkWithInstance
	{
		public PXWorkWithInstance(KBModel model, XmlDocument document)
		{
			Model = model;
			Document = document;
		}

		public KBModel Model { get; }

		public XmlDocument Document { get; }
	}

	// A grid element of the instance: a <selection> or a <prompt> node.
	public class UGridElement
	{
		public UGridElement(XmlNode node)
		{
			Node = node;
		}

		public XmlNode Node { get; }

		public string Name => Global.NodeName(Node);
	}
}
