using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes the quick-play profiling results as CSV files under the persistent data folder: one
/// file per level (a header row, then one row per entry) and a marker file once a run is done.
/// </summary>
public static class CSVManager
{
    private const string RootFolder = "PerformanceCSV";
    private const string FinishedFileName = "Finished.txt";

    public static string RootPath => Path.Combine(Application.persistentDataPath, RootFolder);

    public static void WriteCSVListToDisk<T>(string directory, string name, string[] headers, List<T> entries, Func<T, string> toRow)
    {
        string folder = Path.Combine(RootPath, directory);
        Directory.CreateDirectory(folder);

        var csv = new StringBuilder();
        csv.AppendLine(string.Join(",", headers));
        foreach (T entry in entries)
        {
            csv.AppendLine(toRow(entry));
        }

        // Level names may be scene paths; only the file name part names the CSV.
        string path = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + ".csv");
        File.WriteAllText(path, csv.ToString());
        Debug.Log("[CSVManager] Wrote " + path);
    }

    public static void WriteFinishedFileToDisk()
    {
        Directory.CreateDirectory(RootPath);
        File.WriteAllText(Path.Combine(RootPath, FinishedFileName), DateTime.UtcNow.ToString("o"));
    }
}
