/*
 * Runs a single package-manager command from the command line. Main sets the shared interop state,
 * loads the config and checks for updates, then parses the arguments into
 * GlobalVariables.Arguments. It sends the command to a packaging routine, to Tasks, or to Help and
 * GetInfo. ArgumentChecks and GetInfo read that shared argument set, so it must be parsed before
 * either is called. The config is saved back only after a recognised or unrecognised command has
 * been handled.
 */
using System;
using System.IO;
using System.Linq;
using TorviTia.Interop;
using EvdaRo.SharpPlus.Application;
using EvdaRo.SharpPlus.CommandLine;
using EvdaRo.SharpPlus.FileSystem;
using EvdaRo.SharpPlus.Serialization;

namespace EvviZo {
	public static class MainClass {
		static void Main(string[] CLA) {
			TorviTia.Interop.GlobalVariables.GUI = false;
			AppInfo.Init("TorviTia", "EvdaRo LLC", new Version(1, 2, 3));
			// If no roaming path is found for the author, an empty string is stored instead of
			// null.
			TorviTia.Interop.GlobalVariables.AppFolderBase = CrossPlatformFileSystem.GetPath(FolderName.Roaming, AppInfo.LoadedInfo.Author) ?? "";
			TorviTia.Interop.GlobalVariables.AppFolderMain = CrossPlatformFileSystem.GetAppPath(AppInfo.LoadedInfo);

			// The path is built by plain concatenation, so AppFolderMain must end with a separator
			// for the file to land inside that folder.
			TorviTia.Interop.GlobalVariables.LoadedConfig = Config.Load<ConfigClass>(TorviTia.Interop.GlobalVariables.AppFolderMain + "Config.json");

			Tasks.CheckForUpdates();

			GlobalVariables.Arguments = ArgumentSet.Parse(CLA, false);

			Console.WriteLine(AppInfo.LoadedInfo.Stringify());

			// With no command, help is shown and Main returns early, so the config is not saved on
			// this path.
			if (GlobalVariables.Arguments.Command == null) {
                Help();
				return;
            }

			// Matching is case-insensitive: "Batch-Update" and "batch-update" reach the same case.
			switch (GlobalVariables.Arguments.Command.ToLower()) {
                case "create":
					// Create needs exactly six positional values: folder, name, description, main
					// executable, version and author.
					ArgumentChecks(6, 6);

					string Folder = Path.GetFullPath(GlobalVariables.Arguments.Arguments[0]);
					if (!Directory.Exists(Folder))
						BetterConsole.PrintString(BetterConsole.PrintType.FatalError, $"Folder \"{Folder}\" Doesn't Exist.", true);

					AppManifest newAppManifest = new AppManifest {
						Info = new AppInfo {
							Name = GlobalVariables.Arguments.Arguments[1],
							Version = Version.Parse(GlobalVariables.Arguments.Arguments[4]),
							Author = GlobalVariables.Arguments.Arguments[5]
						},
						MainExec = GlobalVariables.Arguments.Arguments[3] != "N/A" ? GlobalVariables.Arguments.Arguments[3] : null,
						Description = GlobalVariables.Arguments.Arguments[2],
					};

					// The archive is written to the parent folder so it is not placed inside the
					// directory being compressed.
					string ZipFile = new DirectoryInfo(Folder).Parent.FullName + "/FileBundle.zip";

					// An earlier output folder with this name is removed, so the old bundle and
					// manifest are not packed into the new archive.
					if (Directory.Exists(Folder + "/" + newAppManifest.Info.Name))
						Directory.Delete(Folder + "/" + newAppManifest.Info.Name, true);
					// CreateFromDirectory throws if the target archive already exists.
					System.IO.Compression.ZipFile.CreateFromDirectory(Folder, ZipFile);

					Directory.CreateDirectory(Folder + "/" + newAppManifest.Info.Name);
					File.Move(ZipFile, Folder + "/" + newAppManifest.Info.Name + "/FileBundle.zip");
					// Filesize is the bundle's length in bytes, stored as a string, and is read
					// after the move.
					newAppManifest.Filesize = new FileInfo(Folder + "/" + newAppManifest.Info.Name + "/FileBundle.zip").Length.ToString();
					File.WriteAllText(Folder + "/" + newAppManifest.Info.Name + "/AppManifest.json", JSONSerializer.Serialize(newAppManifest, false));
					break;
                case "search":
					ArgumentChecks(1, 1);
					Tasks.Search(GlobalVariables.Arguments.Arguments[0]);
					break;
				case "info":
					ArgumentChecks(1, 1);
					GetInfo(GlobalVariables.Arguments.Arguments[0]);
					break;
				case "help":
					ArgumentChecks(0, 0);
					Help();
					break;
				case "install":
                    ArgumentChecks(1, 1);
					Tasks.Install(GlobalVariables.Arguments.Arguments[0], false);
					break;
				case "uninstall":
					ArgumentChecks(1, 1);
					Tasks.Uninstall(GlobalVariables.Arguments.Arguments[0], false);
					break;
				case "update":
					ArgumentChecks(1, 1);
					Tasks.Update(GlobalVariables.Arguments.Arguments[0]);
					break;
				case "batch-update":
					ArgumentChecks(0, 0);
					Tasks.BatchUpdate();
					break;
				default:
					BetterConsole.PrintString(BetterConsole.PrintType.FatalError, $"\"{GlobalVariables.Arguments.Command}\" Is Not A Valid Command.", false);
					Help();
					break;
			}

			Config.Save<ConfigClass>(TorviTia.Interop.GlobalVariables.LoadedConfig, TorviTia.Interop.GlobalVariables.AppFolderMain + "Config.json");
		}

