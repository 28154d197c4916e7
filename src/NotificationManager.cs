/*
 * Holds the win and loss popup objects and activates the one passed in, returning its Notification
 * component so the caller can, for example, set its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{
    public GameObject characterLoss;
    public GameObject crisisLoss;
    public GameObject survivalVictory;
    public GameObject questVictory;
    public GameObject populationVictory;

    public static NotificationManager instance;

    void Awake()
    {
        instance = this;
    }

    public Notification ShowNotification(GameObject n)
    {
        n.SetActive(true);
        Notification thisNotification = n.GetComponent<Notification>();

        return thisNotification;
    }
}
