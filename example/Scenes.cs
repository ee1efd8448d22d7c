// What the editor does when a scene file loads: objects with names, tags, positions, components
// and Inspector values, and prefabs taken out of the scene. Shared by the two scene builders.
using UnityEngine;
using UnityEngine.UI;

static class Parts
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 at = default(Vector3), string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = at;
        return go;
    }

    public static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component, new() { return Obj(name, parent).AddComponent<T>(); }

    public static Text Label(string name, Transform parent) { return Add<Text>(name, parent); }

    public static T[] Many<T>(string name, int count, Transform parent) where T : Component, new()
    {
        var all = new T[count];
        for (int i = 0; i < count; i++) all[i] = Add<T>(name + i, parent);
        return all;
    }

    /// <summary>A body-sized box (1 x 2 x 1) around the object's position.</summary>
    public static BoxCollider Body(GameObject go)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(1f, 2f, 1f);
        return box;
    }

    public static GameObject Prefab(GameObject go) { return EngineHost.MakePrefab(go); }
}
