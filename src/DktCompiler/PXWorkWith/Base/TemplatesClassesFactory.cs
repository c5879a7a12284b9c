/*
 * Maps a template name to a new template instance; names are compared case-sensitively, and any
 * unmatched or null name returns null.
 */
using System;



namespace Artech.TemplateEngine
{
	[Serializable]

	public class TemplatesClassesFactory
	{

		private TemplatesClassesFactory()
		{
		}

		public static Template GetTemplateInstance(string templateName)

		{
			
		// Prompt requests reuse the grid form class.
		if ( templateName=="PromptWebForm" ) {		return ( new GridWebForm() ); }
		if ( templateName=="GridWebForm" ) {		return ( new GridWebForm() ); }
		if ( templateName=="FilterTemplate" ) {		return ( new FilterTemplate() ); }
		if ( templateName=="FixedData" ) {		return ( new FixedData() ); }
		if ( templateName=="JavascriptForm" ) {		return ( new JavascriptForm() ); }

			return null;

		}
	}
}
