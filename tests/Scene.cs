using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene (the stand-in's scene is one static world) and saved data
/// cleared; the helpers build objects the way a scene file would.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineHost.Clear();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
    }

    protected static GameObject Make(string name, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        return go;
    }

    protected static T Add<T>(string name, string tag = null) where T : Component, new()
    {
        return Make(name, tag).AddComponent<T>();
    }

    protected static Text Label(string name = "label") { return Add<Text>(name); }
}
