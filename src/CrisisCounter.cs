/*
 * Colours each light from the failed crisis count, either at once or tweened over fadeTime; both
 * static methods read the instance that Awake sets, so they need this component awake first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Five lights, one lit for each failed crisis.
/// </summary>
public class CrisisCounter : MonoBehaviour
{
    public static CrisisCounter instance;

    public Image[] lights;
    public Color lightOn;
    public Color lightOff;
    float fadeTime = 0.5f;

    void Awake()
    {
        instance = this;
    }

    public static void UpdateCrisisLights()
    {
        for (int i = 0; i < instance.lights.Length; i++)
        {
            instance.lights[i].color = LightColor(i);
        }
    }

    public static void UpdateCrisisLightsFade()
    {
        for (int i = 0; i < instance.lights.Length; i++)
        {
            instance.lights[i].DOColor(LightColor(i), instance.fadeTime);
        }
    }

    static Color LightColor(int i)
    {
        // With two failed crises, lights 0 and 1 are on; with a count at or above the light count,
        // every light is on.
        return i < GameProgress.failedCrises ? instance.lightOn : instance.lightOff;
    }
}
