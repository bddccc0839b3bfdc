using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The engine's and the player's part: runs the frame loop and turns each command into input, taps and frames.
	/// </summary>
	public class Runner
	{
		private readonly TextWriter _out;

		public bool Finished { get; private set; }

		public Runner(TextWriter output)
		{
			_out = output;
			Scenes.Register();
		}

		private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		public void Execute(string line)
		{
			// A null separator splits on any whitespace, and dropping empty entries makes a run of
			// spaces count as one break.
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # do nothing.
			if (words.Length == 0 || words[0].StartsWith("#")) return;
			// The rest of the line, rejoined with single spaces, or null when the command has no
			// words after it.
			string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
			// A missing word, a bad number or an unknown key or platform name is reported along
			// with the line, and the run goes on; other exceptions escape.
			try
			{
				Command(words, arg);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				_out.WriteLine("? " + line + " (" + e.Message + ")");
			}
			// Checked after every command, so a quit raised by the game ends the run; Finished
			// keeps it from being reported twice.
			if (Host.QuitRequested && !Finished)
			{
				_out.WriteLine("Application quit");
				Finish();
			}
		}

		private void Command(string[] words, string arg)
		{
			switch (words[0])
			{
				case "load":
					SceneManager.LoadScene(arg);
					// Frame calls SceneManager.ProcessPending only at its end, so the second frame
					// runs after that.
					Host.Frame();
					Host.Frame();
					break;
				case "click":
					Button button = Host.FindAll<Button>().FirstOrDefault(b => b.name == arg);
					// A button that is not interactable is found but not clicked; a frame runs
					// either way.
					if (button == null) _out.WriteLine("no button " + arg);
					else if (button.interactable) button.onClick.Invoke();
					Host.Frame();
					break;
				case "press":
					// A press holds the key for one frame time (0.02 s), the shortest span Run
					// allows.
					Hold(Key(words[1]), Host.FrameTime);
					break;
				case "hold":
					Hold(Key(words[1]), Number(words[2]));
					break;
				case "axis":
					Input.SetAxis(words[1], Number(words[2]));
					Host.Run(Number(words[3]));
					Input.SetAxis(words[1], 0f);
					break;
				case "mouse":
					// Any word other than "up" keeps the button held; a missing fourth word throws
					// and is reported.
					bool held = words[3] != "up";
					Input.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0f), held);
					Host.Frame();
					break;
				case "wait":
					Host.Run(Number(arg));
					break;
				case "type":
					InputField field = Host.FindAll<InputField>().FirstOrDefault(f => f.name == words[1]);
					if (field == null) _out.WriteLine("no input field " + words[1]);
					else field.text = string.Join(" ", words.Skip(2));
					break;
				case "texts":
					foreach (Text text in Host.FindAll<Text>().Where(t => t.enabled))
						_out.WriteLine(text.name + ": " + text.text);
					foreach (InputField input in Host.FindAll<InputField>())
						_out.WriteLine(input.name + ": " + input.text);
					break;
				case "prefs":
					_out.WriteLine(arg + " = " + PlayerPrefs.Show(arg));
					break;
				case "pos":
					GameObject go = GameObject.Find(arg);
					_out.WriteLine(go == null ? "no object " + arg : arg + " at " + go.transform.position);
					break;
				case "pause":
					Host.SendToAll("OnApplicationPause", words[1] == "on");
					Host.Frame();
					break;
				case "platform":
					// Desktop names get "Player" added and are parsed without regard to case, so
					// "linux" gives LinuxPlayer; Android and IPhonePlayer are taken as given.
					Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), arg == "Android" || arg == "IPhonePlayer" ? arg : arg + "Player", true);
					break;
				case "quit":
					Finish();
					break;
				default:
					_out.WriteLine("? " + string.Join(" ", words));
					break;
			}
		}

		private static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		/// <summary>
		/// The key is released after Run's whole frames, and one more frame lets scripts see the
		/// release.
		/// </summary>
		private static void Hold(KeyCode key, float seconds)
		{
			Input.SetKey(key, true);
			Host.Run(seconds);
			Input.SetKey(key, false);
			Host.Frame();
		}

		/// <summary>Saves PlayerPrefs, as the engine does on quit.</summary>
		public void Finish()
		{
			// A second call, from quit or a requested application quit, saves nothing again.
			if (Finished) return;
			Finished = true;
			PlayerPrefs.Save();
		}
	}
}
