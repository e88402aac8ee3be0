/*
 * Tests the menu flow: first-launch setup and reload of the save, main menu buttons and
 * localisation, language text, input type choice, level select, the pause menu, the out-of-blood
 * menu, the back key and the blood bar. MenuScene hooks sceneLoaded so every Menu load gets a
 * fresh Initializer, MainMenu, blood image and label. The fields below therefore always point at
 * the objects of the latest load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    private Image blood;
    private Text label;
    private MainMenu menu;

    private void MenuScene()
    {
        // The Core prefab carries Made so the tests can count how many times it is instantiated.
        GameObject core = Prefab("Core", typeof(AudioSource), typeof(Made));
        // The handler stays registered, so reopening Menu in the same run builds new menu objects
        // as well.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            var initializer = Add<Initializer>();
            initializer.Core = core;
            initializer.blood = blood = Add<Image>();
            menu = Add<MainMenu>();
            menu.textComponent = label = Add<Text>();
        };
        Engine.Open("Menu");
        Engine.Frame();
    }

    [Fact]
    public void J1_FirstLaunchSavesAndMakesCoreOnce_LaterLaunchLoadsTheSave()
    {
        MenuScene();
        GameData first = GameData.Instance;
        Engine.Open("Menu");
        Engine.Frame();
        // Reopening Menu in the same run makes no second Core and keeps the same GameData
        // instance.
        Assert.Equal(1, Made.Count);
        Assert.Same(first, GameData.Instance);

        Engine.Reset();
        MenuScene();
        Assert.NotSame(first, GameData.Instance);
        // After a reset the first launch creates new data with sound on, BloodValue 100 and
        // InputType 1.
        Assert.Equal((true, 100f, 1), (GameData.Instance.Sound, GameData.Instance.BloodValue, GameData.Instance.InputType));
        GameData.Instance.BloodValue = 75;
        GameData.Instance.Save();

        Engine.Reset();
        MenuScene();
        // A saved BloodValue of 75 is read back on the next launch as a fill of 0.75, so the fill
        // is BloodValue divided by 100.
        Assert.Equal(0.75f, blood.fillAmount);
    }

    [Fact]
    public void J2_MainMenuButtons()
    {
        MenuScene();
        AudioSource music = GameObject.Find("Core").GetComponent<AudioSource>();
        Assert.Equal("Sounds: on", label.text);
        menu.onSoundsClick();
        // Turning sound off updates the label, disables the music, mutes the listener and is
        // stored in the save data.
        Assert.Equal(("Sounds: off", false, 0f), (label.text, music.enabled, AudioListener.volume));
        Assert.False(Data().Sound);
        Culture("ru");
        // The culture is switched before the second click, so the label is rebuilt in Russian when
        // sound comes back on.
        menu.onSoundsClick();
        Assert.Equal(("Звук: вкл", true, 1f), (label.text, music.enabled, AudioListener.volume));

        menu.onControlClick();
        Engine.Frame();
        Assert.Equal("Control", Scene);
        menu.onPlayClick();
        Engine.Frame();
        Assert.Equal("Levels", Scene);
        menu.onExitClick();
        Assert.True(Engine.QuitRequested);
    }

    [Theory]
    [InlineData("ru", "Привет\nмир\n!")]
    [InlineData("de", "Hello")]
    public void J3_LanguageTextPicksTheLanguageAndBreaksTheFirstLine(string culture, string shown)
    {
        Culture(culture);
        var text = Add<LanguageText>(typeof(Text));
        // The escaped \n sequences in ruText become real line breaks in the displayed text; the
        // "de" culture falls back to enText.
        text.ruText = "Привет\\nмир\\n!";
        text.enText = "Hello";
        Engine.Frame();
        Assert.Equal(shown, text.GetComponent<Text>().text);
    }

    [Fact]
    public void J4_InputTypeChosenThenMenu()
    {
        Data();
        // Choosing input type 2 stores it and moves straight to the Menu scene.
        Add<InputTypeChanger>().onInputSelected(2);
        Engine.Frame();
        Assert.Equal((2, "Menu"), (GameData.Instance.InputType, Scene));
    }

    [Fact]
    public void J5_LevelSelectImportsTheOldSaveShowsBatteriesAndOpensOnlyOpenLevels()
    {
        Data();
        // Clearing GameState.Instance makes GameManager.Load read the older save, which is then
        // given level 1 with 1 battery and level 2 with 3.
        GameState.Instance = null;
        GameManager.Load();
        GameState.Levels[0].Batteries = 1;
        GameState.Levels.Add(new LevelInfo { LevelId = 2, Batteries = 3 });
        GameManager.Save();

        PanelController[] panels = Levels(3);
        // The level select imports that save: panel 1 fills only its first battery, panel 2 is
        // unlocked with all three, and panel 3 stays locked with its battery icons hidden.
        Assert.Equal(("1", panels[0].BatteryCompleted, null), (panels[0].LevelText.text, panels[0].Battery1.sprite, panels[0].Battery2.sprite));
        Assert.Equal(("2", panels[1].BatteryCompleted, false), (panels[1].LevelText.text, panels[1].Battery3.sprite, panels[1].Lock.gameObject.activeSelf));
        Assert.True(panels[2].Lock.gameObject.activeSelf);
        Assert.False(panels[2].Battery1.gameObject.activeSelf);

        // A locked panel's click leaves the scene on Levels, while an open one loads its level and
        // makes it current.
        panels[2].onClick();
        Engine.Frame();
        Assert.Equal("Levels", Scene);
        panels[1].onClick();
        Engine.Frame();
        Assert.Equal("Level2", Scene);
        Assert.Equal(2, Data().CurrentLevel.LevelID);
    }

    [Fact]
    public void J11_PauseResumeSoundsRestartAndExit()
    {
        Data();
        // Registering scenes in this order gives Level1 build index 2.
        Engine.Scenes.AddRange(new[] { "Menu", "Levels", "Level1" });
        int loads = 0;
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        Engine.Open("Level1");
        Core();
        Add<Manager>();
        var pause = Add<PauseMenu>();
        pause.textComponent = Add<Text>();
        pause.dieCount = Add<Text>();
        pause.PauseBtn = Obj("PauseBtn");
        GameObject[] controls = { pause.leftBtn = Obj("Left"), pause.rightBtn = Obj("Right"), pause.jumpBtn = Obj("Jump"), pause.respawnBtn = Obj("Respawn") };
        Engine.Frame();
        // One death before pausing is why the pause menu shows a die count of "1".
        EventAggregator.CharacterDied.Publish(null);

        pause.onPauseClick();
        Assert.Equal((0f, "1", false), (Time.timeScale, pause.dieCount.text, pause.PauseBtn.activeSelf));
        Assert.DoesNotContain(controls, c => c.activeSelf);
        pause.onResumeClick();
        Assert.Equal((1f, false, true), (Time.timeScale, pause.gameObject.activeSelf, pause.PauseBtn.activeSelf));
        Assert.All(controls, c => Assert.True(c.activeSelf));
        pause.onSoundClick();
        Assert.Equal(("Sounds: off", false), (pause.textComponent.text, GameData.Instance.Sound));

        pause.onPauseClick();
        pause.onRestartClick();
        Engine.Frame();
        // Restart reloads Level1 for a second load and restores timeScale to 1 after the pause.
        Assert.Equal((2, "Level1", 2, 1f), (loads, Scene, SceneManager.GetActiveScene().buildIndex, Time.timeScale));
        pause.onExitClick();
        Engine.Frame();
        Assert.Equal("Menu", Scene);
    }

    [Theory]
    [InlineData(0, "")]
    [InlineData(1, "FullJump")]
    [InlineData(2, "Left Right Jump Respawn")]
    public void J12_OutOfBloodMenuHidesTheControlsOfTheInputType(int inputType, string hidden)
    {
        GameData data = Data();
        // A BloodValue of -1 triggers the menu on start; the next test shows that 0 does not.
        data.BloodValue = -1;
        data.InputType = inputType;
        var menu = Add<NobloodMenu>();
        menu.pauseBtn = Obj("Pause");
        GameObject[] controls = { menu.leftBtn = Obj("Left"), menu.rightBtn = Obj("Right"), menu.jumpBtn = Obj("Jump"),
            menu.fullJumpBtn = Obj("FullJump"), menu.respawnBtn = Obj("Respawn") };
        Engine.Frame();
        Assert.Equal((true, 0f, false), (menu.gameObject.activeSelf, Time.timeScale, menu.pauseBtn.activeSelf));
        // Input type 0 hides nothing, type 1 hides FullJump, and type 2 hides every control except
        // FullJump.
        Assert.Equal(hidden, string.Join(" ", controls.Where(c => !c.activeSelf).Select(c => c.name)));

        // Once blood turns positive the menu hides, time resumes and every control is shown again.
        EventAggregator.BloodPositived.Publish(null);
        Assert.Equal((false, 1f, true), (menu.gameObject.activeSelf, Time.timeScale, menu.pauseBtn.activeSelf));
        Assert.All(controls, c => Assert.True(c.activeSelf));
        menu.onExitClick();
        Engine.Frame();
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void J12_EnoughBloodKeepsTheMenuHidden()
    {
        Data().BloodValue = 0;
        var menu = Add<NobloodMenu>();
        Engine.Frame();
        Assert.Equal((false, 1f), (menu.gameObject.activeSelf, Time.timeScale));
    }

    [Fact]
    public void J13_BackKeyLoadsMenuOnceAndTheOldOneMainScene()
    {
        int loads = 0;
        // Every scene load adds a BackKey, so the count includes the Levels load and the Menu
        // load.
        SceneManager.sceneLoaded += (scene, mode) => { loads++; Add<BackKey>(); };
        Engine.Open("Levels");
        Engine.Frame();
        Engine.Press(KeyCode.Escape);
        Engine.Frame(3);
        // One Escape press from Levels loads Menu once over three frames, even though the new
        // scene also has a BackKey.
        Assert.Equal(("Menu", 2), (Scene, loads));
        Add<BackKeyController>();
        Engine.Frame();
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void J23_BloodBarAndTimerTextReadTheBloodValue()
    {
        Data().BloodValue = 40;
        var bar = Add<Blood>();
        var timer = Add<TimerText>();
        Engine.Frame();
        // A BloodValue of 40 fills the bar to 0.4, and the timer reads 40.
        Assert.Equal((0.4f, 40f), (bar.GetComponent<Image>().fillAmount, timer.blood));
    }
}
