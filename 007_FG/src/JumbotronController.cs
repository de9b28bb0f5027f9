using System;
using System.Collections;
using Levels;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using TMPro;
using UnityEngine;

public class JumbotronController : UniqueSceneIdFGBehaviour
{
    [SerializeField] private TextMeshPro              _screenText;
    [SerializeField] private GameObject               _screenImage;
    [SerializeField] private TextureUVImageRenderer   _textureUvImageRenderer;
    [SerializeField] private IntToDigitalTimeStringDataAdapter _countdownAdapter;

    private int _lastCountdownShown = 0;
    
    private Coroutine _countdownRoutine = null;
    
    public enum JumbotronDisplayMode
    {
        Default,
        Countdown,
        Image,
        Text,
    }

    public class JumbotronClientUpdateEvent : Events.IEvent
    {
        public JumbotronDisplayNetworkData Data;
        
        public JumbotronClientUpdateEvent(JumbotronDisplayNetworkData data)
        {
            Data = data;
        }
    }

    private void Awake()
    {   
        _screenText.alpha = 0f;
        Events.Broadcaster.Instance.Register<JumbotronClientUpdateEvent>(HandleJumbotronClientUpdateEvent);
    }
    
    private void OnDestroy() {
        Events.Broadcaster.Instance.Deregister<JumbotronClientUpdateEvent>(HandleJumbotronClientUpdateEvent);
    }

    private static bool _audioPlayedThisFrame;
    
    private void Update()
    {
        _audioPlayedThisFrame = false;
    }
    
    private void HandleJumbotronClientUpdateEvent(JumbotronClientUpdateEvent evt)
    {
        JumbotronDisplayNetworkData data = evt.Data;
        if (GameState.IsGameServer)
            return; 

        if (uniqueId.Equals((uint)data.HashId))
        {
            SetDisplayModeVisuals(data);
        }
    }

    public void SetDisplayMode(JumbotronDisplayMode mode)
    {
        JumbotronDisplayNetworkData data = new JumbotronDisplayNetworkData((int)uniqueId, mode);
        SetDisplayMode(data);
    }

    private void SetDisplayMode(JumbotronDisplayNetworkData data)
    {
        SetDisplayModeVisuals(data);
        if (GameState.IsGameServer)
        {
            GameStateServerActioner.SetJumbotronDisplay(data);
        }
    }
    
    private void SetDisplayModeVisuals(JumbotronDisplayNetworkData data)
    {
        if (_countdownRoutine != null)
        {
            StopCoroutine(_countdownRoutine);
            _countdownRoutine = null;
        }
        
        switch (data.DisplayMode)
        {
            case JumbotronDisplayMode.Default:
                SetScreenText(0f, false);
                break;
            case JumbotronDisplayMode.Countdown:
                SetScreenText(1f, false);
                _countdownRoutine = StartCoroutine(StartCountdown(data.CountdownSimulationTimeEnd));
                break;
            case JumbotronDisplayMode.Image:
                SetScreenText(0f, true);
#if FMOD_ENABLED
                if (!_audioPlayedThisFrame)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchFallFruitSelected);
                }
#endif
                break;
            case JumbotronDisplayMode.Text:
                SetScreenText(1f, false, data.DisplayText);
                break;
        }
    }

    private void SetScreenText(float textAlpha, bool isImageActive, string textString = null)
    {
        _screenText.alpha = textAlpha;
        _screenImage.SetActive(isImageActive);
        if (textString != null)
        {
            _screenText.text = textString;
        }
    }

    public void ShowText(string text)
    {
        JumbotronDisplayNetworkData data = new JumbotronDisplayNetworkData((int)uniqueId, JumbotronDisplayMode.Text, 0, 0, text);
        SetDisplayMode(data);
    }

    public void ShowCountdown(float countdownDuration)
    {
        float countdownEndTime = GameState.SimulationTime + countdownDuration;
        JumbotronDisplayNetworkData data = new JumbotronDisplayNetworkData((int)uniqueId, JumbotronDisplayMode.Countdown, countdownEndTime, countdownDuration);
        SetDisplayMode(data);
    }

    private IEnumerator StartCountdown(float countdownEndSimulationTime)
    {
        while (GameState.SimulationTime < countdownEndSimulationTime)
        {
            var countdown = (int) (countdownEndSimulationTime - GameState.SimulationTime);

            if (countdown != _lastCountdownShown)
            {
                _lastCountdownShown = countdown;
                if (!_audioPlayedThisFrame)
                {
                    PlayCountDownSound(countdown);
                }

                _screenText.text = _countdownAdapter == null
                    ? countdown.ToString()
                    : _countdownAdapter.AdaptValueGeneric(countdown);
            }
            
            yield return null;
        }

        _countdownRoutine = null;
    }

    [System.Diagnostics.Conditional("FMOD_ENABLED")]
    private void PlayCountDownSound(int countdown)
    {
        string soundPath = null;
        switch (countdown)
        {
            case 5:
                soundPath = AudioManager.EventMasterData.MatchStartCountdownFive;
                break;
            case 4:
                soundPath = AudioManager.EventMasterData.MatchStartCountdownFour;
                break;
            case 3:
                soundPath = AudioManager.EventMasterData.MatchStartCountdownThree;
                break;
            case 2:
                soundPath = AudioManager.EventMasterData.MatchStartCountdownTwo;
                break;
            case 1:
                soundPath = AudioManager.EventMasterData.MatchStartCountdownOne;
                break;
            case 0:
                soundPath = AudioManager.EventMasterData.MatchFallFirstCountdownEnds;
                break;
        }

        if (!string.IsNullOrEmpty(soundPath))
        {
            _audioPlayedThisFrame = true;
            AudioManager.PlayOneShot(soundPath);
        }
    }

    public void SetScreenSprite(TextureUVImageData image)
    {
        _textureUvImageRenderer.SetImage(image);
    }
}

public struct JumbotronDisplayNetworkData : IGenericNetworkMessageData
{
    public int HashId;
    public JumbotronController.JumbotronDisplayMode DisplayMode;
    public float CountdownSimulationTimeEnd;
    public float ExpectedCountdownDuration;
    public string DisplayText;

    public void PackageData(FG.Common.Messages.GameMessageServerEventGeneric message) 
    {
        message.Type = FG.Common.Messages.GameMessageServerEventGeneric.EventType.JumbotronDisplay;
        message.Data.IntParam1   = HashId;
        message.Data.IntParam2   = (int)DisplayMode;
        message.Data.FloatParam1 = CountdownSimulationTimeEnd;
        message.Data.FloatParam2 = ExpectedCountdownDuration;
        message.Data.StrParam1   = DisplayText;
    }

    public JumbotronDisplayNetworkData(FG.Common.Messages.GameMessageServerEventGeneric message)
    {
        HashId                  = message.Data.IntParam1;
        DisplayMode             = (JumbotronController.JumbotronDisplayMode)message.Data.IntParam2;
        CountdownSimulationTimeEnd   = message.Data.FloatParam1;
        ExpectedCountdownDuration = message.Data.FloatParam2;
        DisplayText             = message.Data.StrParam1;
    }

    public JumbotronDisplayNetworkData(int hashId, JumbotronController.JumbotronDisplayMode displayMode, float countdownSimulationTimeEnd = 0f, float expectedCountdownDuration = 0f, string displayText = "")
    {
        HashId = hashId;
        DisplayMode = displayMode;
        CountdownSimulationTimeEnd = countdownSimulationTimeEnd;
        ExpectedCountdownDuration = expectedCountdownDuration;
        DisplayText = displayText;
    }
}
