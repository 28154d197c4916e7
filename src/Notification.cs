using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

//Notification is the PopUp window which shows infos plus a button to confirm to close the PopUp

public class Notification : MonoBehaviour
{

    public float fadeStart;                     // Time till the notification gets faded away
    private float fadeTime = 1f;                // Time the notification fades away

    public void SetText(string t)               //Sets the notification text, finds text Component
    {
        GetComponentInChildren<Text>().text = t;
    }
    
    //This will change the alpha to 1 ("not faded-away") so the notifcation can be used again after it has been closed
    void OnEnable()
    {
        Color c = Color.white;
        Image[] images = GetComponentsInChildren<Image>();
        foreach (Image i in images)
        {
            i.color = c;
        }

        Text[] texts = GetComponentsInChildren<Text>();
        foreach (Text t in texts)
        {
            t.color = c;
        }

        // Each time it is shown, fading starts again after fadeStart seconds.
        Invoke("StartFadeOut", fadeStart);
    }

    void StartFadeOut()
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (Image i in images)
        {
            // Close is attached to every image's fade, so it runs once per image; deactivating the
            // object more than once has no further effect.
            i.DOFade(0f, fadeTime).OnComplete(Close);
        }

        Text[] texts = GetComponentsInChildren<Text>();
        foreach (Text t in texts)
        {
            t.DOFade(0f, fadeTime);
        }
    }
    
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
