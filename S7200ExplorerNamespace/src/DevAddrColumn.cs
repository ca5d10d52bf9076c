using WindowsShell.Nspace;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// The details view's column of device addresses.
	/// </summary>
	public class DevAddrColumn : Column
	{
	}
}
