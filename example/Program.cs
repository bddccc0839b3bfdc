using System;
using System.IO;

namespace Example
{
	/// <summary>
	/// Reads commands, one a line, from the file named as the argument or from stdin, and prints what the game shows.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Runner runner = new Runner(Console.Out);
			string line;
			while (!runner.Finished && (line = input.ReadLine()) != null)
				runner.Execute(line);
			runner.Finish();
			return 0;
		}
	}
}
