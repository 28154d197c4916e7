/*
 * Builds the game map when the scene starts, or hands off to the save manager when a game is being
 * loaded. A new map comes from retrying GenerateMap once per frame. In each attempt, every region
 * places and links its own locations, edge locations are linked across regions, and connection
 * lines are drawn. A breadth-first walk then checks that every location can be reached. A failed
 * attempt destroys its locations and lines and tries again; after success the coroutine
 * initialises HQ and game progress and moves the marker to the chosen start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public SaveManager saveManager;
    public GameObject linePrefab;
    /// <summary>
    /// Set in Start. CreateLinesByID reaches CreateLines through it, so Start must have run first.
    /// </summary>
    public static MapGenerator instance;

    /// <summary>
    /// Cleared at the start of every attempt and refilled with all scene Location objects once an
    /// attempt passes CheckConnections. GetRandomLocation draws from it.
    /// </summary>
    public static List<Location> locations = new List<Location>();
    public static Region[] regions;
    /// <summary>
    /// Stays true while attempts fail; the coroutine loop ends when GenerateMap clears it.
    /// </summary>
    bool needToGenerate = true;
       
    LocationSpawn[] locationSpawns;

    private void Start()
    {
        instance = this;

        // FindObjectsOfType returns only active objects, so regions and spawns that are inactive
        // here are left out of every later loop.
        regions = FindObjectsOfType(typeof(Region)) as Region[];
        locationSpawns = FindObjectsOfType(typeof(LocationSpawn)) as LocationSpawn[];

        GameObject.Find("SFX").GetComponent<SFX>().Init();
        

        // Spawns are deactivated before loading, matching the state a successful generation leaves
        // them in.
        if (SaveManager.loadGame)
        {
            locations.Clear();
            foreach (LocationSpawn ls in locationSpawns)
            {
                ls.gameObject.SetActive(false);
            }
            saveManager.Load(false);
        }
        else
        {
            StartCoroutine(StartMapGeneration());
        }
    }

    IEnumerator StartMapGeneration()
    {
        while (needToGenerate)
        {
            GenerateMap();
            // Runs one attempt per frame. Unity defers Destroy to the end of the frame, so
            // yielding lets a failed attempt's objects vanish before the next attempt's
            // FindObjectsOfType and GetComponentsInChildren calls.
            yield return null; //fix LocationMouseEvents.currentLocation errors
        }
        
        // Reached only after a connected map exists and a start has been picked.
        HQ.Init();
        GameProgress.Init(false);

        LocationMouseEvents.currentLocation = Region.startingLocation;
        MarkerMovement.instance.SetToLocation(Region.startingLocation);
    }

    void DestroyMap()
    {
        // Removes every object tagged Location or ConnectionLine and empties each region's list,
        // so the next attempt starts again from the spawn markers.
        GameObject[] t = GameObject.FindGameObjectsWithTag("Location");
        GameObject[] tl = GameObject.FindGameObjectsWithTag("ConnectionLine");
        
        foreach (GameObject go in t)
            Destroy(go);
        foreach (GameObject go in tl)
            Destroy(go);

        foreach (Region r in regions)
            r.locations.Clear();
    }

    void GenerateMap()
    {
        locations.Clear();
        
        foreach (Region r in regions)
            r.GenerateLocations();

        foreach (Region r in regions)
            r.ConnectLocations();

        // Runs only after every region has placed its locations, because ConnectRegions reads the
        // locations of other regions.
        ConnectRegions();
        CreateLines();

        if (CheckConnections())
        {
            needToGenerate = false;

            // Spawns are hidden only once the map is accepted. GetComponentsInChildren skips
            // inactive children by default, so spawns must stay active while attempts continue.
            foreach (LocationSpawn ls in locationSpawns)
            {
                ls.gameObject.SetActive(false);
            }

            // Collected from the scene rather than from the regions' lists, so it holds every live
            // Location.
            Location[] locationList = FindObjectsOfType(typeof(Location)) as Location[];
            locations.Clear();
            locations.AddRange(locationList);

            //pick starting position
            List<Location> potential = locations.FindAll(l => l.locationText == "Apartment");
            // Replaces any start set by a startingPosition spawn in Region.CreateLocationInSpawn,
            // choosing among locations whose text is Apartment.
            Region.startingLocation = potential.SelectRandom();
            foreach (Location l in locations)
            {
                if (l.IsNeighbor(Region.startingLocation)) //no threats next to the start
                {
                    l.threats.Clear();
                }                
            }
        }
        else
        {
            Debug.Log("MAP GENERATION FAILED! Generating new one...");
            DestroyMap();            
            // needToGenerate is already true here; it is set again so the loop runs another
            // attempt.
            needToGenerate = true;
            foreach (LocationSpawn ls in locationSpawns)
            {
                ls.gameObject.SetActive(true);
            }            
        }
        // Runs after both outcomes and only writes to the log. It reports each location that is
        // listed as a neighbour but does not list the location back.
        CheckNeighbors();
    }

    void CheckNeighbors()
    {
        Location[] locationList = FindObjectsOfType(typeof(Location)) as Location[];
        foreach (Location l in locationList)
        {
            foreach (Location n in l.neighbors)
            {
                if (!n.neighbors.Contains(l))
                    Debug.Log(n.name + " is poop");
            }
        }
    }
    
    bool CheckConnections()
    {
        // Breadth-first walk: toCheck is the frontier queue, taken from the front and appended at
        // the back, and done is the visited list. A neighbour is queued only if it is in neither
        // list. The map passes when done matches the scene's Location count. For example, with A–B
        // linked and C alone, done ends as {A, B}, which is 2 of 3, so the attempt fails.
        var done = new List<Location>();
        var toCheck = new List<Location>();
        
        // Any location can serve as the root, since a connected map is reachable from each of
        // them.
        Location startingLocation = FindObjectOfType(typeof(Location)) as Location;

        toCheck.AddRange(startingLocation.GetNeighbors());
        done.Add(startingLocation);

        while (toCheck.Count > 0)
        {
            var neighbors = new List<Location>();            
            var re = new List<Location>();
            Location l = toCheck[0];

            neighbors.AddRange(l.GetNeighbors());
            re.AddRange(neighbors.FindAll(loc => !done.Contains(loc) && !toCheck.Contains(loc)));            
            
            done.Add(l);
            toCheck.RemoveAt(0);
            toCheck.AddRange(re);
        }

        Location[] locationList = FindObjectsOfType(typeof(Location)) as Location[];
        if (locationList.Length == done.Count)
        {            
            return true;
        }
        else
            return false;        
    }

    void ConnectRegions()
    {
        foreach (Region region in regions)
        {
            // Each location with an edgeRegion is linked to the nearest location in that region
            // whose edgeRegion points back here. Because every region runs this, each side of a
            // border picks its own nearest partner.
            var edgeLocations = region.locations.FindAll(l => l.edgeRegion != null);
            foreach (Location edge in edgeLocations)
            {
                var results = edge.edgeRegion.locations.FindAll(l => l.edgeRegion == region);                
                // Sorted by ascending distance, so results[0] is the closest partner.
                results.Sort((c1, c2) => Vector3.Distance(edge.transform.position, c1.transform.position).CompareTo(Vector3.Distance(edge.transform.position, c2.transform.position)));                

                edge.AddNeighbor(results[0], true);
            }
        }
    }

    public static void CreateLinesByID()
    {
        // Rebuilds neighbour lists from saved IDs by testing every ordered pair of locations (n²
        // checks), then draws the lines. It appends to existing neighbour lists without clearing
        // them.
        Location[] locationList = FindObjectsOfType(typeof(Location)) as Location[];
        
        Debug.Log(locationList.Length);
        foreach (Location l in locationList)
        {
            foreach (Location l2 in locationList)
            {
                if (l == l2)
                    continue;
                
                if (l.neighborIDs.Contains(l2.saveID))
                    l.neighbors.Add(l2);
            }
        }

        instance.CreateLines();
    }

    void CreateLines()
    {
        Location[] locationList = FindObjectsOfType(typeof(Location)) as Location[];
        foreach (Location l in locationList)
        {
            foreach (Location n in l.neighbors)
            {
                bool lineExists = false;
                // Re-queried for each link so that lines made earlier in this same call are seen.
                // The link is skipped when any existing line starts at the neighbour's position,
                // which covers the line already drawn from that neighbour when it was visited
                // first.
                ConnectionLine[] lines = FindObjectsOfType(typeof(ConnectionLine)) as ConnectionLine[];
                foreach (ConnectionLine cl in lines)
                {
                    if (cl.start == n.transform.position)
                        lineExists = true;
                }
                if (lineExists)
                    continue;                

                GameObject line = Instantiate(linePrefab, l.transform.position, Quaternion.identity);
                line.transform.name = "ConnectionLine: " + l.name + " -> " + n.name;
                LineRenderer lineRenderer = line.GetComponent<LineRenderer>();

                // Each end is passed to VectorEx.Shorten toward the other end with 2.5, and both
                // ends then get +2 on z. Only the LineRenderer uses these adjusted points.
                float shortenWidth = 2.50f;
                Vector3 posOne = VectorEx.Shorten(l.transform.position, n.transform.position, shortenWidth);
                Vector3 posTwo = VectorEx.Shorten(n.transform.position, l.transform.position, shortenWidth);

                Vector3 z = new Vector3(0, 0, 2f);
                posOne = posOne + z;
                posTwo = posTwo + z;

                lineRenderer.SetPosition(0, posOne);
                lineRenderer.SetPosition(1, posTwo);

                ConnectionLine connectionLine = line.GetComponent<ConnectionLine>();
                // The stored start and end are the unadjusted location positions, which is what
                // the duplicate check above compares against.
                connectionLine.start = l.transform.position;
                connectionLine.end = n.transform.position;
                connectionLine.startName = l.transform.name;
                connectionLine.endName = n.transform.name;

                // Without a ConnectionLines object, the line stays at the scene root.
                GameObject connectionLines = GameObject.Find("ConnectionLines");

                if (connectionLines != null)
                {
                    line.transform.SetParent(connectionLines.transform);
                }
            }
        }
    }

    /// <summary>
    /// With no start, returns any location from the list; with moves 0, returns start itself.
    /// Otherwise it returns a random location whose PathFinder path from start takes exactly moves
    /// steps. An unreachable location logs an error but the search continues; if there is no
    /// candidate, an error is logged and null is returned. For example, with B one move from start
    /// and C two moves away, moves 2 yields C.
    /// </summary>
    public static Location GetRandomLocation(Location start = null, int moves = 0)
    {
        if (start != null)
        {
            if (moves == 0)
            {
                return start;
            }
            else
            {
                var candidates = new List<Location>();
                foreach (Location l in locations)
                {
                    if (l == start)
                        continue;

                    PathFinder p = new PathFinder(start, l);
                    if (p.pathFound)
                    {
                        if (p.GetPathMoveCount() == moves)
                        {
                            candidates.Add(l);
                        }
                    }
                    else
                    {
                        Debug.LogError("GetRandomLocation: Path not found!");
                    }
                }
                if (candidates.Count > 0)
                    return candidates.SelectRandom();
                else
                {
                    Debug.LogError("GetRandomLocation: No valid locations found!");
                }
            }            
        }
        else
        {
            return locations.SelectRandom();
        }
        return null;
    }
}
