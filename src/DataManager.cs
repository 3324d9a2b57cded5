using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DataResult
{
    public string LastName;
    public string FirstName;
    public Genre Gender;
    public int Birthyear;
    public string School;
    public string Class;
    public string Club;
    public int Distance;
    public int Time;
    public int Team;
}

public class DataManager : MonoBehaviour
{
    [SerializeField] private GameObject resultPrefab = default;
    [SerializeField] private Transform lineContainer = default;
    [SerializeField] private Scrollbar scrollbar = default;
    [SerializeField] private TeamsManager teamsManager = default;
    [SerializeField] private GameObject nextButton = default;
    [SerializeField] private GameObject launchButton = default;
    [SerializeField] private GameObject cantLaunchText = default;
    [SerializeField] private FilterResults childFilterResults = default;

    private int dataCount = 0;
    private int customOrderCount = 0;
    private List<InputResult> _results = new List<InputResult>();
    private bool soloLaunched = false;

    public int DataCount {get { return dataCount; } private set { } }

    private void OnEnable()
    {
        // Rows are reloaded from tmp.tmp each time this is enabled and saved back on disable or
        // quit. The RameEn5e filter is applied after loading.
        Load(Path.Combine(Application.persistentDataPath, "tmp.tmp"));
        if (CourseParameters.Instance.RameEn5e)
        {
            childFilterResults.FilterRameEn5e(CourseParameters.Instance.Mode == CourseMode.Temps ? FilterMode.Time : FilterMode.Distance);
        }
        nextButton.SetActive(CourseParameters.Instance.Mode == CourseMode.Distance && CheckInputFields());
    }
    private void OnDisable()
    {
        if (CourseParameters.Instance.RameEn5e)
        {
            childFilterResults.RemoveRameEn5eFilter();
        }
        Save(Path.Combine(Application.persistentDataPath, "tmp.tmp"));
    }
    private void OnApplicationQuit()
    {
        Save(Path.Combine(Application.persistentDataPath, "tmp.tmp"));
    }

    private void Update()
    {
        if (CourseParameters.Instance.Mode != CourseMode.Distance)
        {
            // Launching needs exactly RowersAmount teams, no earlier launch, and valid fields.
            cantLaunchText.SetActive(!(teamsManager.Teams.Count == CourseParameters.Instance.RowersAmount));
            launchButton.SetActive(!soloLaunched && teamsManager.Teams.Count == CourseParameters.Instance.RowersAmount && CheckInputFields());
        } else
        {
            nextButton.SetActive(CheckInputFields());
        }
    }

    public void AddNewResult()
    {
        InputResult result = Instantiate(resultPrefab, lineContainer).GetComponent<InputResult>();
        result.Id = dataCount;
        result.CustomOrder = customOrderCount++;
        int firstTeam = GetFirstUnassignedTeam();
        // 0 means unassigned. It is used when every team is taken or the free team number exceeds
        // RowersAmount.
        result.SetTeam(firstTeam <= CourseParameters.Instance.RowersAmount ? firstTeam : 0, false, false);
        LinkDeleteButton(result);
        _results.Add(result);
        dataCount++;
        StartCoroutine(ScrollbarValue(0));
    }

    public void RemoveResult(int id)
    {
        var child = lineContainer.GetChild(id).GetComponent<InputResult>();
        // Reset the team before removal so the team is freed.
        child.SetTeam(0, false, false);
        teamsManager.RemoveName(child.Data.FirstName, child.CustomOrder);
        _results.Remove(child);
        Destroy(child.gameObject);
        // Destroy only takes effect at the end of the frame, so the removed row still sits at
        // index id here. Every row after it gets its Id lowered by one to match the sibling index
        // it will have once the row is gone.
        for (int i = id; i < dataCount; i++)
        {
            var updatedChild = lineContainer.GetChild(i).GetComponent<InputResult>();
            updatedChild.Id--;
            LinkDeleteButton(updatedChild);
        }
        if (dataCount > 0)
        {
            dataCount--;
        }
    }
    public void ClearTab()
    {
        _results = new List<InputResult>();
        foreach (Transform child in lineContainer)
        {
            // Rows stay in the hierarchy until the end of the frame, so their team is reset first,
            // before they are destroyed.
            child.GetComponent<InputResult>().SetTeam(0, false, false);
            Destroy(child.gameObject);
        }
        dataCount = 0;
        customOrderCount = 0;
        teamsManager.Clear();
    }

