using UnityEngine;

/// <summary>
/// The line drawn between two neighbouring locations.
/// </summary>
public class ConnectionLine : MonoBehaviour
{
    public Vector3 start;
    public Vector3 end;
    public string startName;
    public string endName;
}
