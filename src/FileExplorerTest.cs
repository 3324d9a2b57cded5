/*
 * At start, opens a file browser filtered to .csv files with a quick link to C:\Users, then logs
 * the first selected path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleFileBrowser;

public class FileExplorerTest : MonoBehaviour
{
    private void Start()
    {
        FileBrowser.SetFilters(false, new FileBrowser.Filter("CSV Data", ".csv"));
        FileBrowser.SetDefaultFilter(".csv");
        FileBrowser.AddQuickLink("Users", "C:\\Users", null);

        StartCoroutine(ShowLoadDialogCoroutine());
    }

    IEnumerator ShowLoadDialogCoroutine()
    {
        // Result is read only when Success is true.
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.FilesAndFolders, false, null, "Load File", "Load", "Select");

        if (FileBrowser.Success)
        {
            Debug.Log(FileBrowser.Result[0]);
        }
    }
}
