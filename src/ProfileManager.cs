using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Xml.Linq;

/// <summary>
/// Keeps the player profiles (handles) and their score on each level in
/// My Documents/MireRel/SolneDor/profiles.xml, read in Init and written after every change. The
/// "Guest" profile always exists and cannot be deleted. Also tells whether the score server
/// answers.
/// </summary>
public class ProfileManager : MonoSingleton<ProfileManager>
{
	// The levels in play order.
	public static List<string> levelNames = new List<string> { "SS Barracks-1", "SS Barracks-2", "SS Barracks-Boss", "Bonus" };

	private const string GuestName = "Guest";
	private const string ScoreServerURL = "http://scores.example/closecall/getscore.php";
	// A server check is started at most this often, in real seconds.
	private const float ServerCheckInterval = 5.0f;

	private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

	private string profilesPath;
	// Handles in file order; no two are equal ignoring case.
	private List<string> userNames = new List<string>();
	// Scores by handle, then by level name.
	private Dictionary<string, Dictionary<string, int>> userScores = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
	private string currentUserName = GuestName;

	private bool serverChecked;
	private float lastServerCheckTime;
	private bool isServerOk;

	public override void Init()
	{
		DontDestroyOnLoad(gameObject);

		// DoNotVerify: without it the path comes back empty while the Documents folder does not
		// exist yet.
		string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
		profilesPath = Path.Combine(documents, "MireRel", "SolneDor", "profiles.xml");
		LoadProfiles();
	}

	/* PROFILES ***************************************************************/

	// A copy, in file order.
	public List<string> GetAllUserNames()
	{
		return new List<string>(userNames);
	}

	public int GetUserCount()
	{
		return userNames.Count;
	}

	public string GetCurrentUserName()
	{
		return currentUserName;
	}

	// Unknown names are ignored.
	public void SelectProfile(string name)
	{
		string stored = FindUserName(name);
		if (stored == null)
		{
			Debug.LogWarning("SelectProfile: no profile named " + name);
			return;
		}
		if (stored != currentUserName)
		{
			currentUserName = stored;
			SaveProfiles();
		}
	}

