// Replacement of the SimpleFileBrowser plug-in, written from FileExplorerTest's calls: its load dialog works on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace SimpleFileBrowser;

public class FileBrowser
{
    public enum PickMode
    {
        Files,
        Folders,
        FilesAndFolders
    }

    public class Filter
    {
        public string extension;

        /// <summary>
        /// The name is dropped in this stub; SimpleFileBrowser shows it in its filter list.
        /// </summary>
        public Filter(string name, string extension)
        {
            this.extension = extension;
        }
    }

    public static bool Success;
    public static string[] Result;

    private static bool showAllFiles;
    private static string[] extensions = new string[0];
    private static string defaultFilter;
    private static List<string> quickLinks = new List<string>();

    public static void SetFilters(bool showAllFilesFilter, params Filter[] filters)
    {
        showAllFiles = showAllFilesFilter;
        extensions = filters.Select(filter => filter.extension).ToArray();
    }

    public static void SetDefaultFilter(string defaultFilter) => FileBrowser.defaultFilter = defaultFilter;

    /// <summary>
    /// The icon is ignored and the link is only printed here; the plug-in shows quick links as
    /// clickable entries.
    /// </summary>
    public static void AddQuickLink(string name, string path, Sprite icon)
    {
        if (Directory.Exists(path))
        {
            quickLinks.Add(name + ": " + path);
        }
    }

    // Lists the folder through the default filter, then reads the picked path; an empty line cancels.
    public static IEnumerator WaitForLoadDialog(PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
    {
        Success = false;
        Result = null;
        string folder = initialPath ?? Directory.GetCurrentDirectory();
        Console.WriteLine(title + " (" + folder + ")");
        foreach (string entry in quickLinks.Concat(Directory.GetFileSystemEntries(folder).Where(e => Directory.Exists(e) || Accepted(e, defaultFilter)).Select(Path.GetFileName)))
        {
            Console.WriteLine(entry);
        }
        Console.Write(loadButtonText + ": ");
        Task<string> answer = Task.Run(Console.ReadLine);
        while (!answer.IsCompleted)
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(answer.Result))
        {
            string path = Path.GetFullPath(answer.Result, folder);
            Success = (pickMode != PickMode.Files && Directory.Exists(path)) || (pickMode != PickMode.Folders && File.Exists(path) && Accepted(path, null));
            // allowMultiSelection is ignored: Result holds at most one path, whereas the plug-in
            // can return several.
            Result = Success ? new[] { path } : null;
        }
    }

    private static bool Accepted(string path, string filter)
    {
        string extension = Path.GetExtension(path).ToLowerInvariant();
        return filter == null ? showAllFiles || extensions.Contains(extension) : extension == filter;
    }
}
