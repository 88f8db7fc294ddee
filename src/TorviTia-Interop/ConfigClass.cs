/*
 * Holds the repository base URL, to which download paths are appended directly.
 */
namespace TorviTia.Interop {
	public class ConfigClass {
		public string Repository { get; set; } = "http://localhost:8080/";
	}
}
