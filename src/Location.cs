using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One place on the map: its type, threat chances, links to neighbouring locations and the cards
/// that lie there.
/// </summary>
public class Location : MonoBehaviour
{
    public string locationText;
    public float threatChance;
    public float baseThreatChance;
    public float removeSearchChance;
    public float removeSearchIncrease;
    public int saveID;
    public static int locationCount = 0;
    public Region edgeRegion;
    /// <summary>
    /// Child object shown while the location is reachable from the pin.
    /// </summary>
    public GameObject locationMarker;
    public List<Location> neighbors = new List<Location>();
    /// <summary>
    /// Neighbours by saveID, filled on load and resolved by MapGenerator.CreateLinesByID.
    /// </summary>
    public List<int> neighborIDs = new List<int>();
    public List<Search> searches = new List<Search>();
    public List<Threat> threats = new List<Threat>();
    public List<Objective> objectives = new List<Objective>();
    public List<Crisis> crises = new List<Crisis>();
    public List<Hardship> hardships = new List<Hardship>();

    public bool ThreatEnabled { get; set; }

    public string LocationText
    {
        get { return locationText; }
        set { locationText = value; }
    }

    /// <summary>
    /// Links both ways. Refuses this location itself and an existing neighbour, so only new links
    /// answer true.
    /// </summary>
    public bool AddNeighbor(Location location, bool acrossRegions)
    {
        if (location == this || neighbors.Contains(location))
        {
            return false;
        }
        neighbors.Add(location);
        location.neighbors.Add(this);
        return true;
    }

    public bool IsNeighbor(Location location)
    {
        return neighbors.Contains(location);
    }

    public List<Location> GetNeighbors()
    {
        return neighbors;
    }

    public void LoadIllustration(string type)
    {
        GetComponent<SpriteRenderer>().sprite = SpriteManager.GetSprite("Location_" + type);
    }

    public SaveLocation Save()
    {
        SaveLocation sl = new SaveLocation();
        sl.saveID = saveID;
        sl.locationText = locationText;
        sl.position = new SerializableVector3(transform.position);
        sl.baseThreatChance = baseThreatChance;
        sl.threatChance = threatChance;
        sl.removeSearchChance = removeSearchChance;
        sl.removeSearchIncrease = removeSearchIncrease;
        sl.neighbors = neighbors.ConvertAll(n => n.saveID);
        sl.searches = searches;
        sl.threats = threats;
        sl.hardships = hardships;
        sl.crises = crises;
        sl.objectives = objectives;
        return sl;
    }

    public void Load(SaveLocation sl)
    {
        saveID = sl.saveID;
        LocationText = sl.locationText;
        LoadIllustration(sl.locationText);
        baseThreatChance = sl.baseThreatChance;
        threatChance = sl.threatChance;
        removeSearchChance = sl.removeSearchChance;
        removeSearchIncrease = sl.removeSearchIncrease;
        neighborIDs = sl.neighbors;
        searches = sl.searches;
        threats = sl.threats;
        hardships = sl.hardships;
        crises = sl.crises;
        objectives = sl.objectives;
        ThreatEnabled = threats.Count > 0;
    }
}
