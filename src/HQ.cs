using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party's headquarters: where it stands, its supplies and developments, and one model per HQ
/// level.
/// </summary>
public class HQ : MonoBehaviour
{
    public static HQ instance;

    public Location location;
    public string cityName;
    public int supplyCharacters;
    public int supplyItems;
    public int supplyFood;
    public List<Development> developments = new List<Development>();
    public List<GameObject> models;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// New game: the HQ stands on the starting location with no supplies or developments.
    /// </summary>
    public static void Init()
    {
        instance.supplyCharacters = 0;
        instance.supplyItems = 0;
        instance.supplyFood = 0;
        instance.developments = new List<Development>();
        instance.SetLocation(Region.startingLocation);
    }

    public void UpdateModels()
    {
        for (int i = 0; i < models.Count; i++)
        {
            models[i].SetActive(i == GameProgress.HQLevel);
        }
    }

    public SaveHQ Save()
    {
        SaveHQ shq = new SaveHQ();
        shq.cityName = cityName;
        shq.supplyCharacters = supplyCharacters;
        shq.supplyItems = supplyItems;
        shq.supplyFood = supplyFood;
        shq.locationID = location.saveID;
        shq.developments = developments;
        return shq;
    }

    public void Load(SaveHQ shq)
    {
        cityName = shq.cityName;
        supplyCharacters = shq.supplyCharacters;
        supplyItems = shq.supplyItems;
        supplyFood = shq.supplyFood;
        developments = shq.developments;
        SetLocation(MapGenerator.locations.Find(l => l.saveID == shq.locationID));
    }

    void SetLocation(Location l)
    {
        location = l;
        transform.position = l.transform.position;
        // GameProgress is set up or loaded right after the HQ, so the model follows its level once
        // that is done.
        Invoke("UpdateModels", 0f);
    }
}
