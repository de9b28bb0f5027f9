using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/** read Unity's log file to look for the port the debugger selected to attach to.
 * This is useful when playing builds, this port may be different each time,
 * so we read it from the log and put it into the Title bar so we can remember what the port was for the current session.
 */
public class StandaloneFindDebuggerPort : MonoBehaviour
{
    private const string MessageStart = "Starting managed debugger on port";
    private const int LogLinesToSearch = 30;

    private void Awake()
    {
        StartCoroutine(ReadFileRoutine());
    }

    private IEnumerator ReadFileRoutine()
    {
        var path = GetLogFilePath();
        using (UnityWebRequest request = UnityWebRequest.Get(path))
        {
            yield return request.SendWebRequest();
            if (request.isHttpError || request.isNetworkError)
            {
                Debug.LogError(
                    "Failed to read log file to get debugger port:" + 
                    "\n- path: " + path + 
                    "\n- error: " + request.error);
                yield break;
            }

            ReadLogToFindPort(request.downloadHandler.text);
        }
    }

    private static string GetLogFilePath()
    {
        string logFilePath = null;
        string[] args = Environment.GetCommandLineArgs ();

        // The loop stops one before the end, so a trailing "-logFile" with no value is ignored.
        for (int i = 0, count = args.Length - 1; i < count; i++)
        {
            if (args [i] == "-logFile")
            {
                logFilePath = args [i + 1];
                break;
            }
        }

        if (string.IsNullOrWhiteSpace (logFilePath))
        {
            // Without a -logFile argument, Player.log under persistentDataPath is assumed.
            return "file:///" + Application.persistentDataPath + "/Player.log";
        }
            
        // A relative "../" path is resolved against Application.dataPath.
        if (logFilePath.StartsWith ("../") || logFilePath.StartsWith ("..\\"))
        {
            return "file:///" + Application.dataPath + "/../" + logFilePath;
        }
        
        return "file:///" + logFilePath;
    }

    private void ReadLogToFindPort(string logText)
    {
        using (StringReader sr = new StringReader(logText))
        {
            // port number is likely to be on the first or second line, so no need to read the whole file
            int lineNum = 0;
            // Only the first 30 lines are scanned, and it stops at the first matching line.
            for (string line = sr.ReadLine(); line != null && lineNum < LogLinesToSearch; line = sr.ReadLine())
            {
                lineNum++;

                if (!line.StartsWith(MessageStart))
                {
                    continue;
                }

                TryParsePort(line);
                break;
            }
        }
    }

    private static void TryParsePort(string line)
    {
        // The text after the prefix is parsed. int.TryParse accepts leading and trailing spaces,
        // so " 56000" becomes 56000.
        var portString = line.Substring(MessageStart.Length);
        int port;
        if (Int32.TryParse(portString, out port))
        {
            StandaloneEditPlayerTitle.Instance.SetValue("debugger", port.ToString());
        }
        else
        {
            Debug.LogError("Failed to parse port from string: " + portString);
        }
    }
}
