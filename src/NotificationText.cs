/*
 * Shows or hides one on-screen message by fading a TextMeshPro text over 0.3 seconds, through the
 * static instance that Awake sets.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NotificationText : MonoBehaviour
{
    public TextMeshProUGUI notText;

    public static NotificationText instance;

    
    private void Awake()
    {
        instance = this;
        instance.notText.raycastTarget = false;
    }

    public static void Show(string text, Color color, int fontSize = 75)
    {
        instance.notText.text = text;
        instance.notText.fontSize = fontSize;
        // Alpha is set to zero first so each fade-in starts from invisible, even if the text was
        // already showing.
        instance.notText.color = new Color(color.r, color.g, color.b, 0f);
        instance.notText.DOFade(1f, 0.3f);
    }

    public static void Hide()
    {
        instance.notText.DOFade(0f, 0.3f);
    }
}
