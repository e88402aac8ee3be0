// The start: the engine's part for the game's first scene, the Menu, as its scene file would hold
// it. Each line on standard input is a press of a main menu button: play, control, sounds, exit.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The Core prefab: the music's AudioSource, made once by Initializer and kept across scenes.
var core = new GameObject("Core", typeof(AudioSource));
Engine.Prefab(core);

Text label = null;
Image blood = null;
MainMenu menu = null;
Engine.Scenes.AddRange(new[] { "Menu", "Levels", "Control" });
SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name != "Menu")
    {
        return;
    }
    blood = new GameObject("Blood", typeof(Image)).GetComponent<Image>();
    var initializer = new GameObject("Initializer").AddComponent<Initializer>();
    initializer.Core = core;
    initializer.blood = blood;
    label = new GameObject("SoundsText", typeof(Text)).GetComponent<Text>();
    menu = new GameObject("MainMenu").AddComponent<MainMenu>();
    menu.textComponent = label;
};

Engine.Open("Menu");
Engine.Frame();
Show();
string word;
while (!Engine.QuitRequested && (word = Console.ReadLine()) != null)
{
    if (!menu)
    {
        Console.WriteLine("no menu in this scene");
        if (word.Trim() == "exit") break;
        continue;
    }
    switch (word.Trim())
    {
        case "play": menu.onPlayClick(); break;
        case "control": menu.onControlClick(); break;
        case "sounds": menu.onSoundsClick(); break;
        case "exit": menu.onExitClick(); break;
        default: Console.WriteLine("the buttons: play, control, sounds, exit"); continue;
    }
    Engine.Frame();
    Show();
}

void Show()
{
    string scene = "scene: " + SceneManager.GetActiveScene().name;
    Console.WriteLine(menu ? $"{label.text} | blood: {blood.fillAmount:0.##} | {scene}" : scene);
}
