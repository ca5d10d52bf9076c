using CommDeviceManagement;
using S7200ExplorerNamespace.Utils;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// The item shown when no device is found on the network.
	/// </summary>
	public class NoDevicesItem : DeviceFolderBase
	{
		public NoDevicesItem( byte[][] byaParentPathData, LogicalAddress cAddress ) : base( cAddress, StringUtils.GetString("_NoDevices"))
		{
			m_byaParentPathData = byaParentPathData;
			SetPidlType( ePidlTypes.NoDevices );
		}
	}
}
