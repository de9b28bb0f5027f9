/*
 * Serializable debug connection settings: server address and port, matchmaking environment and
 * entry code. LoadDebugSettings reads saved prefs and fills defaults. It takes the environment
 * from prefs or, if none is saved, from the client config. Command-line flags then override the
 * values, and finally EnvironmentChoiceLoadedEvent is announced. SaveDebugSettings writes the
 * address, port and environment back to prefs.
 */
using System;
using UnityEngine;
using MIVAREX.Utility;

namespace BrisaRa
{
    [Serializable]
	public class ServerSettings
	{
        public const string HostArgumentName = "-host";
        //Debug settings
        public string ServerAddress;
        public int ServerPort;

        public FG.Common.MatchmakingEnvironment MatchmakingEnv;
        public string MatchmakingEnvironmentProfile = null;

        public string MatchmakingEntryCode;

        public const string LocalServerAddress = "localhost";

        [Space]
        [DefaultToFirstInstance(typeof(ClientConfig))]
        [SerializeField]
        private ClientConfig clientConfig;

        public void LoadDebugSettings()
        {
            // A missing address loads as null and is then normalized to an empty string, so
            // callers never see null.
            ServerAddress = PlayerPrefsSerializer.Load(Keys.Prefs.DebugServerSettings_LastServerAddress, (string)null);
            ServerPort = PlayerPrefsSerializer.Load(Keys.Prefs.DebugServerSettings_LastServerPort, 0);

            if (ServerAddress == null)
            {
                ServerAddress = "";
            }

            // A stored port of 0 counts as unset; a fixed default is used and written back
            // straight away.
            if (ServerPort == 0)
            {
                ServerPort = 15099;
                PlayerPrefsSerializer.Set(Keys.Prefs.DebugServerSettings_LastServerPort, ServerPort, true);
            }

            //Environment loading/checking logic ---------------
            if(HasSavedEnvironment())
            {
                // If loading throws ArgumentException, the error is logged and MatchmakingEnv
                // keeps whatever value it already held.
                try
                {
                    MatchmakingEnv = (FG.Common.MatchmakingEnvironment) PlayerPrefsSerializer.Load<int>(Keys.Prefs.Core_LastMatchmakingEnvironment, 0);
                }
                catch (System.ArgumentException)
                {
                    Debug.LogError("Matchmaking Environment Error: Loaded env is not a valid mathmaking environment");
                }
            } 
            else
            {
                MatchmakingEnv = clientConfig.defaultMatchEnvironment;
            }

            string[] commandLineArgs = Environment.GetCommandLineArgs();
            // The loop stops one short of the end so that every flag has a following value. A
            // later repeat of the same flag wins. For example, "-port abc" fails TryParse and
            // leaves the port unchanged.
            for (int i = 0; i < commandLineArgs.Length - 1; ++i)
            {
                if (commandLineArgs[i] == HostArgumentName)
                {
                    ServerAddress = commandLineArgs[i + 1];
                }
                else if (commandLineArgs[i] == "-port")
                {
                    int intResult;
                    if (Int32.TryParse(commandLineArgs[i + 1], out intResult))
                    {
                        ServerPort = intResult;
                    }
                }
                else if (commandLineArgs[i] == "-matchmakingcode")
                {
                    MatchmakingEntryCode = commandLineArgs[i + 1];
                }
            }

            // Broadcast last, so listeners see the final values after the command-line overrides.
            Events.Broadcaster.Instance.Broadcast(new EnvironmentChoiceLoadedEvent());
        }

        public void SaveDebugSettings()
        {
            UnityEngine.Debug.Log("Saving player profile debug settings");

            PlayerPrefsSerializer.Set(Keys.Prefs.DebugServerSettings_LastServerAddress, ServerAddress);
            PlayerPrefsSerializer.Set(Keys.Prefs.DebugServerSettings_LastServerPort, ServerPort);
            PlayerPrefsSerializer.Set(Keys.Prefs.Core_LastMatchmakingEnvironment, MatchmakingEnv, true);
        }

        /// <summary>
        /// Checks only that the key exists, not that its stored value is valid.
        /// </summary>
        public static bool HasSavedEnvironment()
        {
            return PlayerPrefsWrapper.HasKey(Keys.Get(Keys.Prefs.Core_LastMatchmakingEnvironment));
        }
    }
}
