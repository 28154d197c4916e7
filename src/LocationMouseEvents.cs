using UnityEngine;

public class LocationMouseEvents : MonoBehaviour
{
    /// <summary>
    /// Off while the location inspector is open.
    /// </summary>
    public static bool clickable = true;
    /// <summary>
    /// The location the party's pin stands on.
    /// </summary>
    public static Location currentLocation;

    void OnMouseDown()
    {
        if (clickable)
        {
            LocationInspector inspector = FindObjectOfType(typeof(LocationInspector)) as LocationInspector;
            inspector.Init(GetComponent<Location>());
        }
    }
}
