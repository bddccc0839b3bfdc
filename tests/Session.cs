using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Drives the start program's loop on a fresh engine, with PlayerPrefs in a folder of its own.</summary>
	public sealed class Session : IDisposable
	{
		private readonly StringWriter _output = new StringWriter();
		private readonly TextWriter _console = Console.Out;
		private readonly Runner _runner;
		private readonly string _saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

		public Session(params string[] prefs)
		{
			Host.Reset();
			Application.persistentDataPath = _saveFolder;
			for (int i = 0; i + 1 < prefs.Length; i += 2) PlayerPrefs.SetInt(prefs[i], int.Parse(prefs[i + 1]));
			Console.SetOut(_output);
			_runner = new Runner(_output);
		}

		/// <summary>Runs the commands and returns what they printed.</summary>
		public string Do(params string[] commands)
		{
			_output.GetStringBuilder().Clear();
			foreach (string command in commands) _runner.Execute(command);
			return _output.ToString();
		}

		public void Dispose()
		{
			Console.SetOut(_console);
			Host.Reset();
			if (Directory.Exists(_saveFolder)) Directory.Delete(_saveFolder, true);
		}
	}
}