		/// <summary>
		/// Both bounds are inclusive, so Min equal to Max asks for an exact count. For example, (1,
		/// 1) rejects zero or two arguments.
		/// </summary>
		public static void ArgumentChecks(int Min, int Max) {
			if (GlobalVariables.Arguments.Arguments.Count < Min || GlobalVariables.Arguments.Arguments.Count > Max)
				BetterConsole.PrintString(BetterConsole.PrintType.FatalError, $"Argument Count Mismatch On \"{GlobalVariables.Arguments.Command}\" Command.", true);
		}

		public static void Help() {
			Console.WriteLine($"These Are The Commands You Can Use With TorviTia's CLI:\n");
			Console.WriteLine($"Help: Shows Help For TorviTia's CLI Commands.");
			Console.WriteLine($"Create [Folder] [Name] [Description] [MainExec] [Version] [Author]: Create An App Package & Manifest, Ready To Publish.");
			Console.WriteLine($"Search [App]: Search For An App.");
			Console.WriteLine($"Info [App]: Display Info For An App.");
			Console.WriteLine($"Install [App]: Install An App.");
			Console.WriteLine($"Uninstall [App]: Uninstall An App.");
			Console.WriteLine($"Update [App]: Install Any Available Updates For An App.");
			Console.WriteLine($"Batch-Update: Install Any Updates For All Installed Apps.");
		}

		public static void GetInfo(string Name) {
            // Both checks must pass, so a name that is missing from either source is reported.
            if (!AppManifest.AppExists(Name) || !AppManifest.AppList.Contains(Name))
				BetterConsole.PrintString(BetterConsole.PrintType.FatalError, $"App \"{Name}\" Doesn't Exist.", true);
			AppManifest App = AppManifest.Load(AppManifest.LoadingMode.Local, new AppInfo {Name = Name});
			Console.WriteLine(App.Info.Stringify());
			Console.WriteLine(App.Description);
			// The stored size is shown only for an installed app; otherwise "Not Installed" is
			// printed.
			Console.WriteLine($"File Size: {(App.Installed() ? App.Filesize : "Not Installed")}.");
		}
	}
}
