/*
 * Tests the device items against a network file that the communication driver reads at each call.
 * xUnit makes a new instance for each test, so each one starts with COMM200_NETWORK pointing at a
 * fresh temporary file holding three devices and with the console captured. Shell notices and help
 * calls print to the console, so the tests assert on that text. Dispose restores the console and
 * deletes the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommDeviceManagement;
using WindowsShell.Interop;
using WindowsShell.Nspace;
using Xunit;

namespace S7200ExplorerNamespace.Tests
{
	/// <summary>The devices come from a network file of the driver stand-in; the shell's output is read from the console.</summary>
	public class DeviceFolderTests : IDisposable
	{
		/// <summary>
		/// GetTempFileName creates an empty file, which the constructor then overwrites.
		/// </summary>
		private readonly string m_strNetwork = Path.GetTempFileName();
		private readonly StringWriter m_cOutput = new StringWriter();
		/// <summary>
		/// Kept so that Dispose can put the real console back after each test.
		/// </summary>
		private readonly TextWriter m_cConsole = Console.Out;

		public DeviceFolderTests()
		{
			Environment.SetEnvironmentVariable( "COMM200_NETWORK", m_strNetwork );
			Console.SetOut( m_cOutput );
			// Each line is address, base type, then type text. Base 224 makes a PLC, base 0 with
			// "TD 200" a text display, and base 0 with "EM 277" an unknown device.
			WriteNetwork( "2 224 CPU 224 REL", "1 0 TD 200", "5 0 EM 277" );
		}

		public void Dispose()
		{
			Console.SetOut( m_cConsole );
			File.Delete( m_strNetwork );
		}

		private void WriteNetwork( params string[] astrLines )
		{
			File.WriteAllLines( m_strNetwork, astrLines );
		}

		private static DeviceFolderBase[] Devices()
		{
			return NetworkFolder.IdentifyDevices().Cast<DeviceFolderBase>().ToArray();
		}

		private static string[] MenuTexts( DeviceFolderBase cItem )
		{
			// A debug build ends each menu with a separator and a PIDL view entry. Those are
			// checked here and the remaining texts returned, so callers' assertions hold in either
			// build.
			string[] astrDebug = S7200ExplorerNamespaceClass.IsDebug() ? new[] { "-", "DEBUG: View PIDL data" } : new string[0];
			Assert.Equal( astrDebug, cItem.MenuItems.Skip( cItem.MenuItems.Length - astrDebug.Length ).Select( m => m.Text ?? "-" ));
			return cItem.MenuItems.Take( cItem.MenuItems.Length - astrDebug.Length ).Select( m => m.Text ?? "-" ).ToArray();
		}

		private static void Invoke( DeviceFolderBase cItem, string strText )
		{
			cItem.MenuItems.First( m => m.Text == strText ).Invoke();
		}

		[Fact]
		public void BrowseListsEachDeviceOrNoDevices()
		{
			DeviceFolderBase[] acItems = Devices();
			// Items keep the order of the file, not of the address. CreateItem turns "CPU 224 REL"
			// into "CPU 224 - REL".
			Assert.Equal( new[] { "(2) CPU 224 - REL", "(1) TD 200", "(5) Unknown Device" }, acItems.Select( d => d.GetDisplayName( NameOptions.InFolder )));
			Assert.Equal( new[] { "S7200 PLC", "Text Display", "<Unknown Device>" }, acItems.Select( d => d.GetColumnValue( new DevTypeColumn())));
			Assert.All( acItems, d => Assert.True( d.IsValid()));
			Assert.NotNull( acItems[0].GetIcon( false ).Icon );

			// An empty file gives no devices, so IdentifyDevices returns its single NoDevices
			// item.
			WriteNetwork();
			DeviceFolderBase cNoDevices = Devices().Single();
			Assert.Equal( "No devices found", cNoDevices.DisplayName );
			Assert.Equal( (int) ePidlTypes.NoDevices, cNoDevices.GetPidlType());
		}

		[Fact]
		public void DeviceMenu()
		{
			Assert.Equal( new[] { "Explore", "Open", "-", "Refresh", "Create Shortcut", "-", "Help" }, MenuTexts( Devices()[0] ));
		}

		[Fact]
		public void CreateShortcutWritesTheFlaggedIdListAndTheShortcutOpensTheDevice()
		{
			WriteNetwork( "7 226 CPU 226 LINK TEST" );
			DeviceFolderBase cItem = Devices()[0];
			// Cloned before the menu entry runs, so the assertion below shows that creating the
			// shortcut leaves the item's own PathData unchanged.
			byte[][] byaPathData = cItem.PathData.Select( a => (byte[]) a.Clone()).ToArray();
			// The desktop folder may not exist under the test's home, so it is created.
			string strDesktop = Environment.GetFolderPath( Environment.SpecialFolder.Desktop );
			Directory.CreateDirectory( strDesktop );
			ShellLink link = new ShellLink();
			link.ShortCutFile = Path.Combine( strDesktop, "(7) CPU 226 LINK TEST.lnk" );

			Invoke( cItem, "Create Shortcut" );
			link.Load();
			File.Delete( link.ShortCutFile );

			Assert.Equal( byaPathData, cItem.PathData );
			Assert.Equal( 7, MenuTexts( cItem ).Length );
			Assert.Equal( S7200ExplorerNamespaceClass.GetIconFile(), link.IconPath );
			Assert.Equal( 0, link.IconIndex );
			Assert.Equal( byaPathData[0], link.IDList[0] );
			// The item's segment in the link has its from-shortcut flag byte set to 1. Its
			// remaining bytes equal the item's own.
			Assert.Equal( 1, link.IDList[1][0] );
			Assert.Equal( byaPathData[1].Skip( 1 ), link.IDList[1].Skip( 1 ));

			// Rebuilt the way the shell opens a link, from the parent segments, the type and then
			// the flagged segment. An item restored from a shortcut offers only Explore and Open.
			DeviceFolderBase cRestored = DeviceFolderBase.CreateFromId( new LogicalAddress(), link.IDList.Take( 1 ).ToArray(), ePidlTypes.Plc );
			cRestored.RestoreFromSegment( link.IDList[1] );
			Assert.Equal( "(7) CPU 226 LINK TEST", cRestored.DisplayName );
			Assert.Equal( new[] { "Explore", "Open" }, MenuTexts( cRestored ));
		}

		[Fact]
		public void HelpAsksTheViewerForFileAndTopic()
		{
			if( S7200ExplorerNamespaceClass.IsDebug())
			{
				return;		// a debug build shows a message box first
			}
			Invoke( Devices()[0], "Help" );
			Assert.Contains( "HtmlHelp: " + S7200ExplorerNamespaceClass.GetHelpFile() + ", topic " + S7200ExplorerNamespaceClass.GetHelpTopic(), m_cOutput.ToString());
		}

		[Fact]
		public void HexViewShowsEachRowInHex()
		{
			// One title and one row: label "0" and bytes 0x01 and 0xEE, expected as "0: 01 EE".
			ArrayList cRows = new ArrayList { "Pidls for x", new ArrayList { "0", (byte) 0x01, (byte) 0xee }};
			using( HexView hv = new HexView( ref cRows ))
			{
				Assert.Equal( "Pidls for x", hv.Text );
				Assert.Equal( "0: 01 EE", ((ListBox) hv.Controls[0]).Items[0] );
			}
		}

		[Fact]
		public void RefreshRemovesTheDevicesThatLeftAndUpdatesTheOthers()
		{
			DeviceFolderBase[] acItems = Devices();
			// The device at address 5 leaves the network before Refresh runs.
			WriteNetwork( "2 224 CPU 224 REL", "1 0 TD 200" );

			Invoke( acItems[0], "Refresh" );

			Assert.Contains( "shell: UpdateDir (2) CPU 224 - REL", m_cOutput.ToString());
			Assert.Contains( "shell: UpdateDir (1) TD 200", m_cOutput.ToString());
			// Each earlier item is checked against the new file. Addresses 2 and 1 still match and
			// get UpdateDir, while 5 is gone and gets RmDir.
			Assert.Contains( "shell: RmDir (5) Unknown Device", m_cOutput.ToString());
			Assert.True( acItems[1].IsValid());
		}

		[Fact]
		public void RestoreGivesBackTheItemOfVersionZeroAndOnlyTheTypeOfAnother()
		{
			DeviceFolderBase cItem = Devices()[1];
			byte[] abyData = cItem.Persist();
			DeviceFolderBase cRestored = DeviceFolderBase.CreateFromId( new LogicalAddress(), null, ePidlTypes.Unknown );
			cRestored.Restore( abyData );
			Assert.Equal( (int) ePidlTypes.Td, cRestored.GetPidlType());
			Assert.Equal( "(1) TD 200", cRestored.GetFullName());
			Assert.True( cItem.GetLogicalAddress() == cRestored.GetLogicalAddress());

			// Setting byte 4 to 1 gives data from which Restore takes only the type. The name then
			// falls back to "Unknown Device".
			abyData[4] = 1;
			cRestored = DeviceFolderBase.CreateFromId( new LogicalAddress(), null, ePidlTypes.Unknown );
			cRestored.Restore( abyData );
			Assert.Equal( (int) ePidlTypes.Td, cRestored.GetPidlType());
			Assert.Equal( "Unknown Device", cRestored.GetFullName());
		}

		[Fact]
		public void CompareToSortsByAddressAndByType()
		{
			DeviceFolderBase[] acItems = Devices();
			DevAddrColumn cAddress = new DevAddrColumn();
			// By address, 2 against 1 gives 1, the reverse -1 and an item against itself 0. By
			// type, the PLC sorts before the text display and that before the unknown device.
			Assert.Equal( new[] { 1, -1, 0 }, new[] { acItems[0].CompareTo( cAddress, acItems[1] ), acItems[1].CompareTo( cAddress, acItems[0] ), acItems[0].CompareTo( cAddress, acItems[0] ) });
			DevTypeColumn cType = new DevTypeColumn();
			Assert.Equal( new[] { -1, 1, -1, 1, 0 }, new[] { acItems[0].CompareTo( cType, acItems[1] ), acItems[1].CompareTo( cType, acItems[0] ),
				acItems[1].CompareTo( cType, acItems[2] ), acItems[2].CompareTo( cType, acItems[1] ), acItems[2].CompareTo( cType, acItems[2] ) });
		}

		[Fact]
		public void CheckChangeEventMatchesTheDeviceAtItsAddress()
		{
			DeviceFolderBase cPlc = Devices()[0];
			// Zero means no change. A new type text at the same address and base type stays
			// unchanged. A different base type, a different PLC type text or an unreadable network
			// each give RmDir.
			Assert.Equal( (ShellChangeEvents) 0, cPlc.CheckChangeEvent());
			WriteNetwork( "2 224 UNKNOWN" );
			Assert.Equal( (ShellChangeEvents) 0, cPlc.CheckChangeEvent());
			WriteNetwork( "2 226 UNKNOWN" );
			Assert.Equal( ShellChangeEvents.RmDir, cPlc.CheckChangeEvent());
			WriteNetwork( "2 224 CPU 224 XP" );
			Assert.Equal( ShellChangeEvents.RmDir, cPlc.CheckChangeEvent());
			File.Delete( m_strNetwork );
			Assert.Equal( ShellChangeEvents.RmDir, cPlc.CheckChangeEvent());
		}
	}
}
