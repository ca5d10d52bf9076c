using System;
using System.Collections;
using System.IO;
using MSUtilities;
using System.Drawing;
using Interop.CComm200;
using S7200ExplorerNamespace.Helpers;
using S7200ExplorerNamespace.Utils;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommDeviceManagement;
using CommUtils;

using WindowsShell.Nspace;
using WindowsShell.Interop;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// Base class for all PLC / TD based folder device types.
	/// </summary>
	public class DeviceFolderBase : DefaultFolderObject
	{
		protected ePidlTypes m_eDeviceType;
		protected LogicalAddress m_cAddress;
		protected string m_strDisplayName = "";

		public DeviceFolderBase( LogicalAddress cAddress )
		{
			m_cAddress = cAddress;
		}

		public DeviceFolderBase( LogicalAddress cAddress, string strDisplayName ) : this( cAddress )
		{
			m_strDisplayName = strDisplayName;
		}

		/// <summary>
		/// Virtual function used to create the debug menu entries.  This to allow derived classes to
		/// customize menu options based on if S7200ExplorerNamespaceClass.IsDebug() is true or not.
		/// </summary>
		/// <param name="items">Menu item list</param>
		public virtual void CreateMenuDebugItems( ref ArrayList items )
		{
			if( S7200ExplorerNamespaceClass.IsDebug())
			{
				items.Add( ShellMenuItem.CreateSeparator());

				// create debug only AbstractMenuItems
				items.Add( new ShellMenuItem( "DEBUG: View PIDL data", null, new System.EventHandler( EventHandlerViewPidls )));
			}
		}

		/// <summary>
		/// Method to initialize the menu items being displayed
		/// when a right-button click is made on a PLC or TD
		/// device, in Network Neighborhood.
		/// </summary>
		/// <param name="items">Passed by ref, cleared, and updated as necessary.</param>
		public virtual void CreateMenu( ref ArrayList items )
		{
			// clear the sring list
			items = new ArrayList();
			items.Add( CreateExploreMenuItem());
			items.Add( CreateOpenMenuItem());

			// A shortcut item gets only explore and open: no comm entries, no further "Create
			// Shortcut" and no help.
			if( !m_bFromShortcut )
			{
				// add onlay for false, shortcut the shortcut off of itself!
				items.Add( ShellMenuItem.CreateSeparator());
				S7200ExplorerNamespaceClass.CreateMenuCommItems( items );
				// add "Create Shortcut"
				items.Add( CreateMenuItemShortCut());
				items.Add( ShellMenuItem.CreateSeparator());
				items.Add( CreateMenuHelp());
			}
			// Debug entries are appended last, whether or not the item came from a shortcut.
			CreateMenuDebugItems( ref items );
		}

		public ShellMenuItem CreateMenuHelp()
		{
			return new ShellMenuItem(StringUtils.GetString("_Help"), null, new System.EventHandler(EventHandlerHelp));
		}

		public void EventHandlerHelp( object sender, System.EventArgs args )
		{
			// Display help
			string szHelpFile = S7200ExplorerNamespaceClass.GetHelpFile();
			string szHelpTopic = S7200ExplorerNamespaceClass.GetHelpTopic();
			// In debug builds the help file and topic are shown first so a wrong path can be seen
			// before HtmlHelp runs.
			if( S7200ExplorerNamespaceClass.IsDebug())
			{
				MessageBox.Show( "Help File:" + szHelpFile + ",  Help Topic = " + szHelpTopic );
			}
			MSUtils.HtmlHelp( 0, szHelpFile, 0, szHelpTopic );
		} // EventHandlerHelp

		public override ShellMenuItem[] MenuItems
		{
			get
			{
				ArrayList items = new ArrayList();
				CreateMenu( ref items );
				ShellMenuItem[] menuItems = new ShellMenuItem[items.Count];
				int i = 0;
				// Every entry must be a ShellMenuItem; anything else added by an override throws
				// an InvalidCastException here.
				foreach ( ShellMenuItem item in items )
				{
					menuItems[i++] = item;
				}

				return menuItems;
			} // get
		} // MenuItems

		/// <summary>
		/// Virtual method for retreiving the icon for use as a shell link (shortcut).  We
		/// need to retreive the idx or ordinal of the icon based on the m_bFromShell flag
		/// if it's set.  This method is implemented strictly to let us know when we're being
		/// queried by the shell.  Allowing us to base our shell icon, based on m_bFromShell
		/// </summary>
		/// <returns>Icon index based on m_eDeviceType or m_bFromShell</returns>
		public virtual int GetShellIconIndex()
		{
			return m_nIconIndex;
		} // GetShellIconIndex

		public virtual ShellMenuItem CreateMenuItemShortCut()
		{
			return new ShellMenuItem( StringUtils.GetString("_CreateShortcut"), null, new System.EventHandler(EventHandlerCreateShortcut));
		}

		public void EventHandlerCreateShortcut( object sender, System.EventArgs args )
		{
			// create the shortcut
			ShellLink link = new ShellLink();
			// m_bFromShortcut changes both the menu and the path data, and m_byaPathData is
			// cleared so PathData is rebuilt with the flag set; both are reset afterwards so this
			// item's own view is unaffected.
			m_bFromShortcut = true;
			m_byaPathData = null;
			link.IDList = PathData;
			link.IconPath = S7200ExplorerNamespaceClass.GetIconFile();
			link.IconIndex = GetShellIconIndex();
			// The shortcut lands on the desktop named after DisplayName, so an existing link with
			// the same address and name is overwritten by Save.
			link.ShortCutFile = System.Environment.GetFolderPath( Environment.SpecialFolder.Desktop ) + "\\" + DisplayName + ".lnk";
			link.Save();
			m_bFromShortcut = false;
			m_byaPathData = null;
		}

		/// <summary>
		/// Event handler used to display the pidl stuff.
		/// </summary>
		/// <param name="sender">Object requesting display</param>
		/// <param name="args">EventArgs argument</param>
		public void EventHandlerViewPidls( object sender, System.EventArgs args )
		{
			IEnumerator enumerator = PathData.GetEnumerator();
			ArrayList rows = new ArrayList();
			rows.Add( "Pidls for " + DisplayName );
			int i = 0;
			while( enumerator.MoveNext())
			{
				ArrayList row = new ArrayList();
				byte[] segment = (byte[]) enumerator.Current;
				IEnumerator byteEnumerator = segment.GetEnumerator();
				while( byteEnumerator.MoveNext())
				{
					row.Add( byteEnumerator.Current );
				}
				// The row index is inserted as a string ahead of the bytes to label each PIDL
				// segment in the hex view.
				row.Insert( 0, i.ToString());
				rows.Add( row );
				++i;
			}

			HexView hv = new HexView( ref rows );
			hv.ShowDialog();
		} // EventHandlerViewPidls

		/// <summary>
		/// Virtual funtion to allow the baseclass to implement as well as the derived class.
		/// </summary>
		/// <param name="pOther">other class object</param>
		/// <returns>always true for the base class</returns>
		public virtual bool Equal( DeviceFolderBase pOther )
		{
			// Any two base instances compare equal; derived types narrow this.
			return true;
		}

		/// <summary>
		/// Virtual function that returns reference to m_cAddress.
		/// </summary>
		/// <returns>Reference to this object's logical address</returns>
		public virtual LogicalAddress GetLogicalAddress()
		{
			return m_cAddress;
		}

		/// <summary>
		/// Called to notify the Shell of the update since there's
		/// no interface call it self to notify folders of updates.
		/// </summary>
		override public void NotifyUpdate()
		{
			NotifyChange( ShellChangeEvents.UpdateDir );
		}

		/// <summary>
		/// Called to notify the Shell of removal of this object since
		/// there's no interface call to do it self.
		/// </summary>
		override public void NotifyRemove()
		{
			NotifyChange( ShellChangeEvents.RmDir );
		}

		override public bool IsValid()
		{
			bool isValid = false;

			try
			{
				// Presence is decided by looking up the in-folder name, "(address) name", in the
				// identified device table; a missing table, a missing entry or any exception all
				// mean invalid.
				string displayName = GetDisplayName( NameOptions.InFolder );

				if( NetworkFolder.s_cIdentifiedDevices != null &&
					displayName != null &&
					NetworkFolder.s_cIdentifiedDevices[displayName] != null )
				{
					isValid = true;
				}
			}
			catch
			{
				isValid = false;
			}

			return isValid;
		}

		/// <summary>
		/// Determine that we are a folder or not!
		/// </summary>
		/// <returns></returns>
		public bool IsFolder()
		{
			return ((Attributes & FolderAttributes.Folder) == FolderAttributes.Folder);
		}


		/// <summary>
		/// Overrides the base implementation to provide an explore menu item
		/// </summary>
		/// <returns>An ExploreMenuItem, may return null if the verb or displayname are null</returns>
		protected override ExploreMenuItem CreateExploreMenuItem()
		{
			return CreateExploreMenuItem(StringUtils.GetString("_Explore"), "Explore", ExploreMenuItem.ExploreVerb);
		}
		protected override ExploreMenuItem CreateOpenMenuItem()
		{
			return CreateExploreMenuItem( StringUtils.GetString("_Open"), "Open", ExploreMenuItem.OpenVerb );
		}

		/// <summary>
		/// Static function used to create a network neighborhood object based on the _actual_ PIDL
		/// type, type is gained from the PLC / TD device list associated with the network neighborhood
		/// folder.
		/// </summary>
		/// <param name="cAddress"></param>
		/// <param name="eType"></param>
		/// <returns>Pointer to the newly created PIDL item.</returns>
		public static DeviceFolderBase CreateFromId( LogicalAddress cAddress, byte[][] byaParentPathData, ePidlTypes eType )
		{
			DeviceFolderBase pItem = null;
			// Td, Unknown and Missing all become an UnknownDeviceFolder; any other type returns
			// null, so callers must check the result.
			if( eType == ePidlTypes.Plc )
			{
				pItem = new PlcDeviceFolder( byaParentPathData, "", cAddress, eCOMM200_BASE_PLC_TYPES.eCOMM200_BASE_PLC_TYPE_UNKNOWN );
			}
			else if( eType == ePidlTypes.Td || eType == ePidlTypes.Unknown || eType == ePidlTypes.Missing )
			{
				pItem = new UnknownDeviceFolder( byaParentPathData, StringUtils.GetString("_UnknownDevice"), cAddress, eType );
			}
			else if( eType == ePidlTypes.NoDevices )
			{
				pItem = new NoDevicesItem( byaParentPathData, cAddress );
			}
			return pItem;
		} // CreateFromId

		/// <summary>
		/// Virtual function to get the view columns data.
		/// </summary>
		/// <param name="column">Column info structure</param>
		public override object GetColumnValue(Column column)
		{
			if( column is DevAddrColumn )
			{
				return DisplayName;
			}
			if( column is DevTypeColumn )
			{
				// Missing and every type other than Plc and Td are shown as angle-bracketed text.
				switch( m_eDeviceType )
				{
					case ePidlTypes.Plc:
						return StringUtils.GetString("_S7200PLC");
					case ePidlTypes.Td:
						return StringUtils.GetString("_TextDisplay");
					case ePidlTypes.Missing:
						return StringUtils.GetStringAngleBracketed("_NotPresent");
					default:
						return StringUtils.GetStringAngleBracketed("_UnknownDevice");
				}
			}
			return null;
		}

		/// <summary>
		/// Virtual funtion to get the display name.
		/// </summary>
		/// <param name="opts">Name options (see explorer api)</param>
		public override string GetDisplayName(NameOptions opts)
		{
			if( opts == NameOptions.InFolder )
			{
				return DisplayName;
			}
			else
			{
				return GetFullName();
			}
		}

		/// <summary>
		/// Virtual function to check change events.
		/// </summary>
		public override ShellChangeEvents CheckChangeEvent()
		{
			// RmDir is the result unless the device is found at this address with a matching name,
			// so an absent device, a failed open or a failed query all report the item as removed;
			// 0 means unchanged.
			ShellChangeEvents changeEvent = ShellChangeEvents.RmDir; // normal state, unknown device at address

			// access our commObj to query this devices identity.
			using( CommObj commObj = new CommObj())
			{
				if( commObj.Open())
				{
					try
					{
						// pointer var used to pass off to marshalling pointer incrementor.
						int nDevices;
						IntPtr p_sCOMM200_DEVICE_LIFE_LIST;
						// Now get the device identity list from our CommObj
						if( commObj.GetDeviceIdentities(out p_sCOMM200_DEVICE_LIFE_LIST, out nDevices, false ))
						{
							if( nDevices != 0 )
							{
								sCOMM200_DEVICE_LIFE_LIST cdl;
								// UnmanagedPtr is built with the structure size so that ++pEntry
								// below steps to the next entry in the unmanaged array.
								UnmanagedPtr pEntry = new UnmanagedPtr( p_sCOMM200_DEVICE_LIFE_LIST, Marshal.SizeOf( typeof( sCOMM200_DEVICE_LIFE_LIST )));
								for( int i = 0; i < nDevices; ++i )
								{
									cdl = (sCOMM200_DEVICE_LIFE_LIST) Marshal.PtrToStructure((IntPtr) pEntry, typeof( sCOMM200_DEVICE_LIFE_LIST ));
									LogicalAddress cAddress = new LogicalAddress( ref cdl, 0 );
									if( cAddress == m_cAddress )
									{
										string displayName = StringUtils.ByteArrayToString( cdl.m_aszDeviceType );
										// The device type field is a fixed-size buffer, so
										// everything from the first NUL on is padding and must be
										// cut before comparing names.
										int nIdx = displayName.IndexOf('\0');
										if( nIdx != -1 )
										{
											displayName = displayName.Substring( 0, nIdx );
										}
										// Brings the device-reported name into the " - REL" form
										// so it can equal the stored display name, e.g. "CPU 224
										// REL" becomes "CPU 224 - REL".
										displayName = displayName.Replace(" REL", " - REL");
										if( m_strDisplayName == displayName )
										{
											changeEvent = 0;
											break;
										}

										// The address matched but the name differs: only a 222 or
										// 224 base type reporting "UNKNOWN" is still treated as
										// unchanged.
										switch(cdl.m_eBasePLCType)
										{
											case eCOMM200_BASE_PLC_TYPES.eCOMM200_BASE_PLC_TYPE_222:
												if (displayName.CompareTo("UNKNOWN") == 0)
													changeEvent = 0;
												else
													changeEvent = ShellChangeEvents.RmDir;
												break;
											case eCOMM200_BASE_PLC_TYPES.eCOMM200_BASE_PLC_TYPE_224:
												if (displayName.CompareTo("UNKNOWN") == 0)
													changeEvent = 0;
												else
													changeEvent = ShellChangeEvents.RmDir;
												break;
											default:
												changeEvent = ShellChangeEvents.RmDir;
												break;
										}
										// Only the first entry at this address is examined.
										break;
									}

									++pEntry;
								}
							}

							// GetDeviceIdentities allocates this buffer with CoTaskMemAlloc and
							// CommObj doesn't free it, so it must be freed here or memory is lost
							// each time the devices are polled.
							Marshal.FreeCoTaskMem( p_sCOMM200_DEVICE_LIFE_LIST );
						}
						else
						{
							commObj.DisplayError();
						}
					}
					catch( Exception )
					{
						commObj.CheckModemDisconnect();
					}

					commObj.Close();
				}
				else
				{
					commObj.CheckModemDisconnect();
				}
			}

			return changeEvent;
		} // CheckChangeEvent


		/// <summary>
		/// Virtual function to retrieve the attribtes (google it!)
		/// for the methodology of what attributes do and their meanings.
		/// </summary>
		public override FolderAttributes Attributes
		{
			get
			{
				return
					FolderAttributes.CanDelete |
					FolderAttributes.Removable |
					FolderAttributes.Folder;
			}
		}

		/// <summary>
		/// Property, returns formatted string (each individual device object (plc/td)
		/// overrides this to address the device formatting requirements.
		/// derrived can return a formatted text string instead.
		/// </summary>
		public virtual string Address
		{
			get
			{
				return m_cAddress.GetAddressString();
			}
		} // get Address

		/// <summary>
		/// Property:
		/// sets or gets private string display name, override to return the device type
		/// and address.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				string address = Address;
				if( address == null )
					return m_strDisplayName;
				// Yields "(address) name"; with no address string only the bare name is shown.
				return "(" + address + ") " + m_strDisplayName;
			}
			set
			{
				// A null name is stored as "???" so DisplayName and Persist never see null.
				if( value == null ) m_strDisplayName = "???";
				else m_strDisplayName = value;
			}
		} // get, set

		/// <summary>
		/// Variable representing the Icon for our Item:
		/// We need this icon in both the 'cRc.UserCtrlHeader.pictureBoxIcon.Image = Icon;'
		/// and also 'ShellLink.SetIconLocation( sIcon, 1 );'
		/// </summary>
		public virtual Icon Icon
		{
			get
			{
				return S7200ExplorerNamespaceClass.GetIconFromTypeID( (int) m_eDeviceType );
			}
		} // get,

		/// <summary>
		/// Method for retrieving the device folder item icon
		/// used as the bit map for a single pane shell view
		/// just above the list view normally displayed.
		/// </summary>
		/// <param name="open">not used for this function</param>
		/// <returns>shell icon as bitmap or icon resource</returns>
		public override ShellIcon GetIcon(bool open)
		{
			return ShellIcon.CreateFromIcon( Icon, false, false );
		} // GetIcon

		/// <summary>
		/// Method to persist the PIDL back to a portable format.
		/// </summary>
		/// <returns>blob pointer</returns>
		public override byte[] Persist()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.Default);

			// Field order here is the on-disk format and must match Restore exactly: type, version
			// 0, display name, parent name, then the address.
			bw.Write((int) m_eDeviceType );
			bw.Write( 0 );
			bw.Write( m_strDisplayName );
			bw.Write( m_strParentName );
			m_cAddress.Persist(ref bw);

			return ms.ToArray();
		}
		public override string GetFullName()
		{
			// The parent name is prefixed only when it is non-empty, giving "parent\(address)
			// name".
			if(m_strParentName != null && m_strParentName.Length > 0 )
				return m_strParentName + "\\" + GetDisplayName( NameOptions.InFolder );
			else
				return GetDisplayName( NameOptions.InFolder );
		}

		/// <summary>
		/// Retrieve the pidl type
		/// </summary>
		/// <returns></returns>
		public int GetPidlType()
		{
			return (int) m_eDeviceType;
		}

		/// <summary>
		/// Allows device item assignment without requiring a full
		/// device item PIDL to be created. That time consuming
		/// function is performed in the NN command.
		/// </summary>
		/// <param name="eType"></param>
		public virtual void SetPidlType(ePidlTypes eType)
		{
			m_eDeviceType = eType;
			// The icon ordinal must track the type because GetShellIconIndex returns m_nIconIndex
			// when a shortcut is saved.
			m_nIconIndex = S7200ExplorerNamespaceClass.GetShortcutIconOrdinal( (int) m_eDeviceType );
			m_strIconFile = S7200ExplorerNamespaceClass.GetIconFile();
		}

		/// <summary>
		/// Overrides the base implementation used to recreate a valid DeviceFolder object
		/// from a portion of it's PIDL or valid byte array object
		/// </summary>
		public override IFolderObject Restore( byte[] data )
		{
			MemoryStream ms = new MemoryStream(data);
			BinaryReader br = new BinaryReader(ms,System.Text.Encoding.Default);
			// SetPidlType is used instead of assigning the field so the icon index and icon file
			// follow the restored type.
			SetPidlType( (ePidlTypes) br.ReadInt32() );
			// Any version other than 0 leaves name, parent and address as they were, so a newer
			// blob restores only its type.
			int version = br.ReadInt32();
			if ( version == 0 )
			{
				m_strDisplayName = br.ReadString();
				m_strParentName = br.ReadString();
				m_cAddress.Restore(ref br);
			}

			return this;
		}

		/// <summary>
		/// Overrides the base compareTo method to 'sort' two device objects
		/// </summary>
		/// <param name="column">The column that has been clicked in the Column Header</param>
		/// <param name="obj">The object that we are comparing this one to</param>
		/// <returns>
		///		RESULT OPTIONS:
		/// <list type="bullet">
		///		<item><description>0: the two objects are equal</description></item>
		///		<item><description>1: the passed object is 'greater than' (further down the PIDL than) this one</description></item>
		///		<item><description>the passed object is 'lesser than' (higher up the PIDL than) this one</description></item>
		/// </list>
		/// </returns>
		public override int CompareTo(Column column, IFolderObject obj)
		{
			if( obj is DeviceFolderBase )
			{
				DeviceFolderBase folder = (DeviceFolderBase) obj;
				// For addresses, -1 when this one is lower, 0 when equal, and 1 otherwise via the
				// fall-through below.
				if(column is DevAddrColumn)
				{
					if( m_cAddress < folder.m_cAddress )
						return -1;
					else if( m_cAddress == folder.m_cAddress )
						return 0;
				}
				else if(column is DevTypeColumn)
				{
					if( m_eDeviceType == folder.m_eDeviceType )
						return 0;
					// Type order is Plc, then Td, then everything else; equal types compare as 0.
					if( m_eDeviceType == ePidlTypes.Plc )
						return -1;					// Plc types have preference for sorting
					if( m_eDeviceType == ePidlTypes.Td && folder.m_eDeviceType != ePidlTypes.Plc )
						return -1;
				}
				return 1;
			}
			// A non-device object always sorts after this device.
			return -1;
		} // CompareTo

		/// <summary>
		/// Must be overridden by a derived (i.e. concrete) object to specify the proper context-sensitive help topic
		/// </summary>
		/// <returns>The current help document's 'view'&nbsp;(topic, )</returns>
		public override string GetHelpTopic()
		{
			return S7200ExplorerNamespaceClass.GetHelpTopic();
		} // GetHelpTopic()

		/// <summary>
		/// Must be overridden by a derived (i.e. concrete) object to specify the proper help file
		/// </summary>
		/// <returns>A valid path to the help file</returns>
		public override string GetHelpFile()
		{
			return S7200ExplorerNamespaceClass.GetHelpFile();
		} // GetHelpFile()
	} // class DeviceFolderBase
}
