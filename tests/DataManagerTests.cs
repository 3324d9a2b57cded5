/*
 * Exercises the participants table that Menu.Show builds from three sample rows: team assignment
 * on load, the Rame en 5e filter, editing, adding and removing rows, sorting, CSV save and load,
 * which launch button shows, the launch into the race scene and hiding the table.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataManagerTests
{
    [Fact]
    public void ShowingTheTableLoadsTheSavedRowsIntoTeamsAndQuitSavesThem()
    {
        DataManager dataManager = Menu.Show(Menu.Rows, "Temps", "2");
        // With two boats the first two rows take teams 1 and 2 and Chloé gets none.
        Assert.Equal(new[] { 1, 2, 0 }, Menu.Lines(dataManager).Select(line => line.Data.Team));
        Assert.Equal(2, TeamsManager.Instance.Teams.Count);
        Application.Quit();
        Assert.Equal("Alice;Martin;1;2012;Jaurès;5e1;;0;0;1", Menu.Saved("tmp.tmp")[0]);
    }

    [Fact]
    public void RameEn5eHidesTheRowsThatHoldAResultForThisRace()
    {
        foreach ((string mode, int hidden) in new[] { ("Distance", 1), ("Temps", 2) })
        {
            // Distance mode hides Bob, whose Time is 95, and Temps mode hides Chloé, whose
            // Distance is 412; the hidden row gets no team and the other two get 1 and 2.
            DataManager dataManager = Menu.Show(Menu.Rows, "--rame-en-5e", mode, "3");
            InputResult[] lines = Menu.Lines(dataManager);
            Assert.Equal((false, 0), (lines[hidden].gameObject.activeSelf, lines[hidden].Data.Team));
            Assert.Equal(new[] { 1, 2 }, lines.Where(line => line.gameObject.activeSelf).Select(line => line.Data.Team));
            dataManager.gameObject.SetActive(false);
            Assert.All(lines, line => Assert.True(line.gameObject.activeSelf));
        }
    }

    [Fact]
    public void EditingARowWritesItsDataAndMovesItsTeam()
    {
        DataManager dataManager = Menu.Show(Menu.Rows, "Temps", "3");
        InputResult alice = Menu.Lines(dataManager)[0];
        Menu.Edit(alice, 0, "Alicia");
        Menu.Edit(alice, 2, "M");
        Menu.Edit(alice, 3, "2011");
        // "M" is saved as gender 2, and the emptied time field sets Time to 0.
        Menu.Edit(alice, 8, "");
        Assert.Equal("Alicia", TeamsManager.Instance.Teams[1][0]);
        Menu.Edit(alice, 9, "2");
        // Moving Alicia to team 2 puts her next to Bob and leaves no team 1 in Teams.
        Assert.Equal(new[] { "Alicia", "Bob" }, TeamsManager.Instance.Teams[2].Values);
        Assert.False(TeamsManager.Instance.Teams.ContainsKey(1));
        dataManager.gameObject.SetActive(false);
        Assert.Equal("Alicia;Martin;2;2011;Jaurès;5e1;;0;0;2", Menu.Saved("tmp.tmp")[0]);
    }

    [Fact]
    public void AddingRemovingAndClearingRows()
    {
        DataManager dataManager = Menu.Show(Menu.Rows, "Temps", "3");
        dataManager.AddNewResult();
        Assert.Equal(0, Menu.Lines(dataManager)[3].Data.Team);
        Menu.Lines(dataManager)[1].transform.Find("Remove").GetComponent<Button>().onClick.Invoke();
        // Destroy takes effect at the end of a frame, so one is stepped before the rows are
        // counted.
        Engine.Frame(0);
        Assert.Equal(new[] { 0, 1, 2 }, Menu.Lines(dataManager).Select(line => line.Id));
        Assert.Equal(3, dataManager.DataCount);
        dataManager.AddNewResult();
        // Removing Bob freed team 2, so the next new row takes it, and the remaining Ids were
        // renumbered from 0.
        Assert.Equal(2, Menu.Lines(dataManager)[3].Data.Team);
        dataManager.ClearTab();
        Engine.Frame(0);
        Assert.Empty(Menu.Lines(dataManager));
        Assert.Empty(TeamsManager.Instance.Teams);
    }

    [Fact]
    public void SortingOrdersTheRowsByAColumn()
    {
        DataManager dataManager = Menu.Show(Menu.Rows, "Temps", "3");
        // Column 9 puts Bob, the only nonzero time, last while the two tied rows keep their order;
        // column 0 brings him back to second.
        dataManager.SortLines(9);
        Assert.Equal(new[] { "Alice", "Chloé", "Bob" }, Menu.Lines(dataManager).Select(line => line.Data.FirstName));
        Assert.Equal(new[] { 0, 1, 2 }, Menu.Lines(dataManager).Select(line => line.Id));
        dataManager.SortLines(0);
        Assert.Equal("Bob", Menu.Lines(dataManager)[1].Data.FirstName);
    }

    [Fact]
    public void SavingAndLoadingACsvFile()
    {
        DataManager dataManager = Menu.Show(Menu.Rows, "Temps", "1");
        string csv = Path.Combine(Application.persistentDataPath, "export.csv");
        dataManager.Save(csv);
        // With one boat only Alice has a team; the tenth column holds the team.
        Assert.Equal(new[] { "1", "0", "0" }, File.ReadLines(csv).Select(line => line.Split(';')[9]));
        Assert.Equal("Chloé;Petit;0;2013;Zola;5e2;;412;0;0", File.ReadLines(csv).Last());
        dataManager.Load(csv);
        Engine.Frame(0);
        Assert.Equal("412", Menu.Lines(dataManager)[2].GetComponentsInChildren<TMPro.TMP_InputField>()[7].text);
    }

    [Fact]
    public void LaunchFollowsTheBoatsRowersAndTheRowsValidity()
    {
        // Removing Zola leaves Chloé without a school, which fails her row's validation.
        string invalid = Menu.Rows.Replace("Zola", "");
        // Four boats for three rows shows only CantLaunch; in Relais an invalid row still leaves
        // Launch; with --rame-en-5e nothing shows until Chloé's school is filled in, and then
        // Distance mode shows Next.
        Assert.Equal("CantLaunch", Shown(Menu.Show(Menu.Rows, "Temps", "4")));
        Assert.Equal("Launch", Shown(Menu.Show(invalid, "Relais", "3")));
        Assert.Equal("", Shown(Menu.Show(invalid, "--rame-en-5e", "Relais", "3")));
        DataManager dataManager = Menu.Show(invalid, "--rame-en-5e", "Distance", "3");
        Assert.Equal("", Shown(dataManager));
        Menu.Edit(Menu.Lines(dataManager)[2], 4, "Zola");
        Engine.Frame(0);
        Assert.Equal("Next", Shown(dataManager));
    }

    private static string Shown(DataManager dataManager)
    {
        // An empty string means none of the three buttons is active.
        return string.Join(" ", new[] { "Next", "Launch", "CantLaunch" }.Where(name => dataManager.transform.Find(name).gameObject.activeSelf));
    }

    [Fact]
    public void LaunchLoadsTheGameSceneWithTheCrewsAfterTheFade()
    {
        DataManager dataManager = Menu.Show(Menu.Rows, "Temps", "2");
        dataManager.Launch();
        // The race scene is not there 5 s after Launch but is by 5.2 s; the crews then hold Alice
        // and Bob, and tmp.tmp has Bob's team 2.
        Engine.Frame(5);
        Assert.False(GameObject.Find("ChronoMode"));
        Engine.Frame(0.2f);
        Assert.True(GameObject.Find("ChronoMode"));
        Assert.Equal(new[] { "Alice", "Bob" }, new[] { 1, 2 }.Select(team => TeamsManager.Crews[team]));
        Assert.EndsWith(";2", Menu.Saved("tmp.tmp")[1]);
    }

    [Fact]
    public void HidingAndShowingTheTable()
    {
        DataManager dataManager = Menu.Show(Menu.Rows);
        dataManager.HideDataManager();
        Assert.Equal(10000, dataManager.transform.position.x);
        dataManager.ShowDataManager();
        Assert.Equal(0, dataManager.transform.position.x);
    }
}