	// Adds the trimmed name; false when it is empty or already taken (ignoring case). The new
	// profile becomes the current one when select is true.
	public bool AddNewUser(string name, bool select)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			return false;
		}
		name = name.Trim();
		if (FindUserName(name) != null)
		{
			return false;
		}

		userNames.Add(name);
		userScores[name] = new Dictionary<string, int>();
		if (select)
		{
			currentUserName = name;
		}
		SaveProfiles();
		return true;
	}

	// Guest cannot be deleted; deleting the current profile makes Guest current.
	public void DeleteProfile(string name)
	{
		string stored = FindUserName(name);
		if (stored == null)
		{
			return;
		}
		if (stored == GuestName)
		{
			Debug.LogWarning("The Guest profile cannot be deleted.");
			return;
		}

		userNames.Remove(stored);
		userScores.Remove(stored);
		if (stored == currentUserName)
		{
			currentUserName = GuestName;
		}
		SaveProfiles();
	}

	/* LEVELS AND SCORES ******************************************************/

	public string GetLevelName(int index)
	{
		return levelNames[index];
	}

	// The level after the loaded one; the loaded level itself when it is the last, and the first
	// level when the loaded scene is not a level (the menus).
	public string GetNextLevelName()
	{
		string loaded = Application.loadedLevelName;
		int index = levelNames.IndexOf(loaded);
		if (index < 0)
		{
			return levelNames[0];
		}
		if (index == levelNames.Count - 1)
		{
			return loaded;
		}
		return levelNames[index + 1];
	}

	// One score per profile, in the order of GetAllUserNames; -1 when not attempted.
	public List<int> GetAllScores(string level)
	{
		List<int> scores = new List<int>();
		foreach (string user in userNames)
		{
			scores.Add(GetScore(user, level));
		}
		return scores;
	}

	// Stores the current profile's score on the loaded level, replacing the one before.
	public void SetLevelScore(int score)
	{
		string level = Application.loadedLevelName;
		if (string.IsNullOrEmpty(level))
		{
			Debug.LogWarning("SetLevelScore: no level is loaded, the score is not kept.");
			return;
		}

		Dictionary<string, int> scores;
		if (!userScores.TryGetValue(currentUserName, out scores))
		{
			scores = new Dictionary<string, int>();
			userScores[currentUserName] = scores;
		}
		scores[level] = score;
		SaveProfiles();
	}

	// The current profile's score on the loaded level; -1 when there is none.
	public int GetCurrentUserScore()
	{
		return GetScore(currentUserName, Application.loadedLevelName);
	}

	/* SCORE SERVER ***********************************************************/

	// Asks the server for the first level's ranks, as the score board does, at most once every
	// few seconds; between checks the last answer stands.
	public bool IsConnectionToServerOk()
	{
		float now = Time.realtimeSinceStartup;
		if (!serverChecked || now - lastServerCheckTime >= ServerCheckInterval)
		{
			serverChecked = true;
			lastServerCheckTime = now;
			string url = ScoreServerURL + "?level=" + Uri.EscapeDataString(levelNames[0]) + "&type=1";
			try
			{
				using (HttpResponseMessage response = httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
				{
					isServerOk = response.IsSuccessStatusCode;
				}
			}
			catch (Exception)
			{
				// Unreachable host, refused connection or the timeout.
				isServerOk = false;
			}
		}
		return isServerOk;
	}

	/* HELPERS ****************************************************************/

	// The stored spelling of a handle, matched trimmed and ignoring case; null when unknown.
	private string FindUserName(string name)
	{
		if (name == null)
		{
			return null;
		}
		name = name.Trim();
		foreach (string user in userNames)
		{
			if (string.Equals(user, name, StringComparison.OrdinalIgnoreCase))
			{
				return user;
			}
		}
		return null;
	}

	private int GetScore(string user, string level)
	{
		Dictionary<string, int> scores;
		int score;
		if (level != null && userScores.TryGetValue(user, out scores) && scores.TryGetValue(level, out score))
		{
			return score;
		}
		return -1;
	}

	// Reads the file, or makes it with the Guest profile when it is missing.
	private void LoadProfiles()
	{
		userNames.Clear();
		userScores.Clear();
		currentUserName = GuestName;

		if (File.Exists(profilesPath))
		{
			try
			{
				XElement root = XDocument.Load(profilesPath).Root;
				foreach (XElement profile in root.Elements("profile"))
				{
					string name = ((string)profile.Attribute("name") ?? string.Empty).Trim();
					if (string.Equals(name, GuestName, StringComparison.OrdinalIgnoreCase))
					{
						name = GuestName;
					}
					if (name.Length == 0 || FindUserName(name) != null)
					{
						continue;
					}
					Dictionary<string, int> scores = new Dictionary<string, int>();
					foreach (XElement score in profile.Elements("score"))
					{
						string level = (string)score.Attribute("level");
						int value;
						if (level != null && int.TryParse((string)score.Attribute("value"), out value))
						{
							scores[level] = value;
						}
					}
					userNames.Add(name);
					userScores[name] = scores;
				}

				string current = FindUserName((string)root.Attribute("current"));
				if (current != null)
				{
					currentUserName = current;
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not read profiles from " + profilesPath + ": " + e.Message);
				userNames.Clear();
				userScores.Clear();
			}
		}

		bool mustSave = !File.Exists(profilesPath);
		if (FindUserName(GuestName) == null)
		{
			userNames.Insert(0, GuestName);
			userScores[GuestName] = new Dictionary<string, int>();
			mustSave = true;
		}

		if (mustSave)
		{
			SaveProfiles();
		}
	}

	private void SaveProfiles()
	{
		XElement root = new XElement("profiles", new XAttribute("current", currentUserName));
		foreach (string user in userNames)
		{
			XElement profile = new XElement("profile", new XAttribute("name", user));
			Dictionary<string, int> scores;
			if (userScores.TryGetValue(user, out scores))
			{
				foreach (KeyValuePair<string, int> score in scores)
				{
					profile.Add(new XElement("score", new XAttribute("level", score.Key), new XAttribute("value", score.Value)));
				}
			}
			root.Add(profile);
		}

		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(profilesPath));
			new XDocument(root).Save(profilesPath);
		}
		catch (Exception e)
		{
			Debug.LogError("Could not write profiles to " + profilesPath + ": " + e.Message);
		}
	}
}
