/*
 * Starts the game afresh for each test; the tests share static state such as the console, Engine
 * and the data folder, which is why parallel runs are turned off.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//The game started afresh by example/, in a folder of its own
public static class Menu
{
    /// <summary>
    /// Three rows of ten columns, all in team 0: only Bob has a time, 95, and only Chloé a
    /// distance, 412.
    /// </summary>
    public const string Rows = "Alice;Martin;1;2012;Jaurès;5e1;;0;0;0\nBob;Durand;2;2012;Jaurès;5e1;Aviron;0;95;0\nChloé;Petit;0;2013;Zola;5e2;;412;0;0\n";

    public static DataManager Show(string rows, params string[] args)
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (CourseParameters.Instance)
        {
            Object.Destroy(CourseParameters.Instance.gameObject);
            // Destroy takes effect at the end of a frame, so one is stepped before a new game is
            // built.
            Engine.Frame(0);
        }
        string participants = Path.Combine(Application.persistentDataPath, "participants.csv");
        File.WriteAllText(participants, rows);
        return Program.ShowTable(args.Prepend(participants).ToArray()).GetComponent<DataManager>();
    }

    public static InputResult[] Lines(DataManager dataManager) => dataManager.GetComponentsInChildren<InputResult>(true);

    public static string[] Saved(string file) => File.ReadAllLines(Path.Combine(Application.persistentDataPath, file));

    public static void Edit(InputResult line, int column, string text)
    {
        TMP_InputField field = line.GetComponentsInChildren<TMP_InputField>()[column];
        field.text = text;
        // Setting text raises no event, so onEndEdit is invoked as a finished edit would.
        field.onEndEdit.Invoke(text);
    }
}
