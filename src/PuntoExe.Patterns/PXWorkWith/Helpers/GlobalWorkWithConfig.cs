using System.Collections.Generic;
using System.Xml;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXWorkWith.Helpers
{
	// The PXWorkWith settings in force while a web form is written: GridWebForm loads them from the
	// KB's settings document at the start of each render.
	public class GlobalWorkWithConfig
	{
		private readonly XmlElement m_Settings;

		private GlobalWorkWithConfig(XmlDocument settings)
		{
			m_Settings = settings.DocumentElement;
		}

		public static GlobalWorkWithConfig Config { get; private set; }

		public static void FromXml(XmlDocument settings)
		{
			Config = new GlobalWorkWithConfig(settings);
		}

		public string Theme(string name)
		{
			return Global.AttributeValue(m_Settings.SelectSingleNode("ThemeClasses"), name);
		}

		public string Label(string name)
		{
			return Global.AttributeValue(m_Settings.SelectSingleNode("Labels"), name);
		}

		public string Form(string name)
		{
			return Global.AttributeValue(m_Settings.SelectSingleNode("Form"), name);
		}

		// The pattern's standard action of that name (refresh, search, paging, modes, prompt).
		internal XmlNode Action(string name)
		{
			foreach (XmlNode action in m_Settings.SelectNodes("Actions/action"))
				if (Global.NodeName(action) == name)
					return action;
			throw new Artech.Packages.Patterns.PatternApplicationException("The PXWorkWith settings have no action " + name);
		}
	}

	// The general part of the same settings: the scripts that every pattern web form includes.
	public class GlobalConfigGeneral
	{
		public static GlobalConfigGeneral Config { get; private set; }

		public List<string> Javascripts { get; } = new List<string>();

		public static void FromXml(XmlDocument settings)
		{
			Config = new GlobalConfigGeneral();
			foreach (XmlNode script in settings.DocumentElement.SelectNodes("General/Javascript"))
				Config.Javascripts.Add(Global.AttributeValue(script, "src"));
		}
	}
}
