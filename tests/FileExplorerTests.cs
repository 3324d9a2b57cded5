/*
 * Feeds the CSV's path on standard input, then steps short frames, at most 100 with 10 ms pauses,
 * until the log ends with that path, and checks that FileExplorerTest logged it after "Select: ".
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FileExplorerTests
{
    [Fact]
    public void TheLoadDialogLogsThePickedCsvFile()
    {
        string csv = Path.Combine(Application.persistentDataPath, "participants.csv");
        File.WriteAllText(csv, "");
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Console.SetIn(new StringReader(csv));
        new GameObject("FileExplorer").AddComponent<FileExplorerTest>();
        for (int i = 0; i < 100 && !log.ToString().EndsWith(csv + "\n"); i++)
        {
            Engine.Frame(0.02f);
            System.Threading.Thread.Sleep(10);
        }
        Assert.EndsWith("Select: " + csv + "\n", log.ToString());
    }
}
