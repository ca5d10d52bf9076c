using System;

namespace S7200ExplorerNamespace.Helpers
{
	/// <summary>
	/// A pointer into an unmanaged array whose ++ steps one element.
	/// </summary>
	public class UnmanagedPtr
	{
		private IntPtr m_pData;
		private int m_nElementSize;

		public UnmanagedPtr( IntPtr pData, int nElementSize )
		{
			m_pData = pData;
			m_nElementSize = nElementSize;
		}

		public static UnmanagedPtr operator ++( UnmanagedPtr pPtr )
		{
			return new UnmanagedPtr( new IntPtr( pPtr.m_pData.ToInt64() + pPtr.m_nElementSize ), pPtr.m_nElementSize );
		}

		public static explicit operator IntPtr( UnmanagedPtr pPtr )
		{
			return pPtr.m_pData;
		}
	}
}
