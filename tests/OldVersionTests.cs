/*
 * Tests the older GameState and GameManager code path: the in-level HUD, the main menu and the
 * level panels. Before each test the constructor clears GameState.Instance and registers the scene
 * order. Clearing Instance again and calling GameManager.Load rereads the save, proving that
 * values were persisted rather than only held in memory.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OldVersionTests : GameTest
{
    public OldVersionTests()
    {
        GameState.Instance = null;
        Engine.Scenes.AddRange(new[] { "MainScene", "LevelsScene", "Level1", "Level2" });
    }

    [Fact]
    public void J18_OldHudPausesSoundsSharesAndNavigates()
    {
        GameManager.Load();
        GameHUDController hud = null;
        // Level1 is loaded twice, and the assertions use the HUD from the second load.
        for (int load = 0; load < 2; load++)
        {
            Engine.Open("Level1");
            Obj("Music", typeof(AudioSource)).tag = "Music";
            hud = Add<GameHUDController>();
            hud.Menu = Obj("Menu");
            hud.Complited = Obj("Complited");
            hud.PauseButton = Obj("Pause");
            hud.SoundText = Add<Text>();
            Engine.Frame();
        }
        Assert.Equal((false, false, "Sound: On"), (hud.Menu.activeSelf, hud.Complited.activeSelf, hud.SoundText.text));
        // Escape toggles pause: the first press shows the menu, hides the pause button and stops
        // time, and the second reverses all three.
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal((true, false, 0f), (hud.Menu.activeSelf, hud.PauseButton.activeSelf, Time.timeScale));
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal((false, true, 1f), (hud.Menu.activeSelf, hud.PauseButton.activeSelf, Time.timeScale));
        hud.OnSoundsClicked();
        // Reloading shows that sound off was saved, and the music source and listener volume
        // follow it.
        GameState.Instance = null;
        GameManager.Load();
        Assert.Equal(("Sound: off", false, 0f, false), (hud.SoundText.text, GameObject.FindWithTag("Music").GetComponent<AudioSource>().enabled, AudioListener.volume, GameState.Sounds));
        // Sharing before any screenshot opens nothing; after Screenshot.Shot it opens the file URL
        // of shot.png in Dir.
        hud.OnShare();
        Assert.Null(Engine.OpenedURL);
        Screenshot.Shot();
        hud.OnShare();
        Assert.Equal("file://" + Path.Combine(Dir, "shot.png"), Engine.OpenedURL);

        GameObject hero = Hero();
        var key = Add<KeyController>();
        key.door = Add<DoorController>();
        // With two batteries counted, taking the key and then the door completes the level,
        // storing 2 batteries for level 1 and making level 2 current.
        Add<ManagerController>().BatteryCount = 2;
        Engine.Frame();
        Touch(key, hero);
        Touch(key.door, hero);
        hud.OnPauseClicked();
        GameState.Instance = null;
        GameManager.Load();
        Assert.Equal((false, true, 2, 2), (hud.Menu.activeSelf, hud.Complited.activeSelf, GameState.getLevel(1).Batteries, GameState.Current.LevelId));
        System.Action[] buttons = { hud.OnRestart, hud.OnMenuClicked, hud.OnLevelClicked, hud.OnNextClicked };
        // Each button is pressed, followed by one frame, and the resulting scenes must come out in
        // this order.
        Assert.Equal(new[] { "Level1", "MainScene", "LevelsScene", "Level2" }, buttons.Select(button => { button(); Engine.Frame(); return Scene; }).ToArray());
    }

    [Fact]
    public void J19_OldMenuLoadsTheOldSaveMakesItsObjectsOnceAndNavigates()
    {
        GameObject music = Prefab("Music", typeof(AudioSource), typeof(Made));
        music.tag = "Music";
        MenuButtonsController menu = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            menu = Add<MenuButtonsController>();
            menu.play = Add<Text>();
            menu.SoundText = Add<Text>();
            menu.Music = music;
            menu.Flurry = Prefab("Flurry");
            menu.Screenshot = Prefab("Screenshot", typeof(Screenshot));
        };
        Engine.Open("MainScene");
        Engine.Frame();
        // The first launch writes Saves.ax, shows sound on and leaves the play label empty.
        Assert.Equal((true, "Sound: On", ""), (File.Exists(Path.Combine(Dir, "Saves.ax")), menu.SoundText.text, menu.play.text));
        menu.OnPlayClick();
        Engine.Frame();
        Assert.Equal("Level1", Scene);

        // A saved current level of 2 makes the reopened menu read "Continue" without making a
        // second Music object.
        GameState.Current.LevelId = 2;
        GameManager.Save();
        GameState.Instance = null;
        Engine.Open("MainScene");
        Engine.Frame();
        Assert.Equal((1, "Continue"), (Made.Count, menu.play.text));
        menu.OnSoundsClicked();
        Assert.Equal(("Sound: off", false), (menu.SoundText.text, GameObject.FindWithTag("Music").GetComponent<AudioSource>().enabled));
        menu.OnLevelsClick();
        Engine.Frame();
        Assert.Equal("LevelsScene", Scene);
        menu.OnExitClick();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void J19_OldLevelPanelsShowStarsAndSelectLoadsAnOpenLevel()
    {
        GameManager.Load();
        // Level 1 is given 2 batteries, so its panel shows two collected stars.
        GameState.Levels[0].Batteries = 2;
        LevelPanelController Panel(int id)
        {
            var p = Add<LevelPanelController>();
            p.levelId = id;
            p.Label = Add<Text>();
            p.Lock = Add<Image>();
            p.Star1 = Add<Image>();
            p.Star2 = Add<Image>();
            p.Star3 = Add<Image>();
            p.Collected = new Sprite();
            return p;
        }
        LevelPanelController open = Panel(1), locked = Panel(2);
        Engine.Frame();
        Assert.Equal(("1", false, open.Collected, open.Collected, null), (open.Label.text, open.Lock.enabled, open.Star1.sprite, open.Star2.sprite, open.Star3.sprite));
        Assert.Equal((false, true), (locked.Label.enabled, locked.Lock.enabled));
        // With no current level, selecting a locked panel loads nothing, leaving the scene name
        // empty.
        GameState.Current = null;
        locked.OnLevelSelected();
        Engine.Frame();
        Assert.Equal("", Scene);
        open.OnLevelSelected();
        Engine.Frame();
        // Selecting the open panel loads Level1 and saves level 1 as current.
        GameState.Instance = null;
        GameManager.Load();
        Assert.Equal(("Level1", 1), (Scene, GameState.Current.LevelId));
    }
}
