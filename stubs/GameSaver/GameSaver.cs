// A stand-in for the cloud save service, which is not here. The cloud copy is a file in the host's
// data folder (CloudSave.txt), where another device's save would arrive; this device remembers in
// its saved settings the copy it last exchanged with the cloud.
using System.IO;
using UnityEngine;

public class GameSaver
{
	public enum State
	{
		Quiet,
		NotifyConflict
	}
	
	public delegate void RestoreDataCallback(string data);
	
	const string c_Exchanged = "GameSaverExchanged";
	static GameSaver s_Instance;
	RestoreDataCallback restore;
	string pending;
	
	public static GameSaver Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new GameSaver();
			return s_Instance;
		}
	}
	
	static string CloudFile
	{
		get { return Path.Combine(EngineHost.DataFolder, "CloudSave.txt"); }
	}
	
	public void SaveData(string data, State state)
	{
		File.WriteAllText(CloudFile, data);
		PlayerPrefs.SetString(c_Exchanged, data);
	}
	
	// A cloud copy that differs from the one last exchanged goes to the restore callback, now or
	// when one is registered.
	public void Sync(State state)
	{
		pending = null;
		if (!File.Exists(CloudFile))
			return;
		string cloud = File.ReadAllText(CloudFile);
		if (cloud == PlayerPrefs.GetString(c_Exchanged, null))
			return;
		PlayerPrefs.SetString(c_Exchanged, cloud);
		if (state == State.NotifyConflict)
			pending = cloud;
		Deliver();
	}
	
	public void RegisterRestoreDataCallback(RestoreDataCallback callback)
	{
		restore = callback;
		Deliver();
	}
	
	// A callback whose object was destroyed (a game that quit) no longer listens.
	void Deliver()
	{
		if (restore != null && restore.Target is Object && !(Object)restore.Target)
			restore = null;
		if (pending == null || restore == null)
			return;
		string data = pending;
		pending = null;
		restore(data);
	}
}