    private void AddResultFromFile(string csvLine, int team, out bool wasFiltered)
    {
        InputResult result = Instantiate(resultPrefab, lineContainer).GetComponent<InputResult>();
        result.Id = dataCount;
        result.CustomOrder = customOrderCount++;
        LinkDeleteButton(result);
        _results.Add(result);
        dataCount++;
        StartCoroutine(ScrollbarValue(0));

        // Column order: first name, last name, gender as int, birth year, school, class, club,
        // distance, time. Column 9 (team) is ignored here and the team comes from the parameter.
        var fields = csvLine.Split(';');
        result.Data.FirstName = fields[0];
        result.Data.LastName = fields[1];
        result.Data.Gender = (Genre)int.Parse(fields[2]);
        result.Data.Birthyear = int.Parse(fields[3]);
        result.Data.School = fields[4];
        result.Data.Class = fields[5];
        result.Data.Club = fields[6];
        result.Data.Distance = int.Parse(fields[7]);
        result.Data.Time = int.Parse(fields[8]);
        result.ShowData();
        wasFiltered = false;
        //If we're on 5eme and a result had been made, set team to 0
        if (CourseParameters.Instance.RameEn5e)
        {
            Debug.Log(result.Data.Time.ToString() + " " + team.ToString());
            // In RameEn5e mode, a row that already has a result for the current mode loses its
            // team and is reported as filtered.
            if (CourseParameters.Instance.Mode == CourseMode.Distance && result.Data.Time > 0)
            {
                team = 0;
                wasFiltered = true;
            } else if (CourseParameters.Instance.Mode == CourseMode.Temps && result.Data.Distance > 0)
            {
                team = 0;
                wasFiltered = true;
            }
        }
        result.SetTeam(team, /*load*/true, false);
        result.ShowData();
    }

    public void SortLines(int column)
    {
        InputResult[] inputResults = lineContainer.GetComponentsInChildren<InputResult>(true);
        List<InputResult> sortedResults = new List<InputResult>();
        if (column == 0)
            sortedResults = inputResults.Sort(Column.Custom);
        if (column == 1)
            sortedResults = inputResults.Sort(Column.FirstName);
        if (column == 2)
            sortedResults = inputResults.Sort(Column.LastName);
        if (column == 3)
            sortedResults = inputResults.Sort(Column.Gender);
        if (column == 4)
            sortedResults = inputResults.Sort(Column.BirthYear);
        if (column == 5)
            sortedResults = inputResults.Sort(Column.School);
        if (column == 6)
            sortedResults = inputResults.Sort(Column.Class);
        if (column == 7)
            sortedResults = inputResults.Sort(Column.Club);
        if (column == 8)
            sortedResults = inputResults.Sort(Column.Distance);
        if (column == 9)
            sortedResults = inputResults.Sort(Column.Time);
        if (column == 10)
            sortedResults = inputResults.Sort(Column.Team);
        for (int i = 0; i < sortedResults.Count; i++)
        {
            // Ids are renumbered to the new order so Id stays equal to sibling index, which
            // RemoveResult relies on. Column values outside 0..10 leave the list empty and move
            // nothing.
            sortedResults[i].Id = i;
            sortedResults[i].transform.SetSiblingIndex(i);
        }
    }

    IEnumerator ScrollbarValue(int value)
    {
        yield return new WaitForSeconds(0.1f);
        scrollbar.value = value;
    }

