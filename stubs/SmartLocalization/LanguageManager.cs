// Stand-in for the Smart Localization asset's LanguageManager: it loads one language's texts from the
// game's plain data files, Resources/Localization/<language code>.txt beside the program, each line
// "key=value" ("\n" in a value is a line break), and tells listeners when the language changes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	/// <summary>The loaded language, by its two-letter code.</summary>
	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}

	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager
	{
		private const string DefaultLanguageCode = "en";

		private static LanguageManager _instance;

		private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

		/// <summary>Raised after ChangeLanguage has loaded a language.</summary>
		public event ChangeLanguageEventHandler OnChangeLanguage;

		/// <summary>Made on first use, with English loaded.</summary>
		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LanguageManager();
					_instance.ChangeLanguage(DefaultLanguageCode);
				}

				return _instance;
			}
		}

		public static bool HasInstance
		{
			get { return _instance != null; }
		}

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		/// <summary>Loads the texts of languageCode; a language without a file leaves the current one loaded.</summary>
		public void ChangeLanguage(string languageCode)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".txt");

			if (!File.Exists(path))
			{
				Debug.LogError("No texts for language " + languageCode + " at " + path);
				return;
			}

			_texts.Clear();

			foreach (string line in File.ReadAllLines(path))
			{
				int separator = line.IndexOf('=');

				if (separator > 0)
				{
					_texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
				}
			}

			CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);

			if (OnChangeLanguage != null)
			{
				OnChangeLanguage(this);
			}
		}

		/// <summary>The text of key in the loaded language; a missing key gives the key itself, so it shows where a text is lacking.</summary>
		public string GetTextValue(string key)
		{
			string value;

			return _texts.TryGetValue(key, out value) ? value : key;
		}
	}
}
