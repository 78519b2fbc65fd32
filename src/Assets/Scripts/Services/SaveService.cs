/*
 * Stores the Game as JSON text passed through a character XOR, and also handles a backup copy, a
 * plain-text export, cloud imports and PNG screenshots. Every file operation resolves names
 * against persistentDataPaths, a cached, ordered list of candidate directories.
 * GetPersistentFilePath finds the first directory that already holds a file. Writes go to that
 * copy, or else to the first directory in the list that accepts them. Most failures are caught,
 * logged, sent to AnalyticsService.ReportError and returned as false or null, while SaveFromCloud,
 * ConvertSavegameInPlainText and DeleteSavegame rethrow them as UnityException.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public static class SaveService {
	/// <summary>
	/// Filled on the first read of persistentDataPaths and never cleared in this class, so the
	/// directory list stays fixed for the rest of the run even if storage appears or disappears
	/// later.
	/// </summary>
	static string[] _persistentDataPaths;
	
	// FILES
	private const string SAVEGAME_FILENAME = "savegame.dat";
	private const string BACKUP_SAVEGAME_FILENAME = "savegame.bak";
	/// <summary>
	/// Receives the decoded JSON from ConvertSavegameInPlainText, so unlike the other save files
	/// its content is readable text.
	/// </summary>
	private const string SAVEGAME_PLAIN_TEXT_FILENAME = "savegameTEXT.txt";
	/// <summary>
	/// Always stored with a timestamp prefix and an underscore, e.g. timestamp "T" gives
	/// "T_screenshot.png".
	/// </summary>
	private const string SCREENSHOT_FILENAME = "screenshot.png";

	/// <summary>
	/// Serializes the game state to a JSON string and saves it as a file on disk.
	/// Game is serialize directly to json using Unity's JsonUtility; 
	/// Do NOT delete [Serializable] on all classe members of the game object, nor constructors in them (if present)
	/// or when deserializing from JSON to object all values will be loaded as default
	/// </summary>
	/// <param name="game">The game</param>
	/// <returns>true if the file was correctly saved</returns>
	public static bool SaveGame(Game game, bool updateBackup) {
		try{
			// game.ToJson is XOR-encoded before writing; an empty JSON string encodes to null,
			// which SaveTextFile rejects, so this branch is skipped and false is returned.
			if(SaveTextFile(SAVEGAME_FILENAME, EncryptDecrypt(game.ToJson()))) {				
				Debug.Log("Game saved: " + GetPersistentFilePath(SAVEGAME_FILENAME));
				// The backup is taken only after the main write succeeded, so it copies the file
				// just written rather than an older one.
				if(updateBackup) {
					CreateBackupSaveGame();
				}
				return true;
			}
		}catch (Exception e) {
			Debug.LogException (e);
			AnalyticsService.ReportError("SAVE", e.Message);
		}
		Debug.LogError("Game NOT saved!");
		return false;
	}

	private static void CreateBackupSaveGame() {
		try{
			// GetPersistentFilePath returns null for a file that does not exist yet, so a
			// placeholder backup is written first to give File.Copy a resolved destination; the
			// copy then overwrites its content.
			if(!BackupSavegameExists()) {
				SaveTextFile(BACKUP_SAVEGAME_FILENAME, "-");
				Debug.Log("Empty backup game created...");
			}
			// Source and destination are wherever each file was found, which can be different
			// candidate directories.
			File.Copy(GetPersistentFilePath(SAVEGAME_FILENAME), GetPersistentFilePath(BACKUP_SAVEGAME_FILENAME), true);
			Debug.Log("Backup game saved: " + GetPersistentFilePath(BACKUP_SAVEGAME_FILENAME));
		}catch (Exception e) {
			Debug.LogException (e);
			AnalyticsService.ReportError("CREATE_BACKUP", e.Message);
		}
	}

	public static Game SaveFromCloud(byte[] cloudData) {
		if ((cloudData == null) || (cloudData.Length == 0)) {
			Debug.LogError("Bytes empty, SaveFromCloud should have not been called!");
			return null;
		}
		// The bytes are decoded with Encoding.Default and passed on as plain JSON, so cloud data
		// is expected without the local XOR encoding.
		return SaveFromCloud(Encoding.Default.GetString(cloudData));
	}
	
	public static Game SaveFromCloud(string serializedJson) {
		if (string.IsNullOrEmpty(serializedJson)) {
			Debug.LogError("JSON empty, SaveFromCloud should have not been called!");
			return null;
		}
		try{
			Game game = JsonUtility.FromJson<Game>(serializedJson);
			Debug.Log("Game saved by loading from cloud!");
			// The imported game is re-saved locally (encoded) without touching the backup; a
			// failed local save is only reported, and the imported game is still returned.
			if(!SaveGame(game, false)) {
				Debug.LogError("Game NOT saved locally from cloud!");
				AnalyticsService.ReportError("LOAD_C_S", "Game NOT saved locally from cloud!");
			}
			return game;
		}catch (Exception e) {
			Debug.LogException (e);
			AnalyticsService.ReportError("LOAD_C", e.Message);
			// Parse errors are rethrown here, unlike in LoadGame, which returns null, so callers
			// must catch UnityException.
			throw new UnityException("Save from cloud error: " + e.Message);
		}
	}
		
	/// <summary>
	/// Loads the game from savegame file.
	/// Game is deserialize directly to json using Unity's JsonUtility; 
	/// Do NOT delete [Serializable] on all classe members of the game object, nor constructors in them (if present)
	/// or when deserializing from JSON to object all values will be loaded as default
	/// </summary>
	/// <returns>The a Game object populated with data from save game</returns>
	public static Game LoadGame() {
		// Returns null when the file is missing, decodes to nothing or fails to parse; exceptions
		// inside are not propagated.
		if(!SavegameExists()) {
			Debug.LogError("Savegame not present, Load should have not been called!");
			return null;
		}
		try {
			string serializedData = ReadSaveGame();			
			if (string.IsNullOrEmpty(serializedData)) {
				Debug.LogError("LoadGame serializedData is null!");
				return null;
			}
			Game game = JsonUtility.FromJson<Game>(serializedData);
			Debug.Log("Game loaded!");
			return game;
		}catch (Exception e) {
			Debug.LogException (e);
			AnalyticsService.ReportError("LOAD", e.Message);
			return null;
		}
	}

	public static Game CopyBackupAndLoadGame() {
		try {
			if(!BackupSavegameExists()) {
				Debug.LogError("Trying to copy backup and load game but backup is empty");
				return null;
			}
			// When no main savegame exists, GetPersistentFilePath yields null and the copy targets
			// the first candidate directory instead; the overwrite flag replaces any existing main
			// file.
			File.Copy(GetPersistentFilePath(BACKUP_SAVEGAME_FILENAME), GetPersistentFilePath(SAVEGAME_FILENAME) ?? Path.Combine(persistentDataPath, SAVEGAME_FILENAME), true);
		}catch (Exception e) {
			Debug.LogException (e);
			AnalyticsService.ReportError("COPY_BACKUP", e.Message);
			return null;
		}
		// Loading runs only after a successful copy, so it reads the restored backup through the
		// same steps as a normal load.
		return LoadGame();
	}

	private static string ReadSaveGame() {
		try {
			// XOR with the same key is its own inverse, so EncryptDecrypt both encodes on save and
			// decodes here; an empty file decodes to null.
			return EncryptDecrypt(File.ReadAllText(GetPersistentFilePath(SAVEGAME_FILENAME)));
		} catch (Exception e) {
			Debug.LogException(e);
		    AnalyticsService.ReportError("READ_SAVEGAME", e.Message);
		    return null;
		}
	}

	public static void ConvertSavegameInPlainText() {
		try {
			if(!SavegameExists()) {
				Debug.LogError("Savegame not present, ConvertSavegameInPlainText should have not been called!");
				return;
			}
			// ReadSaveGame may return null, in which case SaveTextFile logs the empty-file error
			// and nothing is written.
			var serializedData = ReadSaveGame(); 
			if (SaveTextFile(SAVEGAME_PLAIN_TEXT_FILENAME, serializedData)) {
				Debug.LogWarning("Game converted in plain text: " + GetPersistentFilePath(SAVEGAME_PLAIN_TEXT_FILENAME));
			}
		} catch (Exception e) {
			Debug.LogException(e);
			throw new UnityException("Game converted in plain text error: " + e.Message);
		}
	}

	private static bool FileExists(string path, string relativePath) {
		// Checking the directory first makes a missing base directory count as an absent file
		// instead of raising an error.
		return Directory.Exists(path)
			&& File.Exists(Path.Combine(path, relativePath));
	}
	
	public static bool PersistentFileExists(string relativePath) {
		// Only the first candidate directory is checked, whereas GetPersistentFilePath scans them
		// all, so a file stored in a later directory reports false here.
		return Directory.Exists(persistentDataPath)
			&& File.Exists(Path.Combine(persistentDataPath, relativePath));
	}
	
	public static bool SavegameExists() {
		try{
			// Any exception from the directory probes counts as no savegame.
			return PersistentFileExists(SAVEGAME_FILENAME);
		}catch (Exception e) {
			Debug.LogException (e);
			AnalyticsService.ReportError("SAVEGAME_EXISTS", e.Message);
			return false;
		}
	}

	public static bool BackupSavegameExists() {
		try{
			return PersistentFileExists(BACKUP_SAVEGAME_FILENAME);
		}catch (Exception e) {
			Debug.LogException (e);
			AnalyticsService.ReportError("SAVEGAME_EXISTS", e.Message);
			return false;
		}
	}

	public static void DeleteSavegame() {
		// Deletes only the first copy GetPersistentFilePath finds; copies in later candidate
		// directories remain.
		if(!SavegameExists()) {
			Debug.LogError("Savegame not present, Delete should have not been called!");
			return;
		}
		try {
			File.Delete(GetPersistentFilePath(SAVEGAME_FILENAME));
			Debug.Log("Savegame deleted!");
		} catch (Exception e) {
			Debug.LogException(e);
			// Delete failures are rethrown as UnityException rather than only reported.
			throw new UnityException("Error while deleting savegame: " + e.Message);
		}
	}

	private static string EncryptDecrypt(string textToEncrypt) {
        // Null or empty input gives null rather than an empty string, and callers treat that as
        // failure.
        if (string.IsNullOrEmpty(textToEncrypt)) return null;
		
        int key = 123;
        StringBuilder inSb = new StringBuilder(textToEncrypt);
        StringBuilder outSb = new StringBuilder(textToEncrypt.Length);
        char c;
        for (int i = 0; i < textToEncrypt.Length; i++) {
            c = inSb[i];
            // Each UTF-16 char is XORed with the key and the length is kept; e.g. 'A' (65) becomes
            // 58, and 58 becomes 65 again on the next pass.
            c = (char)(c ^ key);
            outSb.Append(c);
        }
        return outSb.ToString();
    }

	public static bool IsDirectoryWritable(string path) {
		try {
			if (!Directory.Exists(path)) {
				return false;
			}
			// A random file name keeps the probe from overwriting an existing file; any exception
			// while creating or deleting it makes the directory count as not writable.
			string file = Path.Combine(path, Path.GetRandomFileName());
			using (File.Create(file, 1)) {}
			File.Delete(file);
			return true;
		} catch {
			return false;
		}
	}

	public static string persistentDataPathInternal {
		get {
			// In the editor, or outside play mode, Unity's own path is returned unchanged and no
			// Android locations are probed.
			if (Application.isEditor || !Application.isPlaying) {
				return Application.persistentDataPath;
			}
			
			// /storage/emulated/0/Android/data/<packagename>/files/...
			string path = GetPersistentDataPath("storage", "emulated", "0",
				"Android", "data", Application.identifier, "files");
			// GetPersistentDataPath returns null when the parent is missing or the directory is
			// not writable, so the next location is tried; the final result may also be null.
			if (!string.IsNullOrEmpty(path)) {
				return path;
			}
			
			// /data/data/<packagename>/files/... (Android <4.2)
			path = GetPersistentDataPath("data", "data", Application.identifier,
				"files");
			return path;
		}
	}

	public static string persistentDataPathExternal {
		get {
			// In the editor or outside play mode there are no external locations to offer.
			if (Application.isEditor || !Application.isPlaying) {
				return null;
			}
			
			// /storage/sdcard0/Android/data/<packagename>/files/...
			string path = GetPersistentDataPath("storage", "sdcard0", "Android", 
				"data", Application.identifier, "files");
			if (!string.IsNullOrEmpty(path)) {
				return path;
			}
			
			// /storage/sdcard1/Android/data/<packagename>/files/... (Android <4.2)
			path = GetPersistentDataPath("storage", "sdcard1", "Android",
				"data", Application.identifier, "files");
			if (!string.IsNullOrEmpty(path)) {
				return path;
			}
			
			// /mnt/sdcard/Android/data/<packagename>/files/... (Android 1.x)
			path = GetPersistentDataPath("mnt", "sdcard", "Android", 
				"data", Application.identifier, "files");
			// Locations are tried in order, and the first one that exists and is writable wins;
			// the result is null if none qualifies.
			return path;
		}
	}
	
	/// <returns>The valid external and internal persistent data paths for this app, if any.</returns>
	public static string[] persistentDataPaths {
		get {
			// Order matters: internal first, then external, then Unity's path if it is not already
			// included. Index 0 becomes persistentDataPath and the first write target. Each
			// property read repeats the probe, which may create directories.
			if (_persistentDataPaths == null) {
				// build array
				var paths = new System.Collections.Generic.List<string>();
				if (!string.IsNullOrEmpty(persistentDataPathInternal)) {
					paths.Add(persistentDataPathInternal);
				}
				if (!string.IsNullOrEmpty(persistentDataPathExternal)) {
					paths.Add(persistentDataPathExternal);
				}
				if (!string.IsNullOrEmpty(Application.persistentDataPath)
					&& !paths.Contains(Application.persistentDataPath)) {
						paths.Add(Application.persistentDataPath);
					}
				_persistentDataPaths = paths.ToArray();
			}
			return _persistentDataPaths;
		}
	}
	
	/// <returns>The first valid external or internal persistent data path for this app, if any.</returns>
	public static string persistentDataPath {
		get {         
			// Null when no candidate directory passed the checks.
			return persistentDataPaths.Length > 0 ? persistentDataPaths[0] : null;
		}
	}

	private static string GetPersistentDataPath(params string[] components) {
		try{
			// Components are joined under the root, e.g. ("data", "data", id, "files") gives
			// "/data/data/<id>/files" where the separator is '/'.
			string path = Path.DirectorySeparatorChar + string.Join(Path.DirectorySeparatorChar + "", components);
			// Only the last directory is ever created; if its parent is missing, the location is
			// rejected.
			if(!Directory.GetParent(path).Exists) {
				return null;
			}
			if (!Directory.Exists(path)) {
				Debug.Log("creating directory: " + path);
				Directory.CreateDirectory(path);
			}
			if (!IsDirectoryWritable(path)) {
				Debug.LogWarning("persistent data path not writable: "
				                 + path);
				return null;
			}
			return path;
		}catch (Exception e) {
			Debug.LogException (e);
		}
		return null;
	}
	
	public static string GetPersistentFilePath(string relativePath) {
		if (string.IsNullOrEmpty(relativePath)) {
			return null;
		}
		// Directories are scanned in list order and the first one holding the file wins; a file
		// not yet on disk gives null, which is what sends writes to the indexed overloads.
		foreach (var basePath in persistentDataPaths) {
			if (FileExists(basePath, relativePath)) {
				return Path.Combine(basePath, relativePath);
			}
		}
		return null;
	}
	
	/// <summary>
	/// Try to save a generic text file to a persistent data path
	/// If the external storage (SD card) path is available and writable then that is used
	/// otherwise the function tries the internal storage
	/// </summary>
	/// <returns><c>true</c>, if text file was saved, <c>false</c> otherwise.</returns>
	/// <param name="relativePath">Relative path.</param>
	/// <param name="text">Text.</param>
	public static bool SaveTextFile(string relativePath, string text) {
		// Refusing empty text also rejects an encoded save that came back null.
		if (string.IsNullOrEmpty(text)) {
			Debug.LogError("SaveTextFile trying to save an empty file, skipping save!");
			AnalyticsService.ReportError("SAVE_SKIP", "SaveTextFile empty file");
			return false;
		}
		string path = GetPersistentFilePath(relativePath);
		if (string.IsNullOrEmpty(path)) {
			// With no existing copy, the text goes to the first candidate directory that accepts
			// it.
			return SaveTextFile(relativePath, text, 0);
		} else {
			try {
				File.WriteAllText(path, text);
				return true;
			} catch (Exception e) {
				Debug.LogWarning("couldn't save data to: " + path );
				Debug.LogException(e);
				AnalyticsService.ReportError("SAVE_TEXT1", e.Message);
				// A partial file is removed before retrying from index 0, which may be the same
				// directory that just failed.
				if (File.Exists(path)) {
					File.Delete(path);
				}
				return SaveTextFile(relativePath, text, 0);
			}
		}
	}
	
	/// <summary>
	/// Try to save a generic byte array file to a persistent data path
	/// If the external storage (SD card) path is available and writable then that is used
	/// otherwise the function tries the internal storage
	/// </summary>
	/// <returns><c>true</c>, if data was saved, <c>false</c> otherwise.</returns>
	/// <param name="relativePath">Relative path.</param>
	/// <param name="data">Data.</param>
	public static bool SaveData(string relativePath, byte[] data) {
		// Unlike SaveTextFile there is no empty check; the same order of lookup and then fallback
		// is used for bytes.
		string path = GetPersistentFilePath(relativePath);
		if (string.IsNullOrEmpty(path)) {
			return SaveData(relativePath, data, 0);
		} else {
			try {
				File.WriteAllBytes(path, data);
				return true;
			} catch (Exception e) {
				Debug.LogWarning("couldn't save data to: " + path );
				Debug.LogException(e);
				AnalyticsService.ReportError("SAVE_DATA1", e.Message);
				if (File.Exists(path)) {
					File.Delete(path);
				}
				return SaveData(relativePath, data, 0);
			}
		}
	}
	
	private static bool SaveData(string relativePath, byte[] data, int pathIndex) {
		// The recursion advances one candidate per failure, so its depth is bounded by the number
		// of paths, at most three.
		if (pathIndex < persistentDataPaths.Length) {
			string path = Path.Combine(persistentDataPaths[pathIndex],
				relativePath);
			try {
				// relativePath may contain subdirectories, and these are created under the
				// candidate base.
				string dataDirPath = Path.GetDirectoryName(path);
				if (!Directory.Exists(dataDirPath)) {
					Debug.Log("creating directory: " + dataDirPath);
					Directory.CreateDirectory(dataDirPath);
				}
				File.WriteAllBytes(path, data);
				return true;
			} catch (Exception e) {
				Debug.LogWarning("couldn't save data to: " + path);
				Debug.LogException(e);
				AnalyticsService.ReportError("SAVE_DATA2", e.Message);
				if (File.Exists(path)) {
					File.Delete(path);
				}
				return SaveData(relativePath, data, pathIndex + 1);
			}
		} else {
			// Reached when every candidate failed or the list was empty.
			AnalyticsService.ReportError("SAVE_DATA3", "No persistent data path");
			Debug.LogError("couldn't save data to any persistent data path");
		}
		return false;
	}
	
	private static bool SaveTextFile(string relativePath, string text, int pathIndex) {
		// Same walk as the byte version: each failed directory has its partial file deleted, and
		// the next index is tried.
		if (pathIndex < persistentDataPaths.Length) {
			string path = Path.Combine(persistentDataPaths[pathIndex],
				relativePath);
			try {
				string dataDirPath = Path.GetDirectoryName(path);
				if (!Directory.Exists(dataDirPath)) {
					Debug.Log("creating directory: " + dataDirPath);
					Directory.CreateDirectory(dataDirPath);
				}
				File.WriteAllText(path, text);
				return true;
			} catch (Exception e) {
				Debug.LogWarning("couldn't save data to: " + path);
				Debug.LogException(e);
				AnalyticsService.ReportError("SAVE_TEXT2", e.Message);
				if (File.Exists(path)) {
					File.Delete(path);
				}
				return SaveTextFile(relativePath, text, pathIndex + 1);
			}
		} else {
			AnalyticsService.ReportError("SAVE_TEXT3", "No persistent data path");
			Debug.LogError("couldn't save text file to any persistent data path");
		}
		return false;
	}

	public static bool SaveScreenshot(Texture2D screenshot, string timestamp) {
		// EncodeToPNG runs on the caller's texture before the caller destroys it; the file name
		// must match GetScreenshotPath for the same timestamp.
		return SaveData(timestamp + "_" + SCREENSHOT_FILENAME, screenshot.EncodeToPNG());
	}

	public static string GetScreenshotPath(string timestamp) {
		// Returns null when no screenshot with that timestamp was written.
		return GetPersistentFilePath(timestamp + "_" + SCREENSHOT_FILENAME);
	}
}
