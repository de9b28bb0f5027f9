using System;
using EasyAntiCheat.Client.Hydra;
using EasyAntiCheat.Client;
using UniRx;
using FG.Common;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Handles communication between Fall Guys and Easy Anti-Cheat's services and allows gameplay online.
/// EasyAntiCheat(EAC) has a watchdog thread which polls the client.
/// This has to communicate through a secure channel directly to game server. 
/// Currently, this solution uses GameMessageEACClient & GameMessageEACServer to communicate within the game's own channel.
/// </summary>
public class EACClientService : IAntiCheatClientService
{
    /// <summary>
    /// The interval used is this value divided by 100, so 10.0 gives a flush every 0.1 seconds,
    /// about ten times a second.
    /// </summary>
    private const float SendMessagesToServerFrequency = 10.0f;      // Poll messages from EAC and send them to game server

    private bool _connectedToGameServer;

    private bool _isVerbose = false;
  
    private IDisposable _pollStatusDisposable;
    private IDisposable _sendMessagesToGameServerDisposable;

    public event Action<bool> OnAllowOnlinePlayChanged;

    public bool AllowOnlinePlay { get; private set; }
    public bool LoadingModule { get; private set; }
    public AntiCheatError ErrorMessage { get; private set; } = AntiCheatError.None;

    /// <summary>
    /// Starts with online play disallowed so that nothing can join a server before the anti-cheat
    /// module has loaded and reported success.
    /// </summary>
    public EACClientService()
    {
        LoadingModule = false;
        SetAllowOnlinePlay(false, "anticheat_not_initialized", true);
    }

    public void Init()
    {
        _isVerbose = Debug.isDebugBuild;
        Debug.Log($"[EAC Client] Initialize => IsVerbose: { _isVerbose }");

        // If the runtime is not active the application quits, but subscriptions are still
        // registered below because execution continues past the quit request.
        if (Runtime.IsActive())
        {
            Debug.Log("[EAC Client] Initializing...");
            LoadingModule = true;
            SetAllowOnlinePlay(false, "anticheat_initializing", true);

            // The load result arrives later through OnEACRuntimeLoadCompleted, which clears
            // LoadingModule and decides AllowOnlinePlay.
            Runtime.Initialize(OnEACRuntimeStateChanged, OnEACRuntimeLoadCompleted, OnEACRuntimeProgress);
        }
        else
        {
            Debug.LogError("[EAC Client] Runtime is not initialized...");
            Application.Quit();
        }

        RegisterEventsAndSubscriptions();
    }

    /// <summary>
    /// Releases the runtime before dropping the subscriptions, so a poll or send tick can still
    /// fire in between and must tolerate an uninitialized runtime.
    /// </summary>
    public void Shutdown()
    {
        Debug.Log("[EAC Client] Shutdown");
        Runtime.Release();
        UnregisterEventsAndSubscriptions();
    }

    private void RegisterEventsAndSubscriptions()
    {
        _pollStatusDisposable = MainThreadDispatcher.UpdateAsObservable().Subscribe(_ => PollStatus());
        // UniRx Interval ticks on a thread-pool timer, not the main thread, so
        // SendMessagesToGameServer may run off the Unity main thread.
        _sendMessagesToGameServerDisposable = Observable.Interval(TimeSpan.FromSeconds(SendMessagesToServerFrequency / 100.0f)).Subscribe(_ => SendMessagesToGameServer());

        // These static events hold a reference to this instance until
        // UnregisterEventsAndSubscriptions removes them, so Shutdown must be called to avoid
        // duplicate handlers on a later Init.
        CGMDespatcher.m_onDisconnection += OnDisconnectFromGameServer;
        CGMDespatcher.m_onGameServerEACMessage += OnGameServerEACMessage;
    }

    private void UnregisterEventsAndSubscriptions()
    {
        DisposeAndSetNull(ref _pollStatusDisposable);
        DisposeAndSetNull(ref _sendMessagesToGameServerDisposable);
        
        CGMDespatcher.m_onDisconnection -= OnDisconnectFromGameServer;
        CGMDespatcher.m_onGameServerEACMessage -= OnGameServerEACMessage;
    }

    /// <summary>
    /// Safe to call repeatedly; a null field is left untouched, so Shutdown may run twice without
    /// throwing.
    /// </summary>
    private void DisposeAndSetNull(ref IDisposable disposable)
    {
        if (null != disposable)
        {
            disposable.Dispose();
            disposable = null;
        }
    }

    /// <summary>
    /// Runs every frame; skipping when not initialized covers both the loading period and a runtime
    /// the user disabled.
    /// </summary>
    private void PollStatus()
    {
        // Check if the client user has disabled the anti-cheat,
        if (!Runtime.Initialized)
        {
            return;
        }

        Runtime.PollStatus();
    }

    /// <summary>
    /// Send messages/logs to server
    /// </summary>
    private void SendMessagesToGameServer()
    {
        // Check if the client user has disabled the anti-cheat,
        if(!Runtime.Initialized || !_connectedToGameServer)
        {
            return;
        }

        // Send all pending EAC messages to server
        while (Runtime.PopNetworkMessage(out byte[] data, out int length))
        {
            SendMessageToServer(data, length);
        }
    }

