using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Interop.CComm200;
using S7200ExplorerNamespace.Helpers;

namespace CommUtils
{
	/// <summary>
	/// A connection to the communication driver.
	/// </summary>
	public class CommObj : IDisposable
	{
		private CComm200Class m_cComm = new CComm200Class();

		public bool Open()
		{
			return m_cComm.Open();
		}

		public void Close()
		{
			m_cComm.Close();
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Gets the driver's life list as an array of sCOMM200_DEVICE_LIFE_LIST in memory from
		/// Marshal.AllocCoTaskMem, which the caller frees.
		/// </summary>
		public bool GetDeviceIdentities( out IntPtr pDevices, out int nDevices, bool bDisplayError )
		{
			sCOMM200_DEVICE_LIFE_LIST[] aDevices;
			pDevices = IntPtr.Zero;
			nDevices = 0;
			if( !m_cComm.GetLifeList( out aDevices ))
			{
				if( bDisplayError )
				{
					DisplayError();
				}
				return false;
			}
			int nSize = Marshal.SizeOf( typeof( sCOMM200_DEVICE_LIFE_LIST ));
			pDevices = Marshal.AllocCoTaskMem( nSize * Math.Max( aDevices.Length, 1 ));
			UnmanagedPtr pEntry = new UnmanagedPtr( pDevices, nSize );
			foreach( sCOMM200_DEVICE_LIFE_LIST cdl in aDevices )
			{
				Marshal.StructureToPtr( cdl, (IntPtr) pEntry, false );
				++pEntry;
			}
			nDevices = aDevices.Length;
			return true;
		} // GetDeviceIdentities

		public void DisplayError()
		{
			MessageBox.Show( m_cComm.LastError, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Error );
		}

		/// <summary>Hangs up a modem connection that the driver reports as open.</summary>
		public void CheckModemDisconnect()
		{
			if( m_cComm.ModemConnected )
			{
				m_cComm.HangUp();
			}
		}
	}
}
