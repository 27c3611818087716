using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with no PlayerPrefs, reads what the game printed, and builds
/// its objects as a scene would hold them.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Console.SetOut(printed);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Printed => printed.ToString();

    /// <summary>
    /// The behaviour on its own object, with what the Inspector would give each empty field: an inactive
    /// object per GameObject or UI field (a Button with its Image), its AudioSources on its own object,
    /// and a clip or sprite named after the field.
    /// </summary>
    protected static T Make<T>() where T : MonoBehaviour, new()
    {
        var behaviour = new GameObject(typeof(T).Name).AddComponent<T>();
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(behaviour) == null))
        {
            var type = field.FieldType;
            if (type == typeof(GameObject))
                field.SetValue(behaviour, Hidden(field.Name));
            else if (type.IsSubclassOf(typeof(Component)))
            {
                var holder = type == typeof(AudioSource) ? behaviour.gameObject : Hidden(field.Name);
                field.SetValue(behaviour, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(holder, null));
                if (type == typeof(Button))
                    holder.AddComponent<Image>();
            }
            else if (type.IsSubclassOf(typeof(UnityEngine.Object)))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = field.Name;
                field.SetValue(behaviour, asset);
            }
        }
        return behaviour;
    }

    protected static GameObject Hidden(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// The level menu: Level_1 to Level_10 buttons, not interactable, and ten shown locks.
    /// </summary>
    protected static LevelSelection LevelMenu()
    {
        Make<SoundManager>();
        for (int i = 1; i <= 10; i++)
            new GameObject("Level_" + i).AddComponent<Button>().interactable = false;
        var menu = Make<LevelSelection>();
        menu.locks = Enumerable.Range(1, 10).Select(i => new GameObject("lock " + i)).ToArray();
        Engine.RunFrame(0);
        return menu;
    }

    protected static bool Unlocked(LevelSelection menu, int level)
    {
        return GameObject.Find("Level_" + level).GetComponent<Button>().interactable && !menu.locks[level - 1].activeSelf;
    }

    /// <summary>
    /// Loads the GamePlay scene for the level and car: two cars tagged Player, ten level objects, both
    /// cameras, a SpawnPoint and the completion check.
    /// </summary>
    protected static GamePlayUi GamePlay(int level, int car = 0)
    {
        PlayerPrefs.SetInt("LevelSelected", level);
        PlayerPrefs.SetInt("CarNumber", car);
        SceneManager.AddScene("GamePlay", () =>
        {
            Make<SoundManager>();
            var ui = Make<GamePlayUi>();
            ui.ObjectiveTexts = Enumerable.Range(1, 10).Select(i => "Objective " + i).ToArray();
            ui.Levels = Enumerable.Range(1, 10).Select(i => Hidden("Level " + i)).ToArray();
            ui.Cars = Enumerable.Range(0, 2).Select(i => Hidden("Car " + i)).ToArray();
            foreach (var each in ui.Cars)
            {
                each.tag = "Player";
                each.AddComponent<RCC_CarControllerV3>();
                each.AddComponent<Collider>();
            }
            new GameObject("Camera").AddComponent<RCC_Camera>();
            new GameObject("Fixed camera").AddComponent<RCC_FixedCamera>();
            new GameObject("SpawnPoint") { tag = "SpawnPoint" }.transform.position = new Vector3(4, 0, 9);
            Make<CompletionCheck>();
        });
        SceneManager.LoadScene("GamePlay");
        Engine.RunFrame(0);
        Engine.RunFrame(0);
        return UnityEngine.Object.FindObjectOfType<GamePlayUi>();
    }

    protected static RCC_CarControllerV3 Car(GamePlayUi ui) => ui.Current_car.GetComponent<RCC_CarControllerV3>();

    /// <summary>
    /// A trigger zone with the given tag, started so that it has found the scene's controllers.
    /// </summary>
    protected static GameObject Zone(string tag)
    {
        var zone = new GameObject(tag) { tag = tag };
        zone.AddComponent<Ontrigger>();
        Engine.RunFrame(0);
        return zone;
    }

    protected static void Enter(GameObject zone, GameObject car) => zone.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());

    protected static void Exit(GameObject zone, GameObject car) => zone.SendMessage("OnTriggerExit", car.GetComponent<Collider>());

    protected static void Drive(GamePlayUi ui, float speed)
    {
        Car(ui).speed = speed;
        Engine.RunFrame(0.25f);
    }
}
