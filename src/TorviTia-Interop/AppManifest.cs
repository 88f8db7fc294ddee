/*
 * Reads app manifests and the app list as JSON, either downloaded from the configured repository
 * or read from an installed app's local folder; every path depends on GlobalVariables being set
 * first.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using EvdaRo.SharpPlus.Application;
using EvdaRo.SharpPlus.Serialization;

namespace TorviTia.Interop {
	public class AppManifest {
		public enum LoadingMode { Local, Remote }

		internal static readonly HttpClient Client = new HttpClient();

		public AppInfo Info { get; set; }
		public string MainExec { get; set; }
		public string Description { get; set; }
		public string Filesize { get; set; }

		public static List<string> AppList {
			get {
				return JSONSerializer.Deserialize<List<string>>(Download("AppList.json"));
			}
		}

		internal static string Download(string File) {
			return Client.GetStringAsync(GlobalVariables.LoadedConfig.Repository + File).Result;
		}

		internal static string Folder(string Name) {
			return GlobalVariables.AppFolderMain + "Apps/" + Name + "/";
		}

		public static bool AppExists(string Name) {
			// Any exception from the download, such as a missing file or a network error, is
			// reported as false.
			try {
				Download(Name + "/AppManifest.json");
				return true;
			} catch {
				return false;
			}
		}

		public static AppManifest Load(LoadingMode Mode, AppInfo Info) {
			AppManifest App = new AppManifest { Info = Info };
			// App exists only to call Installed(), and the result's fields come from the JSON;
			// Local mode still downloads when the app is not installed.
			return JSONSerializer.Deserialize<AppManifest>(Mode == LoadingMode.Local && App.Installed() ? File.ReadAllText(Folder(Info.Name) + "AppManifest.json") : Download(Info.Name + "/AppManifest.json"));
		}

		public bool Installed() {
			return File.Exists(Folder(Info.Name) + "AppManifest.json");
		}
	}
}
