/*
 * Keeps one persistent object, reachable through Instance, that holds the active profile's
 * progress, appearance, silver stars and achievements in PlayerPrefs keys prefixed with the
 * profile number. Swing counts live in one table per mode or tournament player, and swings points
 * at the active table by reference, so writing to swings updates that table. Most mutators end in
 * saveData. loadData rebuilds everything when the profile changes. Music tracks come from an XML
 * resource and are matched by course and level.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class playerData : MonoBehaviour {
	
	public GameMode.gamemode currentMode;

	public bool openLevelSelectionMenu;
	public int currentProfile;
	public string profileName = "ProfileX";
	public string playerHead = "playerHead1";
	public string playerBody = "playerBody1";
	public string playerBat = "playerBat1";

    public AudioClip musicThemeMain;
    public AudioClip musicThemeMenu;
    public AudioClip musicThemeOffice;
    public AudioClip musicThemeSewer;
    public AudioClip musicThemeSite;
    public AudioClip musicThemeMall;
    public AudioClip musicThemeSpaceStation;
    public List<MusicData> tracks = new List<MusicData>();
    /// <summary>
    /// The theme now playing; playMusic does not restart the music when the requested theme equals
    /// it.
    /// </summary>
    private string currentMusicTheme = string.Empty;

    public Achievements achievements;
    public int silverStars;

	public LevelData levels;
	public LevelDataEntry currentLevel;
	public LevelDataEntry lastLevel;

	/// <summary>
	/// Maps level number to swing count for the active table; a count above zero marks the level as
	/// unlocked for getLastUnlockedLevel.
	/// </summary>
	public Dictionary<int, int> swings = new Dictionary<int, int>();
	private Dictionary<int, int> swingsExploration = new Dictionary<int, int>();
	private Dictionary<int, int> swingsTournament = new Dictionary<int, int>();

	private Dictionary<int, int> swingsTournamentPlayer1 = new Dictionary<int, int>();
	private Dictionary<int, int> swingsTournamentPlayer2 = new Dictionary<int, int>();
	private Dictionary<int, int> swingsTournamentPlayer3 = new Dictionary<int, int>();
	private Dictionary<int, int> swingsTournamentPlayer4 = new Dictionary<int, int>();

	/// <summary>
	/// Key is level name + "star" + 1-based star index; the value tells whether that silver star
	/// was collected.
	/// </summary>
	public Dictionary<string, bool> silverStarDictionary = new Dictionary<string, bool>();

	public int mpPlayers = 2;
	public int mpCurrentPlayer = 1;

	public static playerData Instance { get; set; }

	/// <summary>
	/// Achievements must exist before loadData, because loadData resets and refills them. A missing
	/// currentProfile key reads as 0, which loadData turns into profile 1.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad (transform.gameObject);
		Instance = this;
		currentProfile = PlayerPrefs.GetInt("currentProfile");
		achievements = new Achievements();
		loadData ();
		loadMusicData ();
        levels = new LevelData();
	}
	
	public void saveAllData() {
		saveData();
	}
	
	/// <summary>
	/// In exploration mode, saveSwings(3, 5) sets swings[3] = 5 in the shared table and saves it as
	/// "&lt;profile&gt;Exploration-3". The reassignments keep the mode table pointing at swings.
	/// </summary>
	public void saveSwings(int level, int swingsCount) {
		swings [level] = swingsCount;

		if (currentMode == GameMode.gamemode.EXPLORATION) {
			swingsExploration = swings;
		}

		if (currentMode == GameMode.gamemode.TOURNAMENT) {
			swingsTournament = swings;
		}

        saveData();
    }
	
	/// <summary>
	/// Only exploration and tournament swap the table; any other mode leaves swings pointing where
	/// it was.
	/// </summary>
	public void setGameMode(GameMode.gamemode mode) {
		currentMode = mode;

		if (currentMode == GameMode.gamemode.EXPLORATION) {
			swings = swingsExploration;
		}

		if (currentMode == GameMode.gamemode.TOURNAMENT) {
			swings = swingsTournament;
		}
	}

	/// <summary>
	/// Switching mode first makes Clear empty the tournament table rather than the exploration one.
	/// </summary>
	public void clearTournamentData() {
		setGameMode (GameMode.gamemode.TOURNAMENT);
		swings.Clear ();
		saveData ();
	}

	/// <summary>
	/// Gives levels 0 to 99 a count of 1 in the exploration table, which is enough for
	/// getLastUnlockedLevel to treat them as unlocked.
	/// </summary>
	public void unlockAllLevels() {
		setGameMode(GameMode.gamemode.EXPLORATION);

		for (int i = 0; i < 100; i++) {
			swings[i] = 1;
        }

		saveData ();
	}

	public void deleteAllData() {
		swings.Clear();
		swingsExploration.Clear();
		swingsTournament.Clear();

		saveData();
	}

	/// <summary>
	/// Reads the exploration table whatever the mode and returns the highest level in
	/// 0..levels.count with a positive count, or 0. For example, {1:4, 2:0, 5:3} gives 5.
	/// </summary>
	public int getLastUnlockedLevel() {
		int last = 0;
		
		for (int i = 0; i <= levels.count; i++) {
			if (swingsExploration.ContainsKey(i) && swingsExploration[i] > 0) {
				last = i;
			}
		}

		return last;
	}
	
	/// <summary>
	/// Uses the current mode's table. A level never played scores 0 without asking levels.getStars.
	/// </summary>
	public int getStarsOfLevel(int levelNumber) {
        if (swings.ContainsKey(levelNumber)) {
            return levels.getStars(levelNumber, swings[levelNumber]);
        }
        return 0;
	}

    public int getTotalStars() {
        int stars = 0;

        for (int i = 1; i <= levels.count; i++) {
            stars += getStarsOfLevel(i);
        }

        return stars;
    }

    public bool hasSilverStar(LevelDataEntry level, int num) {
        if (silverStarDictionary.ContainsKey(level.levelName() + "star" + num)) {
            return silverStarDictionary[level.levelName() + "star" + num];
        }
        return false;
    }

    /// <summary>
    /// stars[0] goes to the current level's "star1" key, stars[1] to "star2" and so on. The
    /// silverStars total is then recounted over every level's entries.
    /// </summary>
    public void saveSilverStars(bool[] stars) {
        for (int i = 0; i < stars.Length; i++) {
            int num = i + 1;
            silverStarDictionary[currentLevel.levelName() + "star" + num] = stars[i];
        }
        
        silverStars = 0;
        foreach (KeyValuePair<string, bool> entry in silverStarDictionary) {
            if (entry.Value) {
                silverStars++;
            }
        }

        saveData();
    }

    /// <summary>
    /// Only slots 1 to 5 are checked, and a missing key counts as not collected.
    /// </summary>
    public int getSilverStarsCountOfCurrentLevel() {
        int count = 0;
        for (int i = 1; i <= 5; i++) {
            count += silverStarDictionary.ContainsKey(currentLevel.levelName() + "star" + i) ? silverStarDictionary[currentLevel.levelName() + "star" + i] ? 1 : 0 : 0;
        }

        return count;
    }

    public int getSilverStars() {
        int count = 0;
        foreach (KeyValuePair<string, bool> entry in silverStarDictionary) {
            if (entry.Value) {
                count++;
            }
        }

        return count;
    }

	/// <summary>
	/// Keys carry the profile number, so profile 2 writes "2playerHead"; loadData reads them back.
	/// </summary>
	public void savePlayerAppearance(string head, string body, string bat) {
		PlayerPrefs.SetString(currentProfile + "playerHead", head);
		PlayerPrefs.SetString(currentProfile + "playerBody", body);
		PlayerPrefs.SetString(currentProfile + "playerBat", bat);

		playerHead = head;
		playerBody = body;
		playerBat = bat;
	}

	/// <summary>
	/// Stores the selection for the next Awake, then replaces all in-memory profile state with the
	/// new profile's saved data.
	/// </summary>
	public void changeProfile(int profileNumber) {
		currentProfile = profileNumber;
		PlayerPrefs.SetInt ("currentProfile", currentProfile);
		loadData ();
	}

	/// <summary>
	/// The active profile is never deleted. Achievement keys are removed by index up to the current
	/// achievement count.
	/// </summary>
	public void deleteProfile(int profileNumber) {
		if (currentProfile == profileNumber) {
			return;
		}
		PlayerPrefs.DeleteKey(profileNumber + "name");
		PlayerPrefs.DeleteKey(profileNumber + "gamemode");
		PlayerPrefs.DeleteKey(profileNumber + "countExploration");
		PlayerPrefs.DeleteKey(profileNumber + "countTournament");
		deleteSwingKeys(profileNumber);

		PlayerPrefs.DeleteKey(profileNumber + "playerHead");
		PlayerPrefs.DeleteKey(profileNumber + "playerBody");
		PlayerPrefs.DeleteKey(profileNumber + "playerBat");
		PlayerPrefs.DeleteKey(profileNumber + "silverStarDic");

		for (int i = 0; i < achievements.getAchievements().Count; i++) {
			PlayerPrefs.DeleteKey(profileNumber + "Achievements" + i);
		}
	}

	/// <summary>
	/// Covers indices 0 to 999, the same range loadData reads; records outside that range are
	/// neither removed nor loaded.
	/// </summary>
	private void deleteSwingKeys(int profileNumber) {
		for (int i = 0; i < 1000; i++) {
			PlayerPrefs.DeleteKey(profileNumber + "Exploration-" + i);
			PlayerPrefs.DeleteKey(profileNumber + "Tournament-" + i);
		}
	}

	/// <summary>
	/// A missing key yields an empty string, so profile 3 with no stored name shows "Profile3".
	/// </summary>
	public string getPlayerProfileName(int num) {
		string name = PlayerPrefs.GetString (num + "name");
		if (name.Length == 0) {
			name = "Profile" + num;
		}
		return name;
	}

	public void setPlayerProfileName(int num, string value) {
		PlayerPrefs.SetString(num + "name", value);
		if (num == currentProfile) profileName = value; // saveData writes profileName back
    }

    /// <summary>
    /// Each type is stored under "volume" + type. Only "music" is also applied live, to the child
    /// Music AudioSource.
    /// </summary>
    public void setVolume(string type, float vol) {
        PlayerPrefs.SetFloat("volume" + type, vol);

        if (type == "music") {
            transform.Find("Music").GetComponent<AudioSource>().volume = vol;
        }
    }

    public float getVolume(string type) {
        float vol = 1.0f;

        if (PlayerPrefs.HasKey("volume" + type)) {
            vol = PlayerPrefs.GetFloat("volume" + type);
        }

        return vol;
    }

    /// <summary>
    /// Tournament mode is set before clearing, so the tournament table is the one emptied. Player 1
    /// starts with the first appearance set.
    /// </summary>
    public void setupTournament(int playerCount, int course) {
		setGameMode (GameMode.gamemode.TOURNAMENT);
		swings.Clear ();
		// new tables: advanceToNextPlayer shares them by reference
		swingsTournamentPlayer1 = new Dictionary<int, int>();
		swingsTournamentPlayer2 = new Dictionary<int, int>();
		swingsTournamentPlayer3 = new Dictionary<int, int>();
		swingsTournamentPlayer4 = new Dictionary<int, int>();
		mpPlayers = playerCount;
		mpCurrentPlayer = 1;
		playerHead = "playerHead1";
		playerBody = "playerBody1";
		playerBat = "playerBat1";
		saveData ();
	}

	/// <summary>
	/// Stores swings as the current player's table, points swings at the next player's table, then
	/// steps mpCurrentPlayer with wrap-around. With mpPlayers = 3 and player 3 on turn, swings
	/// becomes player 1's table and the counter goes from 4 back to 1.
	/// </summary>
	public void advanceToNextPlayer() {
		if (mpCurrentPlayer == 1) {
			swingsTournamentPlayer1 = swings;
			if (mpPlayers > 1) {
				swings = swingsTournamentPlayer2;
				playerHead = "playerHead2";
				playerBody = "playerBody2";
				playerBat = "playerBat2";
			} else {
				swings = swingsTournamentPlayer1;
			}
		} else if (mpCurrentPlayer == 2) {
			swingsTournamentPlayer2 = swings;
			if (mpPlayers > 2) {
				swings = swingsTournamentPlayer3;
			} else {
				swings = swingsTournamentPlayer1;
			}
		} else if (mpCurrentPlayer == 3) {
			swingsTournamentPlayer3 = swings;
			if (mpPlayers > 3) {
				swings = swingsTournamentPlayer4;
			} else {
				swings = swingsTournamentPlayer1;
			}
		} else if (mpCurrentPlayer == 4) {
			swingsTournamentPlayer4 = swings;
			swings = swingsTournamentPlayer1;
		}

		mpCurrentPlayer++;
		if (mpPlayers < mpCurrentPlayer) {
			mpCurrentPlayer = 1;
		}

		if (mpCurrentPlayer == 1) {
			playerHead = "playerHead1";
			playerBody = "playerBody1";
			playerBat = "playerBat1";
		} else if (mpCurrentPlayer == 2) {
			playerHead = "playerHead2";
			playerBody = "playerBody2";
			playerBat = "playerBat2";
		} else if (mpCurrentPlayer == 3) {
			playerHead = "playerHead3";
			playerBody = "playerBody3";
			playerBat = "playerBat3";
		} else if (mpCurrentPlayer == 4) {
			playerHead = "playerHead3";
			playerBody = "playerBody4";
			playerBat = "playerBat1";
		}

		saveData ();
	}
	
	/// <summary>
	/// Writes both swing tables as "&lt;profile&gt;Exploration-&lt;level&gt;" and
	/// "&lt;profile&gt;Tournament-&lt;level&gt;", the unlocked achievements by id, and the
	/// silver-star table as Base64. It then flushes with PlayerPrefs.Save.
	/// </summary>
	private void saveData() {
		PlayerPrefs.SetString(currentProfile + "name", profileName);
		PlayerPrefs.SetInt(currentProfile + "gamemode", (int) currentMode);
		PlayerPrefs.SetInt(currentProfile + "countExploration", swingsExploration.Count);
		PlayerPrefs.SetInt(currentProfile + "countTournament", swingsTournament.Count);
		deleteSwingKeys(currentProfile); // so cleared records don't come back
		
		foreach (KeyValuePair<int, int> entry in swingsExploration) {
			PlayerPrefs.SetInt(currentProfile + "Exploration-" + entry.Key, entry.Value);
		}
		
		foreach (KeyValuePair<int, int> entry in swingsTournament) {
			PlayerPrefs.SetInt(currentProfile + "Tournament-" + entry.Key, entry.Value);
		}

		foreach (Achievement a in achievements.getAchievements()) {
			if (a.unlocked) {
				PlayerPrefs.SetString(currentProfile + "Achievements" + a.id, "true");
			}
		}

        PlayerPrefs.SetString(currentProfile + "silverStarDic", ObjectToStr<Dictionary<string, bool>>(silverStarDictionary));

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Profile 0 means no profile was ever chosen. changeProfile(1) stores that choice and calls
	/// back into loadData.
	/// </summary>
	private void loadData() {
		if (currentProfile == 0) {
			changeProfile(1);
			return;
		}

		swingsExploration.Clear();
		swingsTournament.Clear();
		
		currentMode = (GameMode.gamemode) PlayerPrefs.GetInt(currentProfile + "gamemode");
		for (int i = 0; i < 1000; i++) {
			if (PlayerPrefs.HasKey(currentProfile + "Exploration-" + i)) {
				swingsExploration.Add(i, PlayerPrefs.GetInt(currentProfile + "Exploration-" + i));
			}
			if (PlayerPrefs.HasKey(currentProfile + "Tournament-" + i)) {
				swingsTournament.Add(i, PlayerPrefs.GetInt(currentProfile + "Tournament-" + i));
			}
		}

		// Resetting first keeps flags from a previously loaded profile from carrying over.
		this.achievements.reset();
		for (int i = 0; i < achievements.getAchievements().Count; i++) {
			if (PlayerPrefs.GetString(currentProfile + "Achievements" + i) == "true") {
				achievements.setAchievement(i);
			}
		}

        if (PlayerPrefs.HasKey(currentProfile + "silverStarDic")) {
            silverStarDictionary = StrToObject<Dictionary<string, bool>>(PlayerPrefs.GetString(currentProfile + "silverStarDic"));
        } else {
            silverStarDictionary = new Dictionary<string, bool>();
        }

        playerHead = PlayerPrefs.GetString(currentProfile + "playerHead");
        playerBody = PlayerPrefs.GetString(currentProfile + "playerBody");
        playerBat = PlayerPrefs.GetString(currentProfile + "playerBat");

        profileName = getPlayerProfileName(currentProfile);
		
		setGameMode(currentMode);
    }

    /// <summary>
    /// Serializes with BinaryFormatter into memory and Base64-encodes the stream's buffer, so the
    /// result can be stored as a PlayerPrefs string.
    /// </summary>
    public static string ObjectToStr<T>(T _saveMe) {
        BinaryFormatter formatter = new BinaryFormatter();

        using (MemoryStream ms = new MemoryStream()) {
            formatter.Serialize(ms, _saveMe);
            return Convert.ToBase64String(ms.GetBuffer());
        }
    }

    /// <summary>
    /// Throws on null or empty input. Otherwise it decodes through SaveDataBinder; a result of
    /// another type comes back null from the as cast, and any failure is rethrown with the same
    /// message.
    /// </summary>
    public static T StrToObject<T>(string _data) where T : class {

        if (!String.IsNullOrEmpty(_data)) {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();

            try {               
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(_data));           
                T result = formatter.Deserialize(ms) as T;

                return result;
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        throw new Exception("_data is null or empty");
    }

    /// <summary>
    /// Resolves each type named in the stream and throws SerializationException for any type it
    /// cannot find or that isAllowed refuses.
    /// </summary>
    private class SaveDataBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !isAllowed(type)) {
                throw new SerializationException("Unexpected type in saved data: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Allows only string, bool and int from the core library, arrays of allowed types, and
        /// System.Collections.Generic types whose generic arguments are all allowed, such as
        /// Dictionary&lt;string, bool&gt;.
        /// </summary>
        private static bool isAllowed(Type type) {
            if (type.IsArray) {
                return isAllowed(type.GetElementType());
            }
            if (type.Assembly != typeof(object).Assembly) {
                return false;
            }
            if (type == typeof(string) || type == typeof(bool) || type == typeof(int)) {
                return true;
            }
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic") {
                foreach (Type arg in type.GetGenericArguments()) {
                    if (!isAllowed(arg)) {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
    
    /// <summary>
    /// A null level picks the first track. Otherwise the last track matching both course and level
    /// wins, and with no match nothing changes. The clip is read from the public field "musicTheme"
    /// + theme, so "Sewer" selects musicThemeSewer; an unknown theme leaves the music as it is.
    /// </summary>
    public void playMusic(LevelDataEntry ld) {
        if (tracks.Count == 0) {
            return;
        }

        MusicData tr = null;

        if (ld == null) {
            tr = tracks[0];
        } else {

            foreach (MusicData track in tracks) {
                if (track.course != ld.course) {
                    continue;
                }

                if (track.level != ld.level) {
                    continue;
                }

                tr = track;
            }
        }

        if (tr != null && tr.theme != currentMusicTheme) {
            AudioSource music = transform.Find("Music").GetComponent<AudioSource>();
            if (music && GetType().GetField("musicTheme" + tr.theme) != null) {
                music.clip = (AudioClip) GetType().GetField("musicTheme" + tr.theme).GetValue(this);
                music.Play();
                currentMusicTheme = tr.theme;
            }
        }
    }

    public void stopMusic() {
        AudioSource music = transform.Find("Music").GetComponent<AudioSource>();
        music.Stop();
        currentMusicTheme = string.Empty; // so playMusic starts the theme again
    }

    /// <summary>
    /// Parses Resources/Data/music as XML. Each Levels/Level element needs integer course and level
    /// attributes plus a theme, and int.Parse throws on a non-number.
    /// </summary>
    private void loadMusicData() {
        TextAsset levelStream = null;
        XDocument levelsXML = null;

        levelStream = (TextAsset) Resources.Load("Data/music");
        if(levelStream != null) {
            levelsXML = XDocument.Parse(levelStream.text);
        }

        foreach(XElement level in levelsXML.Descendants("Levels").Elements("Level")) {
            MusicData td = new MusicData();
            td.course = int.Parse(level.Attribute("course").Value);
            td.level = int.Parse(level.Attribute("level").Value);
            td.theme = level.Attribute("theme").Value;

            tracks.Add(td);
        }

		// Re-applies the stored volumes so the Music source starts at its saved level; for "sound"
		// this only rewrites the stored value.
		setVolume ("sound", getVolume ("sound"));
		setVolume ("music", getVolume ("music"));
    }
}

public class MusicData {
    public int course;
    public int level;
    public string theme;
}
