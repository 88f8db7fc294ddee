/*
 * Holds the parsed command line so every method of the CLI can read it.
 */
using EvdaRo.SharpPlus.CommandLine;

namespace EvviZo {
	public static class GlobalVariables {
		public static ArgumentSet Arguments;
	}
}
