using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommDeviceManagement;
using WindowsShell.Interop;
using WindowsShell.Nspace;

namespace S7200ExplorerNamespace.Example
{
	/// <summary>
	/// Does the shell's part for the namespace extension: with no argument it lists the devices and
	/// their menus; with ADDRESS "MENU TEXT" it shows that device's menu and, on Enter, picks the
	/// entry; with a .lnk file it opens the device the shortcut holds.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main( string[] args )
		{
			if( args.Length == 1 )
			{
				OpenShortcut( args[0] );
				return;
			}
			ArrayList cItems = NetworkFolder.IdentifyDevices();
			if( args.Length == 0 )
			{
				DevAddrColumn cAddress = new DevAddrColumn();
				cItems.Sort( Comparer<object>.Create( ( a, b ) => ((IFolderObject) a).CompareTo( cAddress, (IFolderObject) b )));
				foreach( DeviceFolderBase cListed in cItems )
				{
					Show( cListed );
				}
				return;
			}
			DeviceFolderBase cItem = cItems.Cast<DeviceFolderBase>().First( d => d.Address == args[0] );
			Show( cItem );
			Console.ReadLine();
			cItem.MenuItems.First( m => m.Text == args[1] ).Invoke();
		} // Main

		/// <summary>Restores the item from the last segment of the link's ID list, as the shell does.</summary>
		private static void OpenShortcut( string strFile )
		{
			ShellLink link = new ShellLink();
			link.ShortCutFile = strFile;
			link.Load();
			byte[][] byaParentPathData = link.IDList.Take( link.IDList.Length - 1 ).ToArray();
			byte[] abySegment = link.IDList[link.IDList.Length - 1];
			DeviceFolderBase cItem = DeviceFolderBase.CreateFromId( new LogicalAddress(), byaParentPathData, (ePidlTypes) BitConverter.ToInt32( abySegment, 1 ));
			cItem.RestoreFromSegment( abySegment );
			Show( cItem );
		}

		private static void Show( IFolderObject cItem )
		{
			System.Drawing.Icon icon = cItem.GetIcon( false ).Icon;
			Console.WriteLine( "{0,-24} {1,-18} icon {2}x{3}", cItem.GetDisplayName( NameOptions.InFolder ), cItem.GetColumnValue( new DevTypeColumn()), icon.Width, icon.Height );
			Console.WriteLine( "    " + string.Join( " | ", cItem.MenuItems.Select( m => m.Text ?? "-" )));
		}
	}
}
