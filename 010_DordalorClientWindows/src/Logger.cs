/*
 * Extends the shared client logger with Windows-only diagnostics. It reads the .NET Framework
 * setup keys under HKLM and builds one multi-line summary of installed versions and service packs,
 * which it writes at debug level. Filter construction adds nothing and returns the base set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using log4net.Appender;
using log4net.Filter;
using Microsoft.Win32;

namespace Dordalor.Client.Windows
{
	public class Logger : Dordalor.Client.Log.Logger
	{
		/// <summary>
		/// Logs .net framework versions installed on machine.
		/// </summary>
		protected override void LogFrameworkVersions()
		{
			try
			{
				// Any failure in this block, including a missing NDP key, lands in the empty
				// catch, so the method never throws to its caller.
				var ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP");
				var versionNames = ndpKey.GetSubKeyNames();
				var frameworkVersions = new StringBuilder(".Net Framework versions Installed:");
				foreach (var versionName in versionNames)
				{
					var spInstalled = 0;
					var version = string.Empty;
					// version 4.0 or later
					if (versionName.IndexOf("v4") >= 0)
					{
						try
						{
							var subKey = ndpKey.OpenSubKey(versionName);
							var clientKey = subKey.OpenSubKey("Client"); // we care about client profile
							if (clientKey != null)
							{
								spInstalled = Convert.ToInt32(clientKey.GetValue("SP", 0));
								version = (string) clientKey.GetValue("Version", "0");
								// Argument 3 is the newline, so each entry starts a tab-indented
								// line. For example, key v4 with no Client child and a Full child
								// holding SP 0 and Version X yields "\tv4 Full X (SP 0);".
								frameworkVersions.AppendFormat("{3}\t{0} Client {1} (SP {2});", versionName, version, spInstalled,
									Environment.NewLine);
							}
							var fullKey = subKey.OpenSubKey("Full");
							if (fullKey != null)
							{
								spInstalled = Convert.ToInt32(fullKey.GetValue("SP", 0));
								version = (string) fullKey.GetValue("Version", "0");
								frameworkVersions.AppendFormat("{3}\t{0} Full {1} (SP {2});", versionName, version, spInstalled,
									Environment.NewLine);
							}
						}
						catch
						{
						}
					}
					else
					{
						// Older version keys hold SP and Version directly. A key without them logs
						// Version 0 and SP 0 because of the defaults passed to GetValue.
						var subKey = ndpKey.OpenSubKey(versionName);
						spInstalled = Convert.ToInt32(subKey.GetValue("SP", 0));
						version = (string) subKey.GetValue("Version", "0");
						frameworkVersions.AppendFormat("{3}\t{0} {1} (SP {2}); ", versionName, version, spInstalled,
							Environment.NewLine);
					}
				}
				log.Debug(frameworkVersions.ToString());
			}
			catch
			{
			}
		}

		protected override IEnumerable<IFilter> ConstructPlatformSpecificFilters(ServiceLocator serviceLocator)
		{
			return base.ConstructPlatformSpecificFilters(serviceLocator);
		}
	}
}