    private static void OnEACRuntimeProgress(System.Object sender, LoadProgressEventArgs args)
    {
    }
    
    private void OnEACRuntimeLoadCompleted(System.Object sender, EasyAntiCheat.Client.LoadCompletedEventArgs args)
    {
        LoadingModule = false;
        SetAllowOnlinePlay(args.Status == LoadResult.Success, args.Message);
        Debug.Log($"[EAC Client] Load completed: {(args.Status == LoadResult.Success)}");
    }

    private void OnEACRuntimeStateChanged(System.Object sender, StateChangedEventArgs args)
    {
        Debug.Log($"[EAC Client] Client state change: type: {args.Type}");
        switch (args.Type)
        {
            case StateChangeType.ClientShutdown:
                SetAllowOnlinePlay(false, args.Message);
                break;
        }
    }

    /// <summary>
    /// Resetting the runtime's connection state on both connect and disconnect keeps it from mixing
    /// message sequences across servers.
    /// </summary>
    public void OnConnectToGameServer()
    {
        Debug.Log($"[EAC Client] ConnectToGameServer");
        _connectedToGameServer = true;
        Runtime.ConnectionReset();
    }

    public void OnDisconnectFromGameServer()
    {
        Debug.Log($"[EAC Client] DisconnectFromGameServer");
        _connectedToGameServer = false;
        Runtime.ConnectionReset();
    }

    private void OnGameServerEACMessage(GameMessageEACServer message)
    {
        Runtime.PushNetworkMessage(message.buffer, message.bufferLength);
        VerboseLog($"[EAC Client] Received message from server: { message.bufferLength } bytes" );
    }

    private void SendMessageToServer(byte[] buffer, int bufferLength)
    {
        // The network manager can be absent during scene changes or startup; the message is
        // dropped in that case, not requeued.
        if (GlobalGameStateClient.Instance == null || GlobalGameStateClient.Instance.NetworkManager?.ConnectionToServer == null)
        {
            VerboseLogError($"[EAC Client] Connection to server doesn't exist!");
            return;
        }

        FG_NetworkManager networkManager = GlobalGameStateClient.Instance.NetworkManager;
        
        GameConnection connection = networkManager.ConnectionToServer;
        if (connection.IsConnected)
        {
            // forward the message to the server
            GameMessageEACClient message = GameMessageFactory.AllocateMessage<GameMessageEACClient>();
            message.SetBuffer(buffer, bufferLength);
            // Sent reliably because anti-cheat messages are not resent by this class once popped
            // from the runtime.
            GlobalGameStateClient.Instance.NetworkManager.SendMessageToServer(
                message, FG_NetworkManager.DeliveryType.Reliable);
            VerboseLog($"[EAC Client] Forward message to server: { bufferLength} bytes");
        }
        else
        {
            VerboseLogError("[EAC Client] Not connected to server");
        }
    }

    /// <summary>
    /// The error is updated on every call even when the status is unchanged, but listeners are only
    /// notified when the status actually flips.
    /// </summary>
    private void SetAllowOnlinePlay(bool status, string errorMessage = "", bool localise = false)
    {
        if (true == status)
        {
            ErrorMessage = AntiCheatError.None;
            Debug.Log($"[EAC Client] Allow online play: {status}");
        }
        else
        {
            ErrorMessage = new AntiCheatError(errorMessage, localise);
            Debug.Log($"[EAC Client] Allow online play: {status}");
        }

        if (status == AllowOnlinePlay)
        {
            return;
        }

        AllowOnlinePlay = status;
        OnAllowOnlinePlayChanged?.Invoke(status);
    }

    private void VerboseLog(object message)
    {
        if (!_isVerbose) return;
        Debug.Log(message);
    }

    private void VerboseLogError(object message)
    {
        if (!_isVerbose) return;
        Debug.LogError(message);
    }

    /// <summary>
    /// This is for an SDK version that will use this method to allow encrypting and decrypting packets that are travelling to/from the server.
    /// In this case, EAC's runtime interfaces with Platform Services.
    /// At the moment, EAC doesn't support encrypt/decrypt method and this is here for completeness.
    /// </summary>
    internal byte[] Decrypt(byte[] data)
    {
        System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        // This overwrites the input array in place with random bytes and returns the same array,
        // so the original contents are lost.
        System.Random rng = new System.Random();
        rng.NextBytes(data);

        stopWatch.Stop();

        CatapultAnalyticsClient.Performance.SpentTime.TrackEvent("EACDecrypt", stopWatch.ElapsedMilliseconds);
        return data;
    }

    /// <summary>
    /// This is for an SDK version that will use this method to allow encrypting and decrypting packets that are travelling to / from the server.
    /// In this case, EAC's runtime interfaces with Platform Services.
    /// At the moment, EAC doesn't support encrypt/decrypt method and this is here for completeness.
    /// </summary>
    internal byte[] Encrypt(byte[] data)
    {
        System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        System.Random rng = new System.Random();
        rng.NextBytes(data);

        stopWatch.Stop();

        CatapultAnalyticsClient.Performance.SpentTime.TrackEvent("EACEncrypt", stopWatch.ElapsedMilliseconds);
        return data;
    }
}
