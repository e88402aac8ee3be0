using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, an empty save folder and English.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Dir = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Dir;
        Engine.Layers[8] = "Ground";
        Culture("en");
        Made.Count = 0;
        new EventAggregator().Init();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Dir, true);
    }

    protected static void Culture(string name) { CultureInfo.CurrentUICulture = new CultureInfo(name); }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    protected static GameObject Obj(string name, params Type[] types) { return new GameObject(name, types); }

    protected static T Add<T>(params Type[] types) where T : Component { return Obj(typeof(T).Name, types).AddComponent<T>(); }

    protected static GameObject Hero(params Type[] types)
    {
        GameObject hero = Obj("Hero", types);
        hero.tag = "Player";
        hero.AddComponent<BoxCollider2D>();
        return hero;
    }

    /// <summary>A trigger contact, as the physics sends it.</summary>
    protected static void Touch(Component receiver, GameObject other)
    {
        receiver.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }

    protected static void Hit(Component receiver, GameObject other, float normalY = 1)
    {
        receiver.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other, new Vector2(0, normalY)));
    }

    protected static GameData Data()
    {
        new GameData().Load();
        return GameData.Instance;
    }

    /// <summary>The music object that Initializer makes in the Menu scene.</summary>
    protected static AudioSource Core() { return Obj("Core", typeof(AudioSource)).GetComponent<AudioSource>(); }

    /// <summary>The Levels scene: a panel for each level.</summary>
    protected static PanelController[] Levels(int count)
    {
        Engine.Open("Levels");
        var panels = new PanelController[count];
        for (int i = 0; i < count; i++)
        {
            PanelController p = panels[i] = Add<PanelController>();
            p.LevelID = i + 1;
            p.SceneName = "Level" + (i + 1);
            p.BatteryCompleted = new Sprite();
            p.LevelText = Add<Text>();
            p.Battery1 = Add<Image>();
            p.Battery2 = Add<Image>();
            p.Battery3 = Add<Image>();
            p.Lock = Add<Image>();
        }
        Engine.Frame();
        return panels;
    }

    protected static GameObject Prefab(string name, params Type[] types)
    {
        GameObject prefab = Obj(name, types);
        Engine.Prefab(prefab);
        return prefab;
    }
}

/// <summary>Counts the copies made of a prefab.</summary>
public class Made : MonoBehaviour
{
    public static int Count;

    private void Awake() { Count++; }
}
