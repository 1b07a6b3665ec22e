using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

/// <summary>
/// Keeps the player's progress in the saved-game store, so that a new install gets it back. The
/// store stands in as a file in Application.persistentDataPath, one "key type value" line a key.
/// </summary>
public static class SBDXPrefsBackup
{
	public static event Action OnRestoreCallback;

	private const string BACKUP_FILE = "SBDXPrefsBackup.txt";

	private static readonly KeyValuePair<string, PrefsBackupTypes>[] progressKeys = {
		new KeyValuePair<string, PrefsBackupTypes> ("SkrillexRules", PrefsBackupTypes.INT),
		new KeyValuePair<string, PrefsBackupTypes> ("HighScore", PrefsBackupTypes.INT),
		new KeyValuePair<string, PrefsBackupTypes> ("BringMeTheBarizon", PrefsBackupTypes.INT),
		new KeyValuePair<string, PrefsBackupTypes> ("CoinDoubler", PrefsBackupTypes.INT),
		new KeyValuePair<string, PrefsBackupTypes> ("Revenant", PrefsBackupTypes.INT),
		new KeyValuePair<string, PrefsBackupTypes> ("SpecialMusic", PrefsBackupTypes.INT),
		new KeyValuePair<string, PrefsBackupTypes> ("ImRich", PrefsBackupTypes.INT),
		new KeyValuePair<string, PrefsBackupTypes> ("AllUnlocked", PrefsBackupTypes.BOOL)
	};

	private static string BackupPath
	{
		get { return Path.Combine (Application.persistentDataPath, BACKUP_FILE); }
	}

	public static void Backup ()
	{
		List<string> lines = new List<string> ();
		foreach (KeyValuePair<string, PrefsBackupTypes> key in progressKeys) {
			string value = key.Value == PrefsBackupTypes.BOOL
				? ExtendedPlayerPrefs.GetBool (key.Key, false).ToString ()
				: ExtendedPlayerPrefs.GetInt (key.Key, 0).ToString ();
			lines.Add (key.Key + " " + key.Value + " " + value);
		}
		File.WriteAllLines (BackupPath, lines);
	}

	/// <summary>
	/// Only an install in its first session (GameLoadScript counts SessionNumber up to 2) that has
	/// no score or diamonds of its own yet takes the backup.
	/// </summary>
	public static void Restore ()
	{
		if (ExtendedPlayerPrefs.GetInt ("SessionNumber", 0) > 1 || !File.Exists (BackupPath)
			|| ExtendedPlayerPrefs.GetInt ("HighScore", 0) > 0 || ExtendedPlayerPrefs.GetInt ("SkrillexRules", 0) > 0) {
			return;
		}

		foreach (string line in File.ReadAllLines (BackupPath)) {
			string[] parts = line.Split (' ');
			PrefsBackupTypes type = (PrefsBackupTypes)Enum.Parse (typeof(PrefsBackupTypes), parts [1]);
			if (type == PrefsBackupTypes.BOOL) {
				ExtendedPlayerPrefs.SetBool (parts [0], bool.Parse (parts [2]));
			} else {
				ExtendedPlayerPrefs.SetInt (parts [0], int.Parse (parts [2]));
			}
		}
		ExtendedPlayerPrefs.Flush ();

		if (OnRestoreCallback != null) {
			OnRestoreCallback ();
		}
	}
}
