/*
 * Runs a race countdown that, once started in the timed mode, shows the remaining time and each
 * boat's distance, then waits for rower data before ranking the boats. Start fills the results
 * list and sets the duration, so it must run before StartChrono is used. When the countdown ends,
 * a coroutine and Update hand control to Finish, which fixes distances, sorts and displays the
 * ranking. Finish then rewrites tmp.tmp from the persistent data path and derives tmpPart.tmp and
 * tmp5eme.tmp from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ChronoMode : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textChrono = default;
    [SerializeField] private TextMeshPro[] textDistanceBoats = default;
    [SerializeField] private DisplayResult[] ranking = default;
    [SerializeField] private UnityEngine.UI.RawImage endScreen = default;
    [SerializeField] private Texture backgroundImage = default;

    private float timeSeconds;
    private float currentTime;
    private bool finished;
    private bool started;
    private List<Results> results = new List<Results>();
    private WS_Client ws;

    private WaitForFinish waitForFinish;

    public UnityEvent ChronoFinished = new UnityEvent();

    /// <summary>
    /// Resets the countdown from timeSeconds, which is only set in Start. Update does nothing
    /// unless the course mode is Temps.
    /// </summary>
    public void StartChrono()
    {
        currentTime = timeSeconds + 2; //Les deux secondes de sécurité
        started = (CourseParameters.Instance.Mode == CourseMode.Temps);
    }
    private void Start()
    {
        finished = false;
        timeSeconds = CourseParameters.Instance.Duration;
        textChrono.text = DisplayTime(timeSeconds);
        currentTime = timeSeconds + 2;
        //Get ranking
        foreach (TextMeshPro text in textDistanceBoats)
        {
            // Only boats whose parent object is active get a Results entry. Finish pairs
            // results[i] with textDistanceBoats[i] by index.
            if (text.transform.parent.gameObject.activeSelf)
            {
                results.Add(text.transform.parent.GetComponent<Results>());
            }
        }
        ws = GameObject.Find("WebsocketCom").GetComponent<WS_Client>();
    }

    private void Update()
    {
        if (!started)
        {
            return;
        }
        if (!finished)
        { 
            if (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
                // The two extra seconds are hidden by clamping. With a 60 s duration and
                // currentTime 61.5, the display shows 01'00"00.
                textChrono.text = DisplayTime(currentTime > timeSeconds ? timeSeconds : currentTime);
                // Yellow applies strictly between 10 and 30 s and red below 10. At exactly 10 the
                // previous colour stays.
                if (currentTime < 30 && currentTime > 10)
                {
                    textChrono.color = Color.yellow;
                } else if (currentTime < 10) {
                    textChrono.color = Color.red;
                }
                for (int i = 0; i < textDistanceBoats.Length; i++)
                {
                    // The displayed distance is the parent's z position halved and truncated. For
                    // example, z = 123.7 shows "61 m".
                    textDistanceBoats[i].text = ((int)(textDistanceBoats[i].transform.parent.position.z/2)).ToString()+" m";
                }
            } else
            {
                // Setting finished stops the countdown. Update then polls waitForFinish every
                // frame until the coroutine reports Received.
                finished = true;
                waitForFinish = WaitForFinish.Waiting;
                StartCoroutine(WaitForFinishSignal());
            }
        }
        if (waitForFinish == WaitForFinish.Received)
        {
            // Moving the state to Done makes Finish run only once from this path.
            waitForFinish = WaitForFinish.Done;
            Finish();
        }
    }

    public void Finish()
    {
        // Finish does nothing while the parent object is inactive.
        if (!transform.parent.gameObject.activeSelf)
        {
            return;
        }
        textChrono.color = Color.red;
        textChrono.text = "Fini !";
        endScreen.texture = backgroundImage;
        finished = true;
        ChronoFinished.Invoke();

        //Write results
        for (int i = 0; i < results.Count; i++)
        {
            results[i].Finished = true;
            results[i].Distance = (int)(textDistanceBoats[i].transform.parent.position.z / 2);
        }
        // When rowers are connected, their websocket values replace the position-based distances,
        // matched by the same index.
        if (!CourseParameters.Instance.NoRowerMode)
        {
            for (int i = 0; i < results.Count; i++)
            {
                results[i].Distance = (int)ws.rowerResults[i];
            }
        }

        SortResultList.SortResults(results, SortResultList.SortMode.Distance);

        foreach (Results result in results)
        {
            // Rank is 1-based and is presumably set by SortResults, so slot Rank - 1 receives that
            // boat.
            ranking[result.Rank - 1].Display(result.Color, result.Distance + " m", result.TeamName);
        }
        // Ranking slots from results.Count up to index 9 are hidden.
        for (int i = results.Count; i < 10; i++)
        {
            ranking[i].gameObject.SetActive(false);
        }

        //Write to csv
        if (CourseParameters.Instance.RameEn5e || CourseParameters.Instance.Duration == 60)
        {
            StoreResultsInCsv();
        }

        //Write to csv in partial folder
        StorePartialResults();

        //Write 5eme csv results
        StoreResults5eme();

        // Deactivating this object stops further Update calls.
        gameObject.SetActive(false);
    }

    IEnumerator WaitForFinishSignal()
    {
        // In rower mode, this polls every 0.1 s until the first rower value reaches 0.05. In
        // NoRowerMode it reports Received at once.
        while (!CourseParameters.Instance.NoRowerMode && ws.rowerResults[0] < 0.05f)
        {
            waitForFinish = WaitForFinish.Waiting;
            yield return new WaitForSeconds(0.1f);
        }
        waitForFinish = WaitForFinish.Received;
    }

    string DisplayTime(float time)
    {
        // For time = 75.37, minutes = 1, seconds = 15.37 and hundredths = 37, giving 01'15"37.
        var minutes = Mathf.Floor(time / 60);
        var seconds = time - minutes * 60;
        var hundredths = Mathf.Floor((time - Mathf.Floor(time)) * 100);
        return (minutes >= 10 ? "" : "0") + (int)minutes + "'" + (seconds >= 10 ? "" : "0") + (int)seconds + "\"" + (hundredths >= 10 ? "" : "0") + (int)hundredths;
    }

    void StoreResultsInCsv()
    {
        StreamReader reader = File.OpenText(Path.Combine(Application.persistentDataPath, "tmp.tmp"));

        List<string> lines = new List<string>();
        while (reader.Peek() >= 0)
        {
            string[] fields = reader.ReadLine().Split(';');
            // Field 9 holds the team colour as an integer and field 7 holds the distance. Lines
            // without a matching result are copied unchanged.
            Results result = SortResultList.GetResultByTeam(results, (BoatColor)int.Parse(fields[9]));
            if (result)
            {
                fields[7] = result.Distance.ToString();
            }
            lines.Add(string.Join(";", fields));
        }
        reader.Close();
        // The reader is closed before tmp.tmp is recreated, because the same file is overwritten
        // in place.
        StreamWriter writer = File.CreateText(Path.Combine(Application.persistentDataPath, "tmp.tmp"));
        foreach (string line in lines)
        {
            writer.WriteLine(line);
        }
        writer.Close();
    }
    void StorePartialResults()
    {
        StreamReader reader = File.OpenText(Path.Combine(Application.persistentDataPath, "tmp.tmp"));

        List<string> lines = new List<string>();
        //Add header
        lines.Add("Prénom;Nom;Genre;Année de naissance;Collège;Classe;Club;Distance;Temps;Equipe");
        // Unlike the full rewrite, only lines for teams in the results are kept. Field 8 also
        // receives the race duration.
        while (reader.Peek() >= 0)
        {
            string[] fields = reader.ReadLine().Split(';');
            Results result = SortResultList.GetResultByTeam(results, (BoatColor)int.Parse(fields[9]));
            if (result)
            {
                fields[7] = result.Distance.ToString();
                fields[8] = CourseParameters.Instance.Duration.ToString();
                lines.Add(string.Join(";", fields));
            }
        }
        reader.Close();
        StreamWriter writer = File.CreateText(Path.Combine(Application.persistentDataPath, "tmpPart.tmp"));
        foreach (string line in lines)
        {
            writer.WriteLine(line);
        }
        writer.Close();
    }
    void StoreResults5eme()
    {
        StreamReader reader = File.OpenText(Path.Combine(Application.persistentDataPath, "tmp.tmp"));

        List<string> lines = new List<string>();
        while (reader.Peek() >= 0)
        {
            string[] fields = reader.ReadLine().Split(';');
            Results result = SortResultList.GetResultByTeam(results, (BoatColor)int.Parse(fields[9]));
            if (result)
            {
                fields[7] = result.Distance.ToString();
                // Genre code 0 maps to X and 1 maps to F; anything else maps to M. The output
                // swaps fields 0 and 1 and keeps field 3 and the distance.
                string genre = (fields[2]=="0" ? "X" : (fields[2]=="1" ? "F" : "M"));
                lines.Add(fields[1] + ";" + fields[0] + ";" + genre + ";" + fields[3] + ";" + fields[7]);
            }
        }
        reader.Close();
        StreamWriter writer = File.CreateText(Path.Combine(Application.persistentDataPath, "tmp5eme.tmp"));
        foreach (string line in lines)
        {
            writer.WriteLine(line);
        }
        writer.Close();
    }
}
