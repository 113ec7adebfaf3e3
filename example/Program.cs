// The start: does Unity's part, on the engine stand-in of stubs/. It loads the menu and runs the frames;
// each line of standard input is a click on a button of the scene, or "wait N" for N seconds.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        float limit = Time.time + (args.Length > 0 ? float.Parse(args[0]) : 300);
        SceneManager.scenes = new Action[] { Scenes.Menu, Scenes.Game };
        SceneManager.LoadScene(0);
        Engine.Run(0.1f);
        Show();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', 2);
            if (words[0] == "wait")
            {
                Play(float.Parse(words[1]));
            }
            else
            {
                Click(words);
                Show();
            }
        }
        Play(limit - Time.time);
    }

    // Runs the frames, showing the screen every ten seconds of game time.
    static void Play(float seconds)
    {
        for (; seconds > 0 && !Engine.quit; seconds -= 10)
        {
            Engine.Run(Math.Min(seconds, 10));
            Show();
        }
    }

    // As a button does: its method, which returns nothing, is called on the component of the scene that has it.
    static void Click(string[] words)
    {
        foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo method = m.GetType().GetMethod(words[0]);
            if (method?.ReturnType == typeof(void))
            {
                method.Invoke(m, method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType)).ToArray());
                return;
            }
        }
        Console.WriteLine("No button calls " + words[0]);
    }

    // What the screen shows.
    static void Show()
    {
        Console.WriteLine($"== {Time.time:0} s ==");
        foreach (PlayerHealther player in Object.FindObjectsOfType<PlayerHealther>())
            Console.WriteLine($"Player: health {player.currentHealth}, level {PlayerPrefs.GetInt("Level")}, exp {PlayerPrefs.GetInt("CurrentExp")}, quest {PlayerPrefs.GetInt("QuestActive")} kills {PlayerPrefs.GetInt("QuestProgress")}");
        foreach (Creature c in Object.FindObjectsOfType<Creature>(true))
            Console.WriteLine($"{c.name} {c.transform.position} health {Health(c)} {(c.gameObject.activeInHierarchy ? "on" : "off")}");
        foreach (Behaviour ui in Object.FindObjectsOfType<Behaviour>())
        {
            string shown = ui is Text t ? t.text : ui is Slider s ? s.value.ToString("0.00") : ui is Image i ? i.sprite.name : (ui as InputField)?.text;
            if (shown != null)
                Console.WriteLine($"  [{ui.name}] {shown}");
        }
        if (AudioSource.played.Count > 0)
            Console.WriteLine("Sounds: " + string.Join(", ", AudioSource.played.Select(clip => clip.name)));
        AudioSource.played.Clear();
    }

    public static float Health(Creature c)
    {
        return (float)typeof(CreatureHealther).GetField("currentHealth", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c.GetComponent<CreatureHealther>());
    }
}
