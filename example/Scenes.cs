/*
 * Builds each scene's objects in code whenever SceneManager.LoadScene calls Build. "GameScene"
 * builds the race, and any other name builds the menu. Menu creates CourseParameters, an inactive
 * row template, and an inactive DataManager panel whose private fields are filled by reflection.
 * Game creates the websocket client, one boat per rower, a ten-line ranking and the ChronoMode
 * wired to them. Child and Set are the helpers both builders use.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//Builds the game's scenes in code, as Unity loads them from their scene files
public static class Scenes
{
    public static void Build(string sceneName)
    {
        if (sceneName == "GameScene")
        {
            Game();
        }
        else
        {
            Menu();
        }
    }

    private static void Menu()
    {
        new GameObject("CourseParameters").AddComponent<CourseParameters>();

        //The row prefab: not in the scene
        GameObject prefabs = new GameObject("Prefabs");
        // The inactive root keeps the row template's components from being enabled and hides it
        // from GameObject.Find.
        prefabs.SetActive(false);
        GameObject row = Child(prefabs, "Row");
        for (int i = 0; i < 10; i++)
        {
            Child(row, "Field" + i).AddComponent<TMP_InputField>();
        }
        Child(row, "Remove").AddComponent<Button>();
        row.AddComponent<InputResult>();

        // Components added to this inactive panel are not awoken here; Awake and OnEnable wait
        // until Program activates the panel.
        GameObject panel = Child(new GameObject("Canvas"), "DataManager", false);
        TeamsManager teamsManager = panel.AddComponent<TeamsManager>();
        DataManager dataManager = panel.AddComponent<DataManager>();
        panel.AddComponent<ReloadScene>();
        GameObject launchButton = Child(panel, "Launch", false);
        launchButton.AddComponent<Button>().onClick.AddListener(dataManager.Launch);
        Set(dataManager, "resultPrefab", row);
        Set(dataManager, "lineContainer", Child(panel, "Lines").transform);
        Set(dataManager, "scrollbar", Child(panel, "Scrollbar").AddComponent<Scrollbar>());
        Set(dataManager, "teamsManager", teamsManager);
        Set(dataManager, "nextButton", Child(panel, "Next", false));
        Set(dataManager, "launchButton", launchButton);
        Set(dataManager, "cantLaunchText", Child(panel, "CantLaunch", false));
        Set(dataManager, "childFilterResults", Child(panel, "FilterResults").AddComponent<FilterResults>());
    }

    private static void Game()
    {
        new GameObject("WebsocketCom").AddComponent<WS_Client>();
        // This reads CourseParameters.Instance, so the CourseParameters built by the menu must
        // still be reachable when this scene is built; a RowersAmount of 0 gives no boats.
        TextMeshPro[] textDistanceBoats = new TextMeshPro[CourseParameters.Instance.RowersAmount];
        for (int i = 0; i < textDistanceBoats.Length; i++)
        {
            GameObject boat = new GameObject("Boat" + (i + 1));
            // i + 1 skips None, so boat 1 is Red and boat 10 is Black; boats beyond ten get values
            // with no name.
            Set(boat.AddComponent<Results>(), "color", (BoatColor)(i + 1));
            textDistanceBoats[i] = Child(boat, "Distance").AddComponent<TextMeshPro>();
        }
        GameObject rankingPanel = new GameObject("Ranking");
        DisplayResult[] ranking = new DisplayResult[10];
        for (int i = 0; i < ranking.Length; i++)
        {
            GameObject line = Child(rankingPanel, "Rank" + (i + 1));
            // The three texts are created in the order DisplayResult fills them: colour, distance,
            // team.
            for (int j = 0; j < 3; j++)
            {
                Child(line, "Text" + j).AddComponent<TextMeshProUGUI>();
            }
            ranking[i] = line.AddComponent<DisplayResult>();
        }
        GameObject race = new GameObject("Race");
        ChronoMode chronoMode = Child(race, "ChronoMode").AddComponent<ChronoMode>();
        Set(chronoMode, "textChrono", Child(race, "Chrono").AddComponent<TextMeshProUGUI>());
        Set(chronoMode, "textDistanceBoats", textDistanceBoats);
        Set(chronoMode, "ranking", ranking);
        Set(chronoMode, "endScreen", Child(race, "EndScreen").AddComponent<RawImage>());
        Set(chronoMode, "backgroundImage", new Texture());
    }

    /// <summary>
    /// The child is parented before SetActive, so the activation check already sees an inactive
    /// parent.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    //A serialized field, as the scene file sets it
    private static void Set(Object target, string field, object value)
    {
        // Only non-public instance fields declared on the target's type are found; a wrong name
        // gives null and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
