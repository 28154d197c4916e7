/*
 * Writes and reads the game state as XML with SharpSerializer. Save collects the used crises,
 * party, HQ, game progress and every map location into one SaveData graph. Load rebuilds the
 * locations from a prefab, reconnects them, then restores crises, HQ, progress and party. The
 * automatic save is save.xml in persistentDataPath; F5 writes manualSave.xml and F9 clears the
 * current map and loads that file.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using Polenter.Serialization;

public class SaveManager : MonoBehaviour {

	[SerializeField] public GameObject locationPrefab;
	[SerializeField] public static bool loadGame = false;
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.F5))
		{
			Save(true);
		}
		if (Input.GetKeyDown(KeyCode.F9) && File.Exists("manualSave.xml"))
		{
			// The existing lines and locations are destroyed and the list emptied first, so the
			// locations Load adds do not sit beside the old map.
			ConnectionLine[] cLines = FindObjectsOfType(typeof(ConnectionLine)) as ConnectionLine[];
			foreach(ConnectionLine cl in cLines)
			{
				Destroy(cl.gameObject);
			}
			foreach(Location loc in MapGenerator.locations)
			{
				Destroy(loc.gameObject);
			}
			MapGenerator.locations.Clear();
			// Destroy only removes objects at the end of the frame, so the half-second delay lets
			// the old map disappear before the new one is built.
			Invoke("LoadManual", 0.5f);
		}

	}

	public static void DeleteSaveGame()
	{
		string filePath = Application.persistentDataPath + "/save.xml";
		if (File.Exists(filePath))
		{
			File.Delete(filePath);
		}
	}

	public static void Save(bool manualSave = false)
	{
		SharpSerializer serializer = new SharpSerializer();
		SaveData data = new SaveData();
		data.usedCrises = UniqueCrisisGeneration.usedCrises;
		data.party = PartyManager.Save();
		data.hq = HQ.instance.Save();
		data.sgp = GameProgress.Save();
		foreach(Location l in MapGenerator.locations)
		{
			SaveLocation sl = l.Save();
			data.locations.Add(sl);
		}
		string path = Application.persistentDataPath + "/save.xml";
		if (manualSave)
		{
			// This is a relative path, so the manual save lands relative to the process working
			// directory rather than in persistentDataPath.
			path = "manualSave.xml";
		}
		serializer.Serialize(data, path);
	}
	
	/// <summary>
	/// Reads only the automatic save and returns null when no file exists, letting callers inspect
	/// a saved game without building the map.
	/// </summary>
	public SaveData LoadInfo()
	{
		string path = Application.persistentDataPath + "/save.xml";
		if (File.Exists(path)) 
		{
			SharpSerializer serializer = new SharpSerializer();
			SaveData data = serializer.Deserialize(path) as SaveData;
			
			return data;

		}
		return null;
	}

	public void LoadManual()
	{
		Load(true);
	}
	public void Load(bool manualLoad = false)
	{
		string path = Application.persistentDataPath + "/save.xml";
		if (manualLoad)
		{
			path = "manualSave.xml";
		}
		
		SharpSerializer serializer = new SharpSerializer();
		SaveData data = serializer.Deserialize(path) as SaveData;

		foreach(SaveLocation location in data.locations)
		{
			// Each location is recreated at its saved position and named from its saveID and text,
			// for example ID 3 gives "Location 3 - " followed by that location's text.
			GameObject l = Instantiate(locationPrefab, location.position.vector3, Quaternion.identity);
			l.name = "Location " + location.saveID + " - " + location.locationText;
			Location thisLoc = l.GetComponent<Location>();
			
			thisLoc.Load(location);
			MapGenerator.locations.Add(thisLoc);
		}

		// Connection lines are created only after every saved location has been added to
		// MapGenerator.locations.
		MapGenerator.CreateLinesByID();

		UniqueCrisisGeneration.usedCrises = data.usedCrises;
		
		// HQ and party both carry a locationID, and they are restored here, after the locations
		// list has been filled.
		HQ.instance.Load(data.hq);
		GameProgress.Load(data.sgp);
		PartyManager.Load(data.party);

	}


}

/// <summary>
/// Root of the saved object graph. The constructor creates an empty locations list so Save can add
/// to it directly; the other properties stay null until they are assigned.
/// </summary>
public class SaveData
{
	public SaveData()
	{
		locations = new List<SaveLocation>();
	}
	
	public List<string> usedCrises { get; set; }
	public List<SaveLocation> locations { get; set; }
	public SaveHQ hq { get; set; }
	public SaveGameProgress sgp { get; set; }
	public SaveParty party { get; set; }

}

public class SaveParty
{
	public SaveParty()
	{
	}
	
	public List<CharacterData> characters { get; set; }
	public int locationID { get; set; }
}



/// <summary>
/// Snapshot of the GameProgress values, including both quest lines, the movement range, resources
/// and the turn and season counters.
/// </summary>
public class SaveGameProgress
{
	public SaveGameProgress()
	{
	}
	
	//Quests
	public Quest quest1 { get; set; }
	public Quest quest2 { get; set; }
	public int currentQuestNumberLine1 { get; set; }
	public int currentQuestNumberLine2 { get; set; }

	public bool skilledCharacters { get; set; }
	public int movement { get; set; }
	public int partySize { get; set; }
	public int food { get; set; }
	public int HQLevel { get; set; }
	public int currentPopulation { get; set; }
	public int failedCrises { get; set; }
	public int currentTurn { get; set; }
	public int seasonProgress { get; set; }
	public int season { get; set; }
	public float developmentChance { get; set; }
	public float developmentBoonChance { get; set; }
	public float crisisChance { get; set; }
	public float crisisIncrease { get; set; }

}

public class SaveHQ
{
	public SaveHQ()
	{
	}

	public string cityName { get; set; }
	public int supplyCharacters { get; set; }
	public int supplyItems { get; set; }
	public int supplyFood { get; set; }

	public int locationID { get; set; }
	
	public List<Development> developments { get; set; }
}

/// <summary>
/// Per-location state; neighbors stores integers instead of object references, so links are rebuilt
/// after loading.
/// </summary>
public class SaveLocation
{
	public SaveLocation()
	{
	}
	
	public int saveID { get; set; }
	public string locationText { get; set; }
	public SerializableVector3 position { get; set; }

	public float baseThreatChance { get; set; }
	public float threatChance { get; set; }
	public float removeSearchChance { get; set; }
	public float removeSearchIncrease { get; set; }

	public List<int> neighbors { get; set; }
	public List<Search> searches { get; set; }
	public List<Threat> threats { get; set; }
	public List<Hardship> hardships { get; set; }
	public List<Crisis> crises { get; set; }
	public List<Objective> objectives { get; set; }
}

/// <summary>
/// Copy of a Vector3 with settable float properties and a parameterless constructor, giving the
/// serializer plain values; vector3 builds a new Vector3 from them on each read.
/// </summary>
public class SerializableVector3
{
    public SerializableVector3()
    {
    }
    
    public SerializableVector3( Vector3 v )
	{
		x = v.x;
		y = v.y;
		z = v.z;
	}

	public float x { get; set; }
	public float y { get; set; }
	public float z { get; set; }
    
    public Vector3 vector3 { get{ return new Vector3( x, y, z ); } }
}
