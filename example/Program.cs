/*
 * Runs the race from the command line and steps Engine frames itself. With --browse it adds a
 * FileExplorerTest object and runs 20 ms frames until no coroutine is left. Otherwise ShowTable
 * sets up the participants table and prints its input rows. Exit code 1 means the Launch button
 * stayed inactive. If it is active, Launch presses it, the chrono runs on real elapsed time until
 * ChronoFinished fires, and the ranking lines are printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//The game's start: does Unity's part, loads the scenes and runs their frames
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Contains("--browse"))
        {
            new GameObject("FileExplorer").AddComponent<FileExplorerTest>();
            // The do-while runs one frame before testing the count, because a coroutine started
            // from a component's Start only exists after a frame.
            do
            {
                Engine.Frame(0.02f);
                Thread.Sleep(20);
            } while (Engine.CoroutineCount > 0);
            return 0;
        }

        GameObject panel = ShowTable(args);
        foreach (InputResult row in panel.transform.GetComponentsInChildren<InputResult>())
        {
            Console.WriteLine(string.Join(" | ", row.GetComponentsInChildren<TMP_InputField>().Select(field => field.text)));
        }
        if (!panel.transform.Find("Launch").gameObject.activeSelf)
        {
            Console.WriteLine("The race can't be launched");
            return 1;
        }

        ChronoMode chronoMode = Launch(panel);
        bool finished = false;
        // The listener is registered before any frame runs, because only this flag ends the loop
        // below.
        chronoMode.ChronoFinished.AddListener(() => finished = true);
        chronoMode.StartChrono();
        // The clock restarts on each pass, so each frame gets the real time since the previous one
        // (about 0.02 s) rather than a fixed step.
        for (Stopwatch clock = Stopwatch.StartNew(); !finished; clock.Restart())
        {
            Thread.Sleep(20);
            Engine.Frame((float)clock.Elapsed.TotalSeconds);
        }
        foreach (DisplayResult row in GameObject.Find("Ranking").transform.GetComponentsInChildren<DisplayResult>())
        {
            Console.WriteLine(string.Join(" | ", row.GetComponentsInChildren<TextMeshProUGUI>().Select(text => text.text)));
        }
        Console.WriteLine("Results in " + Application.persistentDataPath + ": tmp.tmp, tmpPart.tmp, tmp5eme.tmp");
        return 0;
    }

    //The menu's toggles and choices pressed, the participants file as the saved table, the table shown
    public static GameObject ShowTable(string[] args)
    {
        SceneManager.builder = Scenes.Build;
        SceneManager.LoadScene("Menu");
        if (args.Contains("--no-rower"))
        {
            CourseParameters.Instance.SetNoRowerMode(true);
        }
        if (args.Contains("--rame-en-5e"))
        {
            CourseParameters.Instance.SetRameEn5e(true);
        }
        // Arguments without -- are positional: the first is the participants file and the rest are
        // choices, so for "data.csv Time" SetParameter gets "Time". With no such argument,
        // words[0] throws IndexOutOfRangeException.
        string[] words = args.Where(arg => !arg.StartsWith("--")).ToArray();
        foreach (string choice in words.Skip(1))
        {
            CourseParameters.Instance.SetParameter(choice);
        }
        File.Copy(words[0], Path.Combine(Application.persistentDataPath, "tmp.tmp"), true);
        // The panel is inactive, so GameObject.Find would miss it; it is reached through Canvas
        // instead.
        GameObject panel = GameObject.Find("Canvas").transform.Find("DataManager").gameObject;
        panel.SetActive(true);
        Engine.Frame(0);
        return panel;
    }

    //The launch button pressed, then frames until the game scene is loaded
    public static ChronoMode Launch(GameObject panel)
    {
        panel.transform.Find("Launch").GetComponent<Button>().onClick.Invoke();
        // Frames of 0.1 s let a delayed scene load count down; this loop never ends if ChronoMode
        // never appears.
        while (!GameObject.Find("ChronoMode"))
        {
            Engine.Frame(0.1f);
        }
        return GameObject.Find("ChronoMode").GetComponent<ChronoMode>();
    }
}
