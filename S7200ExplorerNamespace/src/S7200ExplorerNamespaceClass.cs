using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using S7200ExplorerNamespace.Utils;
using WindowsShell.Nspace;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// The namespace extension's shared menu entries, help, and icons.
	/// </summary>
	public class S7200ExplorerNamespaceClass
	{
		/// <summary>Device types in the order of their icons in the icon file.</summary>
		private static readonly ePidlTypes[] s_aeIconTypes = { ePidlTypes.Plc, ePidlTypes.Td, ePidlTypes.Unknown, ePidlTypes.Missing, ePidlTypes.NoDevices };

		public static bool IsDebug()
		{
#if DEBUG
			return true;
#else
			return false;
#endif
		}

		/// <summary>Adds the communication entries to a device's menu.</summary>
		public static void CreateMenuCommItems( ArrayList items )
		{
			items.Add( new ShellMenuItem( StringUtils.GetString("_Refresh"), null, new System.EventHandler( EventHandlerRefresh )));
		}

		public static void EventHandlerRefresh( object sender, System.EventArgs args )
		{
			NetworkFolder.Refresh();
		}

		public static string GetHelpFile()
		{
			return Path.Combine( Path.GetDirectoryName( GetIconFile()), "S7200ExplorerNamespace.chm" );
		}

		public static string GetHelpTopic()
		{
			return "NetworkDevices.htm";
		}

		/// <summary>The file that holds the icons: this assembly.</summary>
		public static string GetIconFile()
		{
			return Assembly.GetExecutingAssembly().Location;
		}

		public static int GetShortcutIconOrdinal( int nType )
		{
			return Array.IndexOf( s_aeIconTypes, (ePidlTypes) nType );
		}

		public static Icon GetIconFromTypeID( int nType )
		{
			return new Icon( Assembly.GetExecutingAssembly().GetManifestResourceStream( "S7200ExplorerNamespace.res." + (ePidlTypes) nType + ".ico" ));
		}
	}
}
