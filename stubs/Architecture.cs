// Stand-in for the GeneXus SDK (Artech): the knowledge base model and the pattern exception.
// It is not the product: the KB is read from a small XML file of the example's, holding the
// pattern settings saved in it and its transactions with their key attributes.
using System;
using System.Collections.Generic;
using System.Xml;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;

namespace Artech.Architecture.Common.Helpers { }
namespace Artech.Architecture.Common.Services { }

namespace Artech.Packages.Patterns
{
	public class PatternApplicationException : Exception
	{
		public PatternApplicationException(string message) : base(message) { }
	}
}

namespace Artech.Architecture.Common.Objects
{
	public class KBModel
	{
		// The settings document of each pattern, by pattern name, where the KB has saved one.
		public Dictionary<string, XmlDocument> PatternSettings { get; } = new Dictionary<string, XmlDocument>(StringComparer.OrdinalIgnoreCase);

		public Dictionary<string, Transaction> Transactions { get; } = new Dictionary<string, Transaction>(StringComparer.OrdinalIgnoreCase);

		// <KnowledgeBase> with <Transaction name=""><Key attribute=""/></Transaction> and
		// <PatternSettings pattern="">(the settings document)</PatternSettings> children.
		public static KBModel Load(string path)
		{
			XmlDocument file = new XmlDocument();
			file.Load(path);
			KBModel model = new KBModel();
			foreach (XmlElement transactionNode in file.DocumentElement.SelectNodes("Transaction"))
			{
				Transaction transaction = new Transaction(transactionNode.GetAttribute("name"));
				foreach (XmlElement key in transactionNode.SelectNodes("Key"))
					transaction.Structure.Root.PrimaryKey.Add(new TransactionAttribute(key.GetAttribute("attribute")));
				model.Transactions[transaction.Name] = transaction;
			}
			foreach (XmlElement settingsNode in file.DocumentElement.SelectNodes("PatternSettings"))
			{
				XmlDocument settings = new XmlDocument();
				settings.AppendChild(settings.ImportNode(settingsNode.SelectSingleNode("*"), true));
				model.PatternSettings[settingsNode.GetAttribute("pattern")] = settings;
			}
			return model;
		}
	}
}
