// Stand-in for the HTML help viewer (MSUtilities.MSUtils.HtmlHelp): prints the file and topic it is
// asked to show.
using System;

namespace MSUtilities
{
	public class MSUtils
	{
		public static int HtmlHelp( int hwndCaller, string strFile, int nCommand, string strTopic )
		{
			Console.WriteLine( "HtmlHelp: " + strFile + ", topic " + strTopic );
			return 0;
		}
	}
}
