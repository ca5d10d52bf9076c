using CommDeviceManagement;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// A device on the network that is no PLC: a text display, an unknown or a missing device.
	/// </summary>
	public class UnknownDeviceFolder : DeviceFolderBase
	{
		public UnknownDeviceFolder( byte[][] byaParentPathData, string strDisplayName, LogicalAddress cAddress, ePidlTypes eType ) : base( cAddress, strDisplayName )
		{
			m_byaParentPathData = byaParentPathData;
			SetPidlType( eType );
		}
	}
}
