using UnityEngine;

/// <summary>
/// On the main camera: centres the view on a location, keeping the camera's own height.
/// </summary>
public class FocusOnLocation : MonoBehaviour
{
    public void Focus(Location location)
    {
        Vector3 target = location.transform.position;
        transform.position = new Vector3(target.x, target.y, transform.position.z);
    }
}
