// Stand-in for EvdaRo's SharpPlus library: only the members TorviTia calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using EvdaRo.SharpPlus.Application;

namespace EvdaRo.SharpPlus.Application {
	public class AppInfo {
		public static AppInfo LoadedInfo;
		public string Name { get; set; }
		public Version Version { get; set; }
		public string Author { get; set; }

		public static void Init(string Name, string Author, Version Version) {
			LoadedInfo = new AppInfo { Name = Name, Author = Author, Version = Version };
		}

		public string Stringify() {
			return $"{Name} v{Version} By {Author}";
		}
	}
}

namespace EvdaRo.SharpPlus.CommandLine {
	public class ArgumentSet {
		public string Command;
		public List<string> Arguments;

		public static ArgumentSet Parse(string[] Args, bool Option) {
			return new ArgumentSet { Command = Args.FirstOrDefault(), Arguments = Args.Skip(1).ToList() };
		}
	}

	public static class BetterConsole {
		public enum PrintType { Notice, FatalError }

		public static void PrintString(PrintType Type, string Text, bool Exit) {
			Console.WriteLine($"[{Type}] {Text}");
			if (Exit)
				Environment.Exit(1);
		}
	}
}

namespace EvdaRo.SharpPlus.FileSystem {
	public enum FolderName { Roaming }

	public static class CrossPlatformFileSystem {
		public static string GetPath(FolderName Folder, string Name) {
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), Name) + "/";
		}

		public static string GetAppPath(AppInfo Info) {
			return GetPath(FolderName.Roaming, Info.Author) + Info.Name + "/";
		}
	}
}

namespace EvdaRo.SharpPlus.Serialization {
	public static class JSONSerializer {
		public static string Serialize(object Value, bool Compact) {
			return JsonSerializer.Serialize(Value, new JsonSerializerOptions { WriteIndented = !Compact });
		}

		public static T Deserialize<T>(string Json) {
			return JsonSerializer.Deserialize<T>(Json);
		}
	}

	public static class Config {
		public static T Load<T>(string FilePath) where T : new() {
			return File.Exists(FilePath) ? JSONSerializer.Deserialize<T>(File.ReadAllText(FilePath)) : new T();
		}

		public static void Save<T>(T Value, string FilePath) {
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JSONSerializer.Serialize(Value, false));
		}
	}
}
