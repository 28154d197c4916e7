/*
 * Exercises the presentation helpers on a built scene. It covers notification panels and the
 * banner, fading popups, and colour lookup with the colour-blind switch. It also covers random
 * clip variants, sprite and icon lookup, the seasonal map texture, and menu music volumes. Two
 * tests set PlayerPrefs and rebuild the scene with GameScene.Build, so the stored settings show up
 * in the new scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class PresentationTests : SceneTest
{
    [Fact]
    public void NotificationsOpenWithTheirTextAndButton()
    {
        Notifications.OpenNotification("SeasonChangeFall");
        Assert.True(scene.notificationPanel.activeSelf);
        Assert.StartsWith("Autumn has come", scene.notificationText.text);
        Assert.True(scene.continueButton.gameObject.activeSelf);
        Assert.False(scene.mainMenuButton.gameObject.activeSelf);

        NotificationText.Show("Hello", new Color(1, 0, 0), 50);
        PlayerLoop.RunUntilIdle();
        Assert.Equal(new Color(1, 0, 0, 1), scene.banner.color);
        Assert.Equal(50, scene.banner.fontSize);
        NotificationText.Hide();
        PlayerLoop.RunUntilIdle();
        Assert.Equal(0, scene.banner.color.a);
    }

    [Fact]
    public void ANotificationShownTwiceFadesAndClosesTwice()
    {
        GameObject popup = scene.notificationManager.crisisLoss;
        for (int i = 0; i < 2; i++)
        {
            // Showing the same popup twice checks that a popup faded out and deactivated once
            // comes back fully opaque. Each round, the fade runs to alpha 0 and closes it.
            Notification n = scene.notificationManager.ShowNotification(popup);
            Assert.All(n.GetComponentsInChildren<Graphic>(), g => Assert.Equal(1, g.color.a));
            PlayerLoop.RunUntilIdle();
            Assert.False(popup.activeSelf);
            Assert.Equal(0, popup.GetComponent<Image>().color.a);
        }
    }

    [Fact]
    public void ColoursFollowTheColourBlindSwitchBothWays()
    {
        ColorManager c = scene.colorManager;
        Assert.Equal(c.production, ColorManager.GetColor("Production"));
        Assert.Equal(c.foodDie, ColorManager.GetColor("FoodDie"));
        // An unknown name and null both fall back to defaultColor.
        Assert.Equal(c.defaultColor, ColorManager.GetColor("Nothing"));
        Assert.Equal(c.defaultColor, ColorManager.GetColor(null));
        c.ColourBlindMode(true);
        Assert.Equal(c.colorBlindProduction, ColorManager.GetColor("Production"));
        c.ColourBlindMode(false);
        Assert.Equal(c.production, ColorManager.GetColor("Production"));

        // The stored colourblind setting takes effect on the rebuilt scene, which starts in
        // colour-blind mode.
        PlayerPrefs.SetInt("colourblind", 1);
        scene = GameScene.Build(false);
        Assert.Equal(scene.colorManager.colorBlindLifeDie, ColorManager.GetColor("LifeDie"));
    }

    [Fact]
    public void ClipsAreDrawnFromTheirVariants()
    {
        GameObject sounds = new GameObject();
        // The manager is added while its object is inactive, and the sounds are set before
        // activation, so the list is in place when it activates.
        sounds.SetActive(false);
        sounds.AddComponent<AudioManager>().sounds = new[] { "step_1", "step_2", "door" }.Select(n => new AudioClip { name = n }).ToList();
        sounds.SetActive(true);
        // "step" picks among step_1 and step_2, while "door" matches as is and "bell" gives null.
        // One hundred draws make seeing both variants near certain.
        List<string> steps = Enumerable.Range(0, 100).Select(i => AudioManager.GetClip("step").name).Distinct().OrderBy(n => n).ToList();
        Assert.Equal(new[] { "step_1", "step_2" }, steps);
        Assert.Equal("door", AudioManager.GetClip("door").name);
        Assert.Null(AudioManager.GetClip("bell"));
    }

    [Fact]
    public void SpritesAndIconsAreFoundByName()
    {
        Assert.Equal("Location_Park", SpriteManager.GetSprite("Location_Park").name);
        Assert.Null(SpriteManager.GetSprite("Location_Moon"));
        Assert.Equal(5, SpriteManager.GetSprites("Icon").Length);
        IconManager.Init();
        Assert.Equal("Icon_Food", IconManager.GetSprite("Food").name);
        Assert.Null(IconManager.GetSprite("Moon"));
    }

    [Fact]
    public void MapTextureAndMenuMusicVolumes()
    {
        MapTexture.ChangeMapTexture(2);
        Assert.Equal("Map_Autumn", MapTexture.instance.GetComponent<MeshRenderer>().material.mainTexture.name);

        // A stored music volume of -60 reaches the mixer as -80, while an SFX volume of -59 passes
        // through unchanged.
        PlayerPrefs.SetFloat("musicVolume", -60);
        PlayerPrefs.SetFloat("sfxVolume", -59);
        scene = GameScene.Build(false);
        AudioMixer mixer = scene.menuMusic.mixer;
        mixer.GetFloat("MusicVolume", out float music);
        mixer.GetFloat("SFXVolume", out float sfx);
        Assert.Equal(-80, music);
        Assert.Equal(-59, sfx);

        // A second MenuMusic is gone within one frame, and the first stays as the instance.
        GameObject second = Object.Instantiate(scene.menuMusic.gameObject);
        PlayerLoop.Frame();
        Assert.True(second == null);
        Assert.Same(scene.menuMusic, MenuMusic.instance);
    }
}
