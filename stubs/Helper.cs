// Stand-in for the GeneXus SDK (Artech): the property table that a template's properties are kept
// in. It is not the product; it keeps the values and the specs it is handed.
using System;
using System.Collections.Generic;

namespace Artech.Helper
{
	public class PropertySpec
	{
		public PropertySpec(string name, Type type, string category, string description)
		{
			Name = name;
			Type = type;
			Category = category;
			Description = description;
		}

		public string Name { get; }
		public Type Type { get; }
		public string Category { get; }
		public string Description { get; }
	}

	public class PropertyBag
	{
		public List<PropertySpec> Properties { get; } = new List<PropertySpec>();
	}

	public class PropertyTable : PropertyBag
	{
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		// A property never set reads as null.
		public object this[string name]
		{
			get { return m_Values.TryGetValue(name, out object value) ? value : null; }
			set { m_Values[name] = value; }
		}
	}
}
