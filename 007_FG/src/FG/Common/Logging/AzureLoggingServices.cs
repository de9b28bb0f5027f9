/*
 * Gate in front of the upload service: both methods return false without uploading while
 * DisableAzure is set. UploadLogToAzure also requires a player name and sends the Unity console
 * log file with the given title and tags. On success it deletes the kNotUploadedLogFileYet key
 * through PlayerPrefsWrapper. UploadFileToAzure passes the in-memory content and remote directory
 * straight through.
 */
using MIVAREX.Utility;
using System.Threading.Tasks;
using UnityEngine;

namespace FG.Common.Logging
{
    public class AzureLoggingServices
    {
        public const string NewSessionMarker = "[Marker-NewSession]";
        public const string kNotUploadedLogFileYet = "NotUploadedLogFileYet";
        public static bool DisableAzure;

        public static async Task<bool> UploadLogToAzure(ProcessRole role, string playerName, LogTags logTags, string metaTitle = "", bool useMarker = false)
        {
            if (DisableAzure)
            {
                return false;
            }
            
            if (string.IsNullOrEmpty(playerName))
            {
                GDbg.DebugLogWarning("[AzureLoggingServices] Couldn't upload log to Azure as there was no player name to associate it with.");
                return false;
            }

            GDbg.DebugLog("[AzureLoggingServices] Uploading log to Azure");
            string meta = metaTitle;
            string localLogLocation = Application.consoleLogPath;
            // The upload is awaited, so the key below is cleared only after the service reports
            // success.
            bool result = await AzureServices.UploadLogToAzureAsync(role, playerName, localLogLocation, meta, useMarker, logTags);

            if (result)
            {
                PlayerPrefsWrapper.DeleteKey(kNotUploadedLogFileYet);
            }

            return result;
        }

        public static async Task<bool> UploadFileToAzure(ProcessRole processRole, string fileName, string fileContent, string remoteDirName, LogTags logTags)
        {
            if (DisableAzure)
            {
                return false;
            }
            
            GDbg.DebugLog("[AzureLoggingServices] Uploading file to Azure");
            return await AzureServices.UploadContentToAzure(processRole, fileName, fileContent, remoteDirName, logTags);
        }
    }
}
