/*
 * Writes a script text block and then a run-script control variable to a text writer, and holds
 * descriptive settings plus a property table for each instance. The descriptive properties use
 * static backing fields shared by all instances, while the property table belongs to each
 * instance.
 */
using System;
namespace Artech.TemplateEngine 

{
	[Serializable]
	public class JavascriptForm : Template, ITemplateInterface,ITemplateInfoInterface
	{

		protected Artech.Helper.PropertyTable m_Properties = CreatePropertiesTable();



		#region Constructor



		public JavascriptForm()

		{
		}



		#endregion Constructor


		
		#region Properties



		/// <summary>
		/// Like the other descriptive properties below, the setter writes a static field, so a
		/// value set through one instance is seen by every instance.
		/// </summary>
		public virtual string DirectoryName
		{
			get {return(myDirectoryName);}
			set {myDirectoryName = value;}
			}

		public virtual string LanguageString
		{
			get {return(myLanguageString);}
			set {myLanguageString = value;}
		}
		
		
		public virtual string Description
		{
			get {return(myDescription);}
			set {myDescription = value;}
		}
		
		public virtual string TargetLanguage
		{
			get {return(myTargetLanguage);}
			set {myTargetLanguage = value;}
		}
		
		public virtual  Artech.Helper.PropertyTable PropertiesObject
		{
			get {return(m_Properties);}
			set {m_Properties=value;}
		}


		/// <summary>
		/// Replaces the current table with a new empty one, so any table assigned earlier through
		/// PropertiesObject is dropped from this instance.
		/// </summary>
		public virtual void CreateEmptyPropertiesTable()
		{
			m_Properties = CreatePropertiesTable();
		}
		
		#endregion Properties

		#region Methods

		
		public virtual void RenderCode(System.IO.TextWriter writer)
		{
			Write(writer, PuntoExe.Patterns.PXTools.Helper.PXTForm.TextBlock("htmScript"));
			Write(writer, " \r\n");

// The ControlType entry is the only argument passed with the RunScript variable.
System.Collections.Generic.Dictionary<string, object> arguments = new System.Collections.Generic.Dictionary<string, object>();

arguments["ControlType"] = "Run Javascript";

 Write(writer, Artech.Genexus.Common.Helpers.WebForm.Variable("RunScript", "", null, arguments)); 
Write(writer, "\r\n");
		}

		
		public virtual void DisposeDomain()
		{
		}

		#endregion Methods


		#region Implementation


		private static string myDirectoryName = @"P:\Patterns\PuntoExe\5.0\for XTilo\DktCompiler\PXWorkWith\";

		public static string myLanguageString = "C#";

		public static string myDescription = @"Security Block for Objects";

		public static string myTargetLanguage = "GX";

		private static Artech.Helper.PropertyTable CreatePropertiesTable()
		{
			Artech.Helper.PropertyTable pt = new Artech.Helper.PropertyTable();

			return pt;
		}



		
		#endregion Implementation
	}
}
