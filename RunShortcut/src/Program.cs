/*
 * Opens a desktop shortcut named by the only command-line argument, silently doing nothing
 * otherwise.
 */
namespace RunShortcut
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args != null && args.Length == 1)
            {
                // For example, the argument "Notes" becomes "Notes.lnk".
                var fileName = args[0] + ".lnk";
                var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "\\" + fileName;

                var psi = new System.Diagnostics.ProcessStartInfo();
                psi.FileName = path;
                psi.CreateNoWindow = true;
                // Shell execution lets Windows resolve the .lnk file to its target.
                psi.UseShellExecute = true;

                // Any launch failure, such as a missing shortcut, is swallowed.
                try
                {
                    System.Diagnostics.Process.Start(psi);
                }
                catch { }
            }
        }
    }
}
