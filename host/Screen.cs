// Stand-in for the player's screen: the active UI of the current scene as text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Screen
{
    // scene name; each active Text as "name: text"; each active Button as "[name]" (+ " (disabled)"); filled Images as
    // "name: fill 0.42"; then "sound name: clip vol 0.50 [playing]" per AudioSource. A name that several active
    // objects share: "name#N" for buttons (as `click name#N`) and top objects, "parentId/name" for the others.
    public static string show()
    {
        StringBuilder sb = new StringBuilder("scene: " + Player.sceneName + "\n");
        List<GameObject> all = active();
        Dictionary<string, int> count = new Dictionary<string, int>();
        Dictionary<GameObject, int> nth = new Dictionary<GameObject, int>();
        foreach (GameObject go in all) { nth[go] = count[go.name] = count.TryGetValue(go.name, out int n) ? n + 1 : 1; }
        foreach (GameObject go in all)
        {
            string label = id(go, count, nth);
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) { sb.Append(label).Append(": ").Append((text.text ?? "").Replace("\n", " ")).Append('\n'); }
            Button button = go.GetComponent<Button>();
            if (button != null) { sb.Append('[').Append(label).Append(']').Append(button.interactable && button.enabled ? "" : " (disabled)").Append('\n'); }
            Image image = go.GetComponent<Image>();
            if (image != null && image.type == Image.Type.Filled)
            {
                sb.Append(label).Append(": fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
            }
        }
        // the sounds: each active AudioSource with a clip (its last clip for the one-shot AudioObject)
        foreach (GameObject go in all)
        {
            foreach (AudioSource a in go.GetComponents<AudioSource>())
            {
                if (a.clip == null || !a.enabled) { continue; }
                sb.Append("sound ").Append(go.name).Append(": ").Append(a.clip.name).Append(" vol ")
                  .Append(a.volume.ToString("0.00", CultureInfo.InvariantCulture)).Append(a.isPlaying ? " playing" : "").Append('\n');
            }
        }
        return sb.ToString();
    }

    static string id(GameObject go, Dictionary<string, int> count, Dictionary<GameObject, int> nth)
    {
        if (count[go.name] == 1) { return go.name; }
        Transform p = go.transform.parent;
        if (go.GetComponent<Button>() != null || p == null) { return go.name + "#" + nth[go]; }
        return id(p.gameObject, count, nth) + "/" + go.name;
    }

    // the active objects, indented by depth, with world positions (local rotation and scale when set)
    public static string tree()
    {
        StringBuilder sb = new StringBuilder("scene: " + Player.sceneName + "\n");
        foreach (GameObject root in Player.sceneObjects()) { tree(root.transform, 0, sb); }
        return sb.ToString();
    }

    static void tree(Transform t, int depth, StringBuilder sb)
    {
        if (t == null || !t.gameObject.activeSelf) { return; }
        sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name).Append(' ').Append(v(t.position));
        Vector3 e = t.localEulerAngles;
        if (e.x != 0f || e.y != 0f || e.z != 0f) { sb.Append(" rot").Append(v(e)); }
        Vector3 s = t.localScale;
        if (s.x != 1f || s.y != 1f || s.z != 1f) { sb.Append(" scale").Append(v(s)); }
        Renderer r = t.GetComponent<Renderer>();
        if (r != null && r.sharedMaterial != null)
        {
            Color c = r.sharedMaterial.color;
            sb.Append(string.Format(CultureInfo.InvariantCulture, " color({0:0.##}, {1:0.##}, {2:0.##})", c.r, c.g, c.b));
        }
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) { tree(t.GetChild(i), depth + 1, sb); }
    }

    static string v(Vector3 p)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
    }

    // active objects of the scene in hierarchy order
    public static List<GameObject> active()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in Player.sceneObjects()) { collect(root.transform, list); }
        return list;
    }

    static void collect(Transform t, List<GameObject> list)
    {
        if (t == null || !t.gameObject.activeSelf) { return; }
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++) { collect(t.GetChild(i), list); }
    }
}
