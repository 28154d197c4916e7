using UnityEngine;

/// <summary>
/// A place in a region where a location can be created.
/// </summary>
public class LocationSpawn : MonoBehaviour
{
    /// <summary>
    /// Empty unless the spawn is kept for one type named in the region's contents as "Type:Static".
    /// </summary>
    public string staticType = "";
    /// <summary>
    /// The region a location here links across to, or null.
    /// </summary>
    public Region edgeRegion;
    public bool startingPosition;
}
