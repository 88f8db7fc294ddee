/*
 * Process-wide state that AppManifest reads, assigned before its calls.
 */
namespace TorviTia.Interop {
	public static class GlobalVariables {
		public static bool GUI;
		public static string AppFolderBase;
		public static string AppFolderMain;
		public static ConfigClass LoadedConfig;
	}
}
