using WindowsShell.Nspace;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// The details view's column of device types.
	/// </summary>
	public class DevTypeColumn : Column
	{
	}
}