    public void Save(string path)
    {
        StreamWriter writer = File.CreateText(path);
        // Rows are written in hierarchy order, inactive ones included, so the file keeps the
        // current sort. Team is written last, as column 9.
        foreach (InputResult result in GetComponentsInChildren<InputResult>(true))
        {
            string tmpString = "";
            tmpString += result.Data.FirstName + ";";
            tmpString += result.Data.LastName + ";";
            tmpString += ((int)result.Data.Gender).ToString() + ";";
            tmpString += result.Data.Birthyear.ToString() + ";";
            tmpString += result.Data.School + ";";
            tmpString += result.Data.Class + ";";
            tmpString += result.Data.Club + ";";
            tmpString += result.Data.Distance.ToString() + ";";
            tmpString += result.Data.Time.ToString() + ";";
            tmpString += result.Data.Team.ToString();
            writer.WriteLine(tmpString);
        }
        writer.Close();
    }
    public void Load(string path)
    {
        ClearTab();
        StreamReader reader = File.OpenText(path);
        // Teams are handed out 1, 2, 3... in file order to rows that are not filtered. Once
        // RowersAmount is passed, rows get 0 (unassigned).
        int firstFreeTeam = 1;
        while (reader.Peek() >= 0)
        {
            bool wasFiltered;
            AddResultFromFile(reader.ReadLine(), firstFreeTeam <= CourseParameters.Instance.RowersAmount ? firstFreeTeam : 0, out wasFiltered);
            //Only increment teams if not filtered as it means the result will become unassigned
            if (!wasFiltered)
            {
                firstFreeTeam++;
            }
        }
        reader.Close();
        StartCoroutine(ScrollbarValue(1));
    }


    private void LinkDeleteButton(InputResult result)
    {
        Button deleteButton = result.transform.Find("Remove").GetComponent<Button>();
        deleteButton.onClick.RemoveAllListeners();
        deleteButton.onClick.AddListener(() => { RemoveResult(result.Id); });
    }

    public void Launch()
    {
        // This keeps the launch button hidden from Update after a launch.
        soloLaunched = true;
        teamsManager.ConfirmRace();
        GetComponent<ReloadScene>().ReloadWithFadeScreen("GameScene", 5.1f);
    }
    
    public void HideDataManager()
    {
        // This hides the manager by moving it; ShowDataManager must be called the same number of
        // times to bring it back.
        transform.position += 10000 * Vector3.right;
    }

    public void ShowDataManager()
    {
        transform.position -= 10000 * Vector3.right;
    }

    private void UnassignAllTeams()
    {
        var results = lineContainer.GetComponentsInChildren<InputResult>();
        foreach (InputResult result in results)
        {
            result.SetTeam(0, false, false);
        }
    }

    private void AutoSetTeam()
    {
        InputResult[] results = lineContainer.GetComponentsInChildren<InputResult>();
        for (int i = 0; i < CourseParameters.Instance.RowersAmount; i++)
        {
            if (i < results.Length)
            {
                results[i].SetTeam(i, false, false);
            }
            else
            {
                return;
            }
        }
    }
    private bool CheckInputFields()
    {
        // Outside RameEn5e, fields are never validated.
        if (!CourseParameters.Instance.RameEn5e)
        {
            return true;
        }
        return _results.All(res => res.InputFieldValidation());
    }
    private List<int> GetAssignedTeams()
    {
        List<int> assignedTeams = new List<int>();
        InputResult[] results = lineContainer.GetComponentsInChildren<InputResult>();
        for (int i = 0; i < results.Length; i++)
        {
            int team = results[i].Data.Team;
            if (team != 0)
            {
                if (!assignedTeams.Contains(team))
                {
                    assignedTeams.Add(team);
                }
            }
        }
        return assignedTeams;
    }
    /// <summary>
    /// Returns 0 if all teams are assigned
    /// </summary>
    private int GetFirstUnassignedTeam()
    {
        List<int> assignedTeams = GetAssignedTeams();
        // Team 0 counts as unassigned and duplicates count once. The search only covers teams 1 to
        // 10.
        if (assignedTeams.Count >= CourseParameters.Instance.RowersAmount)
        {
            return 0;
        }
        for (int i = 1; i <= 10; i++)
        {
            if (!assignedTeams.Contains(i))
            {
                return i;
            }
        }
        return 0;
    }
}
