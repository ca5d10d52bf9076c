/*
 * Reads strings by key from the assembly's embedded string table, and turns fixed-size byte fields
 * into text.
 */
using System.Resources;
using System.Text;

namespace S7200ExplorerNamespace.Utils
{
	/// <summary>
	/// Strings from the assembly's string resource, and byte conversions.
	/// </summary>
	public class StringUtils
	{
		private static readonly ResourceManager s_cResources = new ResourceManager( "S7200ExplorerNamespace.res.Strings", typeof( StringUtils ).Assembly );

		public static string GetString( string strKey )
		{
			return s_cResources.GetString( strKey );
		}

		public static string GetStringAngleBracketed( string strKey )
		{
			return "<" + GetString( strKey ) + ">";
		}

		public static string ByteArrayToString( byte[] abyData )
		{
			// Each byte becomes one character, so zero padding stays in the result as '\0'
			// characters; CreateItem cuts it off.
			return Encoding.ASCII.GetString( abyData );
		}
	}
}
