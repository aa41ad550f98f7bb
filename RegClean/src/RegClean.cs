/*
 * Removes two named Windows services: sc.exe deletes one, then matching keys under Services in the
 * current-config and local-machine hives are deleted, with failures printed.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace RegClean {
	internal static class RegClean {
		private static void DeleteKey(RegistryKey keyBase) {
			try {
				using (var system = keyBase.OpenSubKey(@"System\CurrentControlSet\SERVICES", true)) {
					foreach (var keyName in system.GetSubKeyNames()) {
						// A try around each key means one failed delete still lets the remaining
						// keys be checked.
						try {
							if (keyName.ToLower() == "flservices" ||
							    keyName.ToLower() == "telnovex schedule service") {
							    system.DeleteSubKeyTree(keyName);
							}
						} catch (Exception e) {
							Console.WriteLine("Failed to delete key " + keyName + ": " + e);
						}
					}
				}
			} catch (Exception toplevel) {
				Console.WriteLine("Failed to open services key: " + toplevel);
			}
		}

		public static void DeleteFLServices() {
			DeleteKey(Registry.CurrentConfig);
			DeleteKey(Registry.LocalMachine);
		}

		private static void PurgeScheduleService() {
			var prog = "\"" + Environment.SystemDirectory + "\\sc.exe\"";
			var args = "delete \"TelnoVex Schedule Service\"";
			// Process.Start does not wait, so sc.exe may still be running while Main goes on to
			// delete the registry keys.
			Process.Start(prog, args);
		}

		static void Main(string[] args) {
			PurgeScheduleService();
			DeleteFLServices();
		}
	}
}
