/*
 * Runs races end to end: Race fills the table with Menu's rows, launches the race scene, starts
 * the chrono and sets each boat's z position, then each test steps frames and checks the chrono,
 * the ranking rows and the files written at the finish. The rower test feeds distances through an
 * ErgServer on a free local port instead.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TMPro;
using UnityEngine;
using Xunit;

public class ChronoModeTests
{
    //A race from the menu, its boats at these positions
    private static ChronoMode Race(int[] positions, params string[] args)
    {
        ChronoMode chronoMode = Program.Launch(Menu.Show(Menu.Rows, args).gameObject);
        Engine.Frame(0);
        chronoMode.StartChrono();
        for (int i = 0; i < positions.Length; i++)
        {
            GameObject.Find("Boat" + (i + 1)).transform.position = new Vector3(0, 0, positions[i]);
        }
        return chronoMode;
    }

    private static string[] Ranking()
    {
        return GameObject.Find("Ranking").transform.GetComponentsInChildren<DisplayResult>()
            .Select(line => string.Join(" | ", line.GetComponentsInChildren<TextMeshProUGUI>().Select(text => text.text))).ToArray();
    }

    [Fact]
    public void TimedRaceCountsDownThenRanksTheBoatsByPosition()
    {
        // Three boats in a 30-second timed race; as the asserts below read, a boat at z 700 is
        // shown as 350 m and one at 200 as 100 m.
        ChronoMode chronoMode = Race(new[] { 200, 700, 700 }, "--no-rower", "Temps", "3", "0'30\"");
        bool finished = false;
        chronoMode.ChronoFinished.AddListener(() => finished = true);
        TextMeshProUGUI chrono = GameObject.Find("Chrono").GetComponent<TextMeshProUGUI>();
        Engine.Frame(20.5f);
        Assert.Equal(("00'11\"50", Color.yellow), (chrono.text, chrono.color));
        Assert.Equal("350 m", GameObject.Find("Boat2").transform.Find("Distance").GetComponent<TextMeshPro>().text);
        Engine.Frame(5);
        Assert.Equal(Color.red, chrono.color);
        Engine.Frame(10);
        Engine.Frame(0);
        Assert.True(finished);
        Assert.Equal("Fini !", chrono.text);
        Assert.NotNull(GameObject.Find("EndScreen").GetComponent<UnityEngine.UI.RawImage>().texture);
        //Boats that tie keep their order
        Assert.Equal(new[] { "Blue | 350 m | Bob", "Green | 350 m | Chloé", "Red | 100 m | Alice" }, Ranking());
        //Neither Rame en 5e nor one minute: tmp.tmp keeps its distances
        Assert.Equal("Alice;Martin;1;2012;Jaurès;5e1;;0;0;1", Menu.Saved("tmp.tmp")[0]);
    }

    [Fact]
    public void ResultsFilesHoldTheRaceRows()
    {
        Race(new[] { 200, 700 }, "--no-rower", "Temps", "2", "1'00\"");
        Engine.Frame(70);
        Engine.Frame(0);
        // A one-minute race writes each crew's distance into tmp.tmp: Alice's 0 becomes 100, Bob's
        // line is skipped by the Where, and Chloé, in no team, keeps 412.
        Assert.Equal(new[] { "Alice;Martin;1;2012;Jaurès;5e1;;100;0;1", "Chloé;Petit;0;2013;Zola;5e2;;412;0;0" }, Menu.Saved("tmp.tmp").Where((line, i) => i != 1));
        Assert.Equal(new[] { "Prénom;Nom;Genre;Année de naissance;Collège;Classe;Club;Distance;Temps;Equipe", "Alice;Martin;1;2012;Jaurès;5e1;;100;60;1", "Bob;Durand;2;2012;Jaurès;5e1;Aviron;350;60;2" }, Menu.Saved("tmpPart.tmp"));
        // tmp5eme.tmp puts the last name first and writes gender 1 as F and 2 as M, followed by
        // birth year and distance.
        Assert.Equal(new[] { "Martin;Alice;F;2012;100", "Durand;Bob;M;2012;350" }, Menu.Saved("tmp5eme.tmp"));
    }

    [Fact]
    public void RowerRaceWaitsForTheErgometersResults()
    {
        // Binding port 0 makes the system choose a free port, which is read and released for the
        // server.
        TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
        freePort.Start();
        int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
        freePort.Stop();
        ErgServer server = new ErgServer(port);
        //xunit would wait for WS_Client's async Start, which listens as long as the game runs
        SynchronizationContext.SetSynchronizationContext(null);
        ChronoMode chronoMode = Program.Launch(Menu.Show(Menu.Rows, "Temps", "3", "0'30\"").gameObject);
        GameObject.Find("WebsocketCom").GetComponent<WS_Client>().url = "ws://localhost:" + port;
        Engine.Frame(0);
        chronoMode.StartChrono();
        Engine.Frame(40);
        // Past its 30 seconds the race is still not finished, since no ergometer distances have
        // come in.
        Engine.Frame(0.2f);
        Assert.NotEqual("Fini !", GameObject.Find("Chrono").GetComponent<TextMeshProUGUI>().text);
        // The server sends only to clients already connected, so the line is repeated, with pauses
        // for delivery, until the race object turns inactive or 100 tries pass.
        for (int i = 0; i < 100 && chronoMode.gameObject.activeSelf; i++)
        {
            server.Send("350.6;420;300");
            Thread.Sleep(50);
            Engine.Frame(0.1f);
        }
        // Distances arrive in boat order, Alice, Bob, Chloé, and 350.6 shows as 350 m.
        Assert.Equal(new[] { "Blue | 420 m | Bob", "Red | 350 m | Alice", "Green | 300 m | Chloé" }, Ranking());
    }
}
