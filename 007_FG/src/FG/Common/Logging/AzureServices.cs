using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace FG.Common.Logging
{
	internal static class AzureServices
	{
		private static string _storageKey;

		private const string ClientStorageAccount = "examplestore";
		private const string ClientContainerPrefix = "clientlogs";
		private const string ServerStorageAccount = "examplestore";
		private const string ServerContainerPrefix = "serverlogs";

		private static string GetStorageKey()
		{
			if (_storageKey.IsNullOrEmpty())
			{
				if (Resources.Load("azure_storage_key") is TextAsset keyTextAsset)
					_storageKey = keyTextAsset.text.Trim();
			}

			return _storageKey;
		}

		/// <summary>
		/// Uploads a generic blob to an Azure storage account. There's no official SDK for .NET CoreCLR / Mono
		/// available, so we currently manually build the request. The Azure Files SMB 3.0 protocol may also
		/// be used in the future instead.
		/// </summary>
		/// <param name="processRole">The role of the process</param>
		/// <param name="fileName">The file name on the server</param>
		/// <param name="fileContent">The content that needs to be uploaded</param>
		/// <param name="remoteDirName">The server's directory</param>
		/// <returns>True if uploaded successfully, false if there was an error</returns>
		public static async Task<bool> UploadContentToAzure(ProcessRole processRole, string fileName, string fileContent, string remoteDirName, LogTags logTags)
		{
			string storageKey = GetStorageKey();
			string storageAccountName = processRole == ProcessRole.Client ? ClientStorageAccount : ServerStorageAccount;
			string containerNamePrefix = processRole == ProcessRole.Client ? ClientContainerPrefix : ServerContainerPrefix;
			string remoteContainerName = $"{containerNamePrefix}/{DateTime.UtcNow.Date:yyyy-M-d}/{remoteDirName}";

			string requestMethod = "PUT";
			int contentLength = Encoding.UTF8.GetByteCount(fileContent);

			string uri = "https://" + storageAccountName + ".blob.core.windows.net/" + remoteContainerName + "/" + fileName + storageKey;
			string dateInRfc1123Format = DateTime.UtcNow.ToString("R");

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.Method = requestMethod;
			request.ContentType = "text/plain; charset=UTF-8";
			request.ContentLength = contentLength;
			request.Headers.Add("x-ms-version", "2020-10-02");
			request.Headers.Add("x-ms-date", dateInRfc1123Format);
			request.Headers.Add("x-ms-blob-type", "BlockBlob");

			if (!logTags.IsEmpty())
			{
				request.Headers.Add("x-ms-tags", logTags.GetTagsAsQueryEncodedString());
			}

			using (Stream requestStream = request.GetRequestStream())
				await requestStream.WriteAsync(Encoding.UTF8.GetBytes(fileContent), 0, contentLength);

			using (HttpWebResponse resp = (HttpWebResponse)request.GetResponse())
				Console.WriteLine(resp.StatusCode.ToString());

			return true;
		}

		/// <summary>
		/// Uploads a log file from a multiplayer session to Azure storage.
		/// More specific to FG client multiplayer than UploadContentToAzure, which is more generic.
		/// </summary>
		/// <param name="role">The role of the process</param>
		/// <param name="playerName">The player name</param>
		/// <param name="consoleLogPath">The path to the console log file</param>
		/// <param name="metaTitle">The metaTitle</param>
		/// <param name="useMarker">Use the "NewSession" marker?</param>
		/// <returns>True if uploaded correctly, false if there was an error</returns>
		public static async Task<bool> UploadLogToAzureAsync(ProcessRole role, string playerName, string consoleLogPath, string metaTitle, bool useMarker, LogTags logTags)
		{
			string buildTypeTag; // R for release, D for debug build

#if UNITY_EDITOR || UNITY_GAMECORE_SCARLETT || DEVELOPMENT_BUILD
			{
				buildTypeTag = "D";
			}
#else
			{
				buildTypeTag = "R";
			}
#endif
			string newLogName = $"{buildTypeTag}FallGuys_{role}_{metaTitle.Trim()}_{DateTime.UtcNow:yyyy-MM-dd_THH-mm-ss}.log";

			// Allow other processes to open and close the file. Essential, as we're trying to open a file that's already open
			// for write on the same process.
			using (FileStream logFile = new FileStream(consoleLogPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
			using (StreamReader logReader = new StreamReader(logFile))
			{
				try
				{
					string[] log = (await logReader.ReadToEndAsync()).Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

					if(useMarker)
						log = log.Reverse().TakeWhile(line => !line.Contains("[Marker-NewSession]")).Reverse().ToArray();

					await UploadContentToAzure(role, newLogName, string.Join(Environment.NewLine, log), playerName, logTags);
					Debug.LogFormat("[AzureServices] Log file uploaded for player as filename '{0}'", newLogName);
				}
				catch (Exception e)
				{
					Debug.LogWarning("[AzureServices] Exception handled while trying to upload log: " + e.Message);
					return false;
				}

			}

			return true;
		}
	}
}
