/*
 * Moves a marker object between map locations and shows the location markers around where it
 * stops. SetToLocation places it at once, while the MoveToLocation coroutine hides every marker,
 * animates along a PathFinder route with DOTween, then records the new
 * LocationMouseEvents.currentLocation and starts the die roll phase. When GameProgress.movement is
 * 2, markers on neighbours of neighbours are shown as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MarkerMovement : MonoBehaviour
{
    public static MarkerMovement instance;
    /// <summary>
    /// The marker sits at this offset from a location's position; while travelling, its z is held
    /// at hoverHeight.
    /// </summary>
    private Vector3 offset = new Vector3(-4f, 0f, 0f);
	private float hoverHeight = -5f;

    private void Awake()
    {
        instance = this;
        transform.rotation = Quaternion.Euler(new Vector3(0f,0f,20f));
    }


    public void SetToLocation(Location loc)
    {
        transform.position = loc.transform.position + offset;

        LocationMouseEvents.currentLocation = loc;

        Camera.main.GetComponent<FocusOnLocation>().Focus(loc);

        loc.locationMarker.SetActive(true);

        foreach(Location l in loc.GetNeighbors())
        {
            l.locationMarker.SetActive(true);

            if (GameProgress.movement == 2)
            {
                foreach(Location ll in l.GetNeighbors())
                {
                    ll.locationMarker.SetActive(true);
                }
            }
        }
    }

    public IEnumerator MoveToLocation(Location loc, bool exploreMode)
    {
        // Captured before anything changes because it is the path's start; currentLocation is only
        // overwritten after the animation finishes.
        Location cl = LocationMouseEvents.currentLocation;

        //remove marker from all locations so we are able to see the path
        foreach(Location l in MapGenerator.locations)
        {
            l.locationMarker.SetActive(false);
        }

        Camera.main.GetComponent<FocusOnLocation>().Focus(loc);

        float moveTime = LocationMouseEvents.currentLocation != loc ? 0.75f : 0f;

        if (LocationMouseEvents.currentLocation != loc)
        {

            SFX.Play("move_pin");
            Sequence seq = DOTween.Sequence();

            // The first step lifts the marker to hoverHeight in z over 0.2 seconds, keeping its x
            // and y.
            seq.Append(transform.DOMove(new Vector3(transform.position.x, transform.position.y, hoverHeight), 0.2f));

            PathFinder pf = new PathFinder(cl, loc);
            if (pf.GetPathMoveCount() > 0)
            {
                // Starts at index 1 and appends a 0.75-second hover move for each later path
                // entry; after the last one the marker drops to its resting z over 0.2 seconds. A
                // 3-entry path gives lift, two moves and a drop.
                for (int i = 1; i < pf.path.Count; i++)
                {
                    Vector3 newPos = pf.path[i].transform.position + offset;
                    
                    seq.Append(transform.DOMove(new Vector3(newPos.x, newPos.y, hoverHeight), moveTime));
                    if (i == pf.path.Count-1)
                        seq.Append(transform.DOMove(newPos, 0.2f));

                }
            }

            // Waits for the whole sequence, then replays the sound and pauses half a second before
            // state and markers are updated.
            yield return seq.WaitForCompletion();
            
            SFX.Play("move_pin");
            yield return new WaitForSeconds(0.5f);

        } 
        
        LocationMouseEvents.currentLocation = loc;

        loc.locationMarker.SetActive(true);

        //Enable current location and all neighboring locations location markers
        foreach (Location l in loc.GetNeighbors())
        {
            l.locationMarker.SetActive(true);
            
            if (GameProgress.movement == 2)
            {
                foreach(Location ll in l.GetNeighbors())
                {
                    ll.locationMarker.SetActive(true);
                }
            }
        }

        // Control passes to the UI only after the marker has arrived and the nearby markers are
        // visible again.
        UI.instance.BeginDieRollPhase(exploreMode);

        yield return null;
    }

    private void Update()
    {
        
    }
 

}
