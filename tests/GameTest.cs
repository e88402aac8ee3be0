using System;
using System.Globalization;
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

    protected static void Touch(Component receiver, GameObject other)
    {
        receiver.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }

    protected static void Hit(Component receiver, GameObject other, float normalY = 1)
    {
        receiver.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other, new Vector2(0, normalY)));
    }

    protected static bool Playing(Component c, int index = 0) { return c.GetComponents<AudioSource>()[index].isPlaying; }

    protected static string Track(Component c, int track) { return c.GetComponent<SkeletonAnimation>().state.GetCurrent(track)?.Animation.Name; }

    protected static GameData Data()
    {
        new GameData().Load();
        return GameData.Instance;
    }

    protected static AudioSource Core() { return Obj("Core", typeof(AudioSource)).GetComponent<AudioSource>(); }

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

public class Made : MonoBehaviour
{
    public static int Count;

    private void Awake() { Count++; }
}
