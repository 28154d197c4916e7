using UnityEngine;

/// <summary>
/// Holds the cards shown expanded over the location inspector.
/// </summary>
public class CardExpander : MonoBehaviour
{
    public void CleanUp()
    {
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
    }
}
