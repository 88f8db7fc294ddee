using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EvdaRo.SharpPlus.Application;
using EvdaRo.SharpPlus.CommandLine;

namespace TorviTia.Interop {
	public static class Tasks {
		public static void CheckForUpdates() {
			if (AppManifest.AppExists(AppInfo.LoadedInfo.Name) && AppManifest.Load(AppManifest.LoadingMode.Remote, AppInfo.LoadedInfo).Info.Version > AppInfo.LoadedInfo.Version)
				BetterConsole.PrintString(BetterConsole.PrintType.Notice, "An Update For TorviTia Is Available.", false);
		}

		public static void Search(string Query) {
			// Case-insensitive substring match. An empty query matches every app, and each match
			// downloads its manifest.
			foreach (string Name in AppManifest.AppList.Where(App => App.Contains(Query, StringComparison.OrdinalIgnoreCase)))
				Console.WriteLine(AppManifest.Load(AppManifest.LoadingMode.Remote, new AppInfo { Name = Name }).Info.Stringify());
		}

		public static void Install(string Name, bool Quiet) {
			if (!AppManifest.AppExists(Name))
				BetterConsole.PrintString(BetterConsole.PrintType.FatalError, $"App \"{Name}\" Doesn't Exist.", true);
			string Folder = AppManifest.Folder(Name);
			// Overwrite is on, so extracting over existing files doesn't throw.
			using (Stream Bundle = AppManifest.Client.GetStreamAsync(GlobalVariables.LoadedConfig.Repository + Name + "/FileBundle.zip").Result)
				ZipFile.ExtractToDirectory(Bundle, Folder, true);
			// Written after extraction, since Installed() checks only this file.
			File.WriteAllText(Folder + "AppManifest.json", AppManifest.Download(Name + "/AppManifest.json"));
			if (!Quiet)
				Console.WriteLine($"App \"{Name}\" Installed.");
		}

		public static void Uninstall(string Name, bool Quiet) {
			LoadInstalled(Name);
			Directory.Delete(AppManifest.Folder(Name), true);
			if (!Quiet)
				Console.WriteLine($"App \"{Name}\" Uninstalled.");
		}

		public static void Update(string Name) {
			AppManifest Installed = LoadInstalled(Name);
			AppManifest Latest = AppManifest.Load(AppManifest.LoadingMode.Remote, Installed.Info);
			if (Latest.Info.Version > Installed.Info.Version) {
				// Deleting the whole folder first keeps files dropped from the new bundle from
				// lingering.
				Uninstall(Name, true);
				Install(Name, true);
				Console.WriteLine($"App \"{Name}\" Updated To v{Latest.Info.Version}.");
			} else
				Console.WriteLine($"App \"{Name}\" Is Up To Date.");
		}

		public static void BatchUpdate() {
			// CreateDirectory returns the existing folder, so a missing Apps folder just means
			// nothing to update. Every subfolder name is taken as an app name.
			foreach (DirectoryInfo Folder in Directory.CreateDirectory(GlobalVariables.AppFolderMain + "Apps").GetDirectories())
				Update(Folder.Name);
		}

		static AppManifest LoadInstalled(string Name) {
			AppManifest App = new AppManifest { Info = new AppInfo { Name = Name } };
			if (!App.Installed())
				BetterConsole.PrintString(BetterConsole.PrintType.FatalError, $"App \"{Name}\" Isn't Installed.", true);
			return AppManifest.Load(AppManifest.LoadingMode.Local, App.Info);
		}
	}
}
