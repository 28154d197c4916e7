using UnityEngine;

/// <summary>
/// A card shown in the location inspector.
/// </summary>
public class Card : MonoBehaviour
{
    public static Card InstantiateCard(GameObject prefab, Vector3 position, Transform parent)
    {
        GameObject card = Instantiate(prefab, position, Quaternion.identity);
        card.transform.SetParent(parent);
        return card.GetComponent<Card>();
    }
}
