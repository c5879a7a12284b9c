/*
 * Builds the property set of a variable's control. ToDictionary starts an empty dictionary and
 * lets the subclass's AddToDictionary fill it: a checkbox adds its control type, caption and
 * checked and unchecked values, and a combo box adds its control type and its values joined into
 * one string. Each call returns a new dictionary.
 */
using System.Collections.Generic;
using System.Linq;

namespace PuntoExe.Patterns.PXTools.Helper
{
	// The control properties of a variable, handed to WebForm.Variable as a dictionary.
	public abstract class HtmlControlDefault
	{
		public Dictionary<string, object> ToDictionary()
		{
			Dictionary<string, object> properties = new Dictionary<string, object>();
			AddToDictionary(properties);
			return properties;
		}

		public abstract void AddToDictionary(Dictionary<string, object> properties);
	}

	public class HtmlControlCheckbox : HtmlControlDefault
	{
		private readonly string m_Caption;
		private readonly string m_CheckedValue;
		private readonly string m_UncheckedValue;

		public HtmlControlCheckbox(string caption, string checkedValue, string uncheckedValue)
		{
			m_Caption = caption;
			m_CheckedValue = checkedValue;
			m_UncheckedValue = uncheckedValue;
		}

		public override void AddToDictionary(Dictionary<string, object> properties)
		{
			properties["ControlType"] = "Check Box";
			properties["Caption"] = m_Caption;
			properties["CheckedValue"] = m_CheckedValue;
			properties["UncheckedValue"] = m_UncheckedValue;
		}
	}

	public class HtmlControlCombobox : HtmlControlDefault
	{
		// value, text; in the order added.
		public Dictionary<string, string> ControlValues { get; } = new Dictionary<string, string>();

		public override void AddToDictionary(Dictionary<string, object> properties)
		{
			properties["ControlType"] = "Combo Box";
			// Each pair becomes value:text, and the pairs are joined by commas: values 1 → Name
			// and 2 → Date give "1:Name,2:Date"; a combo with no values gives an empty string.
			properties["Values"] = string.Join(",", ControlValues.Select(value => value.Key + ":" + value.Value));
		}
	}
}
