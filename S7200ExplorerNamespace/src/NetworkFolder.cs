using System;
using System.Collections;
using System.Runtime.InteropServices;
using CommDeviceManagement;
using CommUtils;
using Interop.CComm200;
using S7200ExplorerNamespace.Helpers;
using S7200ExplorerNamespace.Utils;
using WindowsShell.Nspace;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// The folder of the devices found on the communication network.
	/// </summary>
	public class NetworkFolder
	{
		/// <summary>The identified devices, keyed by their in-folder name.</summary>
		public static Hashtable s_cIdentifiedDevices;

		/// <summary>The network folder's own ID list, the parent of every device's.</summary>
		private static readonly byte[][] s_byaPathData = { BitConverter.GetBytes( (int) ePidlTypes.Network ) };

		/// <summary>
		/// Identifies the devices on the network from the driver's life list; a single "no devices"
		/// item when there are none.
		/// </summary>
		public static ArrayList IdentifyDevices()
		{
			ArrayList cItems = new ArrayList();
			s_cIdentifiedDevices = new Hashtable();
			using( CommObj commObj = new CommObj())
			{
				int nDevices;
				IntPtr p_sCOMM200_DEVICE_LIFE_LIST;
				if( commObj.Open() && commObj.GetDeviceIdentities( out p_sCOMM200_DEVICE_LIFE_LIST, out nDevices, false ))
				{
					UnmanagedPtr pEntry = new UnmanagedPtr( p_sCOMM200_DEVICE_LIFE_LIST, Marshal.SizeOf( typeof( sCOMM200_DEVICE_LIFE_LIST )));
					for( int i = 0; i < nDevices; ++i )
					{
						sCOMM200_DEVICE_LIFE_LIST cdl = (sCOMM200_DEVICE_LIFE_LIST) Marshal.PtrToStructure( (IntPtr) pEntry, typeof( sCOMM200_DEVICE_LIFE_LIST ));
						DeviceFolderBase pItem = CreateItem( ref cdl );
						s_cIdentifiedDevices[pItem.GetDisplayName( NameOptions.InFolder )] = pItem;
						cItems.Add( pItem );
						++pEntry;
					}
					Marshal.FreeCoTaskMem( p_sCOMM200_DEVICE_LIFE_LIST );
				}
				else
				{
					commObj.DisplayError();
				}
				commObj.Close();
			}
			if( cItems.Count == 0 )
			{
				cItems.Add( DeviceFolderBase.CreateFromId( new LogicalAddress(), s_byaPathData, ePidlTypes.NoDevices ));
			}
			return cItems;
		} // IdentifyDevices

		/// <summary>
		/// Makes a device's item: a PLC where the base PLC type is known, a text display where its
		/// type begins with "TD", else an unknown device. PLCs and text displays are named by their
		/// type in the form that CheckChangeEvent compares.
		/// </summary>
		private static DeviceFolderBase CreateItem( ref sCOMM200_DEVICE_LIFE_LIST cdl )
		{
			string strDeviceType = StringUtils.ByteArrayToString( cdl.m_aszDeviceType );
			int nIdx = strDeviceType.IndexOf( '\0' );
			if( nIdx != -1 )
			{
				strDeviceType = strDeviceType.Substring( 0, nIdx );
			}
			strDeviceType = strDeviceType.Replace( " REL", " - REL" );

			ePidlTypes eType = ePidlTypes.Unknown;
			if( cdl.m_eBasePLCType != eCOMM200_BASE_PLC_TYPES.eCOMM200_BASE_PLC_TYPE_UNKNOWN )
				eType = ePidlTypes.Plc;
			else if( strDeviceType.StartsWith( "TD" ))
				eType = ePidlTypes.Td;

			DeviceFolderBase pItem = DeviceFolderBase.CreateFromId( new LogicalAddress( ref cdl, 0 ), s_byaPathData, eType );
			if( eType != ePidlTypes.Unknown )
			{
				pItem.DisplayName = strDeviceType;
			}
			return pItem;
		} // CreateItem

		/// <summary>
		/// Identifies the devices again and tells the shell of each earlier one: removed where its
		/// CheckChangeEvent says so, else updated.
		/// </summary>
		public static void Refresh()
		{
			Hashtable cEarlierDevices = s_cIdentifiedDevices;
			IdentifyDevices();
			if( cEarlierDevices == null )
			{
				return;
			}
			foreach( DeviceFolderBase pItem in cEarlierDevices.Values )
			{
				if( pItem.CheckChangeEvent() == ShellChangeEvents.RmDir )
					pItem.NotifyRemove();
				else
					pItem.NotifyUpdate();
			}
		} // Refresh
	}
}
