/*
 * Checks that RunShortcut opens the desktop shortcut named by its single argument and does nothing
 * otherwise. Each run starts the built program through dotnet, with HOME set to a temporary folder
 * that holds the shortcut under Desktop, and returns what the process printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RunShortcut.Tests
{
	public class RunShortcutTests
	{
		/// <summary>Runs the built program with a temporary home and stubs/ first on PATH; returns what the shell stand-in printed.</summary>
		private static string Run( string strHome, params string[] astrArgs )
		{
			ProcessStartInfo psi = new ProcessStartInfo( "dotnet" );
			psi.ArgumentList.Add( Path.Combine( AppContext.BaseDirectory, "RunShortcut.dll" ));
			foreach( string strArg in astrArgs )
			{
				psi.ArgumentList.Add( strArg );
			}
			psi.Environment["HOME"] = strHome;
			// The ':' separator assumes a Unix-like PATH; the stubs directory is five levels above
			// the test's build output.
			psi.Environment["PATH"] = Path.GetFullPath( Path.Combine( AppContext.BaseDirectory, "../../../../../stubs" )) + ":" + psi.Environment["PATH"];
			psi.RedirectStandardOutput = true;
			using( Process process = Process.Start( psi ))
			{
				// Reading all output before WaitForExit keeps a full output pipe from blocking the
				// child process.
				string strOutput = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return strOutput;
			}
		}

		[Fact]
		public void OpensTheDesktopShortcutByName()
		{
			string strHome = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory( Path.Combine( strHome, "Desktop" ));
			string strLink = Path.Combine( strHome, "Desktop", "(2) CPU 224 - REL.lnk" );
			File.WriteAllText( strLink, "" );

			Assert.Contains( "xdg-open: opening " + strLink, Run( strHome, "(2) CPU 224 - REL" ));
			Assert.Equal( "", Run( strHome ));
			Assert.Equal( "", Run( strHome, "(2) CPU 224 - REL", "extra" ));
		}
	}
}
