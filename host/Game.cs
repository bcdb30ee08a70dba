// Stand-in for the Unity player's start-up (the build's scene list) and the editor's scene-building tools.
using System;
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.Master;
using Assets.Source.Game.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    public static void start(string firstScene = "loadingMenu")
    {
        Player.reset();
        // a fresh process: the plain C# singleton starts empty
        typeof(GameManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Player.buildAssets(GameAssets.build);
        Player.addScene("loadingMenu", MenuScenes.loadingMenu);
        Player.addScene("menu", MenuScenes.menu);
        Player.addScene("loadingGarage", MenuScenes.loadingGarage);
        Player.addScene("loadingRace", MenuScenes.loadingRace);
        Player.addScene("garage", GarageScene.build);
        Player.addScene("race", RaceScene.build);
        Player.start(firstScene);
    }
}

// Builds UI objects the way the editor's GameObject > UI menu would (blank: no art).
public static class Ui
{
    public static GameObject obj(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) { go.transform.SetParent(parent, false); }
        if (!active) { go.SetActive(false); }
        return go;
    }

    public static GameObject rect(Transform parent, string name, bool active = true)
    {
        GameObject go = obj(parent, name, active);
        if (go.GetComponent<RectTransform>() == null) { go.AddComponent<RectTransform>(); }
        return go;
    }

    public static Text text(Transform parent, string name, string value = "")
    {
        Text t = rect(parent, name).AddComponent<Text>();
        t.text = value;
        return t;
    }

    public static Image image(Transform parent, string name, bool filled = false, float fill = 1f)
    {
        Image i = rect(parent, name).AddComponent<Image>();
        if (filled) { i.type = Image.Type.Filled; i.fillAmount = fill; }
        return i;
    }

    // an icon (a lock, "full"): an Image with a caption, so the screen text shows it
    public static GameObject lockImage(Transform parent, string name, string caption = "locked")
    {
        Image i = image(parent, name);
        text(i.transform, name + "Text", caption);
        return i.gameObject;
    }

    public static Button button(Transform parent, string name, Action onClick = null, string label = null)
    {
        GameObject go = rect(parent, name);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null) { b.onClick.AddListener(() => onClick()); }
        if (label != null) { text(go.transform, name + "Text", label); }
        return b;
    }

    // a button action as wired in the editor: the click sound, then the method
    public static Action sound(Action a)
    {
        return () =>
        {
            if (AudioObject.instance != null) { AudioObject.instance.playClickSound(); }
            a();
        };
    }

    // a listener on a prefab's button that acts on the clicked copy: finds T on the clicked object or its parents
    public static void onClickInParent<T>(Button b, Action<T> act) where T : Component
    {
        b.onClick.AddListener(() =>
        {
            GameObject go = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null) { act(c); return; }
            }
        });
    }

    public static T add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return rect(parent, name, active).AddComponent<T>();
    }

    public static Transform canvas(string name = "Canvas")
    {
        return rect(null, name).transform;
    }
}

// The objects every scene holds (DataMaster, ScenesMaster, AdManager, AudioObject, AudioPlayer, EventSystem).
public static class Common
{
    public static ScenesMaster addSceneMasters(bool raceMusic = false)
    {
        GameObject data = new GameObject("DataMaster");
        data.AddComponent<DataMaster>().dataContainers = GameAssets.containers();
        ScenesMaster sm = new GameObject("ScenesMaster").AddComponent<ScenesMaster>();
        new GameObject("AdManager").AddComponent<AdManager>();
        new GameObject("AudioObject").AddComponent<AudioObject>();
        AudioPlayer ap = new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
        ap.playerType = raceMusic ? AudioPlayer.PLAYER_TYPE.RACE : AudioPlayer.PLAYER_TYPE.MENU_GARAGE;
        ap.play = true;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return sm;
    }
}
