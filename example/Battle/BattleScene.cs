// The battle scene, as the engine would load it, built in code from the game's own classes: scenes
// are engine data and are not written as files. The start and the tests both play through it.
using System;
using System.Linq;
using IXLELIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleScene
{
    public const float FrameTime = 1f / 60f;

    public Game game;
    public UI ui;
    public SceneChanger sceneChanger;
    public Healthbar[] healthbars;

    /// <summary>
    /// Opens the scene in place of any other and starts it, as the engine does before the first
    /// frame.
    /// </summary>
    public BattleScene()
    {
        PlayerLoop.objects.Clear();
        SceneManager.loadedScene = -1;
        // The code loads scene 3 on a win and 4 on a loss.
        SceneManager.sceneCountInBuildSettings = 5;

        game = new GameObject("Game").AddComponent<Game>();
        game.SpawnPoints = new[] { Point("Spawn 0", -8, 0), Point("Spawn 1", 8, 0) };
        game.Waypoints = new[] { Point("Waypoint 0", -3, 2), Point("Waypoint 1", 3, 2) };
        // Blank placeholders for the five unit prefabs.
        game.unitPrefabs = Enumerable.Range(0, Unit.UnitPresetCount()).Select(i => new GameObject("Unit" + i)).ToArray();
        game.castles = new[] { Castle("Castle 0", -9), Castle("Castle 1", 9) };
        healthbars = game.castles.Select(c => c.GetComponentInChildren<Healthbar>()).ToArray();

        ui = new GameObject("UI").AddComponent<UI>();
        ui.game = game;
        ui.pointsText = new GameObject("Points").AddComponent<Text>();
        ui.upgradeText = new GameObject("Upgrade").AddComponent<Text>();
        ui.incomeText = new GameObject("Income").AddComponent<Text>();

        sceneChanger = new GameObject("Scene buttons").AddComponent<SceneChanger>();
        PlayerLoop.Start();
    }

    static Transform Point(string name, float x, float y)
    {
        var point = new GameObject(name);
        point.transform.position = new Vector2(x, y);
        return point.transform;
    }

    static GameObject Castle(string name, float x)
    {
        var castle = Point(name, x, 0);
        var healthbar = new GameObject(name + " health").AddComponent<Healthbar>();
        healthbar.Health = healthbar.MaxHealth = 20;
        healthbar.transform.parent = castle;
        new GameObject(name + " bar").transform.parent = healthbar.transform;
        return castle.gameObject;
    }

    public bool Loaded => SceneManager.loadedScene >= 0;

    /// <summary>
    /// Runs frames of game time until a scene is loaded, which ends the battle scene.
    /// </summary>
    public void Run(int frames)
    {
        for (int i = 0; i < frames && !Loaded; i++)
            PlayerLoop.Frame(FrameTime);
    }

    /// <summary>
    /// A typed press: "0" to "4" the unit buttons, "scene N" a scene button, an empty line none.
    /// </summary>
    public void Press(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "scene" && int.TryParse(words[1], out int scene))
            sceneChanger.SetScene(scene);
        else if (words.Length == 1 && int.TryParse(words[0], out int type) && Unit.GetUnit(type) != null)
            game.SpawnUnit(type);
        else if (words.Length > 0)
            Console.Error.WriteLine("No such button: " + line);
    }

    /// <summary>
    /// What the HUD shows, and each castle's health with its bar's width.
    /// </summary>
    public string Hud()
    {
        var castles = healthbars.Select(h => h.Health + " (bar " + h.transform.GetChild(0).localScale.x.ToString("0.00") + ")");
        return ui.pointsText.text + " | upgrade " + ui.upgradeText.text + " | income " + ui.incomeText.text + " | castles " + string.Join(", ", castles);
    }
}
