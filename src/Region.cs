/*
 * Places and links the locations of one map region for MapGenerator. GenerateLocations fills
 * static spawns with their fixed types, then picks random spawns and gives them types drawn from a
 * bag built from the RegionContents text file. CreateLocationInSpawn instantiates each location
 * and loads its threat settings from LocationContents JSON. ConnectLocations then links each
 * location to its nearest neighbours inside the region. The static startingLocation is shared with
 * MapGenerator.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Region : MonoBehaviour
{
    public string name;
    public GameObject locationPrefab;
    public GameObject linePrefab;
    public List<Location> locations;
    public int maxLocations = 10;
    /// <summary>
    /// Number of successful links each location makes before the extra-neighbour roll in
    /// ConnectLocations.
    /// </summary>
    int neighborsToAdd = 2;
    float additionalNeighborChance;    
    TextAsset regionContentsAsset;
    string[] regionContents;

    public static Location startingLocation;

    public void GenerateLocations()
    {
        // A fresh list on each call, so locations from earlier attempts are dropped.
        locations = new List<Location>();
        // GetComponentsInChildren skips inactive spawns by default.
        var locationSpawnsList = new List<LocationSpawn>(GetComponentsInChildren<LocationSpawn>());
        var locationSpawns = new List<LocationSpawn>();
        var staticLocationSpawns = new List<LocationSpawn>();
        // A spawn with a staticType is reserved for that type and is removed from the random pool.
        staticLocationSpawns.AddRange(locationSpawnsList.FindAll(l => l.staticType != string.Empty));
        locationSpawnsList.RemoveAll(l => staticLocationSpawns.Contains(l));
        // Picks maxLocations minus the static count of spawns at random, without replacement; for
        // example, 10 with 2 static picks 8.
        for (int k = maxLocations - staticLocationSpawns.Count, i = 0; i < k; i++)
        {
            int sel = Random.Range(0, locationSpawnsList.Count);
            locationSpawns.Add(locationSpawnsList[sel]);
            locationSpawnsList.RemoveAt(sel);
        }

        List<string> regionContentsList = new List<string>();
        char[] splitCRLF_C = new char[] { '\r', '\n' };
        regionContentsAsset = Resources.Load("RegionContents/" + name) as TextAsset;
        // Each line is Type:Count or Type:Static. Blank lines vanish in the split, and a Total
        // line is skipped.
        regionContents = regionContentsAsset.text.Split(splitCRLF_C, System.StringSplitOptions.RemoveEmptyEntries);
        
        char splitColon_C = ':';
        foreach(string s in regionContents)
        {
            string[] splitRatio = s.Split(splitColon_C);
            if (splitRatio[0] == "Total") continue;
            // A Static line fills the first unused static spawn with that staticType and consumes
            // it. A static spawn with no matching line gets no location.
            if (splitRatio[1] == "Static")
            {
                for (int i = 0; i < staticLocationSpawns.Count; i++)
                {
                    if (staticLocationSpawns[i].staticType == splitRatio[0])
                    {                        
                        LocationSpawn thisSpawn = staticLocationSpawns[i];
                        CreateLocationInSpawn(thisSpawn, splitRatio[0]);
                        staticLocationSpawns.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                // A count adds the type that many times to a bag, so Shop:2 and Park:1 give [Shop,
                // Shop, Park].
                for (int i = 0; i < int.Parse(splitRatio[1]); i++)
                    regionContentsList.Add(splitRatio[0]);
            }
        }

        foreach (LocationSpawn spawn in locationSpawns)
        {
            // Each chosen spawn draws and removes one entry, so no type is placed more often than
            // its count.
            int r = Random.Range(0, regionContentsList.Count);
            string type = regionContentsList[r];
            CreateLocationInSpawn(spawn, type);
            regionContentsList.RemoveAt(r);
        }
    }

    void CreateLocationInSpawn(LocationSpawn ls, string type)
    {
        float randMax = 0;
        // With randMax at 0 both offsets are 0, so the location sits on the spawn's x and y,
        // offset by -0.5 on z.
        float rX = Random.Range(-randMax, randMax), 
              rY = Random.Range(-randMax, randMax);

        GameObject l = Instantiate(locationPrefab, new Vector3(ls.transform.position.x + rX, ls.transform.position.y + rY, ls.transform.position.z - 0.5f), Quaternion.identity);
        l.transform.SetParent(this.transform);
        l.transform.name = this.transform.name + " " + type;
        
        Location newLocation = l.GetComponent<Location>();
        // The edge region carries over from the spawn so MapGenerator.ConnectRegions can use it.
        newLocation.edgeRegion = ls.edgeRegion;

        newLocation.LocationText = type;
        newLocation.LoadIllustration(type);

        TextAsset t = Resources.Load("LocationContents/" + type) as TextAsset;

        SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(t.text);
        newLocation.ThreatEnabled = json["Threat"]["AtStart"].AsBool;
        newLocation.threatChance  = json["Threat"]["Chance"].AsFloat;
        newLocation.baseThreatChance = newLocation.threatChance;
        
        // saveID takes the shared counter's current value, which is then advanced, so locations
        // created one after another get distinct IDs. MapGenerator.CreateLinesByID matches
        // neighborIDs against it.
        newLocation.saveID = Location.locationCount;
        Location.locationCount++;

        if (newLocation.ThreatEnabled)
        {
            Threat threat = new Threat();
            newLocation.threats.Add(threat);
        }

        locations.Add(newLocation);

        if (ls.startingPosition)
        {
            // MapGenerator replaces this with an Apartment location once a map is accepted.
            startingLocation = newLocation;
        }

        //add two defaults searches
        Search s1 = new Search();
        Search s2 = new Search();
        newLocation.searches.Add(s1);
        newLocation.searches.Add(s2);
    }


    public void ConnectLocations()
    {
        List<Location> locationList = new List<Location>(GetComponentsInChildren<Location>());
        foreach (Location location in locationList)
        {
            int neighborsAdded = 0;
            bool additionalNeighborLimit = false;
           
            List<Location> results = new List<Location>(locationList);
            // Candidates are sorted nearest first, including the location itself, which is skipped
            // below.
            results.Sort((c1, c2) => Vector3.Distance(location.transform.position, c1.transform.position).CompareTo(Vector3.Distance(location.transform.position, c2.transform.position)));

            foreach (Location r in results)
            {
                if (r == location)
                    continue;
                
                // After neighborsToAdd successful links, one Chance.Check decides whether a single
                // extra candidate is tried. After that candidate the loop ends, whether or not its
                // link succeeded.
                if (neighborsAdded >= neighborsToAdd)
                {
                    if (additionalNeighborLimit)
                        break;
                    else if (Chance.Check(additionalNeighborChance))
                        additionalNeighborLimit = true;
                    else
                        break;
                }              
                
                // The candidate adds this location. Only true results count, so a false result
                // leaves the slot open for the next nearest candidate.
                bool result = r.AddNeighbor(location, false);
                if (result)
                {
                    neighborsAdded++;
                }                
            }
        }
    }
}
