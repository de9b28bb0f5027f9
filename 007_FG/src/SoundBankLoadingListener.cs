/*
 * Reference-counts FMOD sound banks requested through broadcast events, so a bank is loaded on its
 * first request and unloaded only when its last request is released. Awake registers the load,
 * unload and reinitialize handlers, and OnDestroy deregisters them. Each logical bank maps to two
 * FMOD banks: its name plus ".assets", and a speaker-mode variant chosen by ActualSoundBankName.
 */
using System.Collections.Generic;
using FG.Common.Audio;
using FG.Common.Utils;
using UnityEngine;

public class SoundBankLoadingListener : MonoBehaviour
{
    private const string kAssetsSuffix = ".assets";

    private readonly Dictionary<string, int> _currentBankReferences = new Dictionary<string, int>();

    private void Awake()
    {
        Events.Broadcaster.Instance.Register<ReinitializeSoundSystemEvent>(Reinitialize);
        Events.Broadcaster.Instance.Register<FMODUnity.LoadSoundBanksEvent>(LoadBanks);
        Events.Broadcaster.Instance.Register<FMODUnity.UnloadSoundBanksEvent>(UnloadBanks);
    }

    /// <summary>
    /// Forgets all counts without unloading anything, so afterwards every bank is treated as
    /// unloaded and its next request loads it again.
    /// </summary>
    public void Reinitialize(ReinitializeSoundSystemEvent evt)
    {
        _currentBankReferences.Clear();
    }

    private void LoadBanks(FMODUnity.LoadSoundBanksEvent evt)
    {
        for (int cnt = 0; cnt < evt.BanksToLoad.Length; cnt++)
        {
            // A null entry ends the whole batch, not just that entry, so banks after it are
            // neither loaded nor counted.
            if (evt.BanksToLoad[cnt] == null)
                return;

            try
            {
                // Only the first reference loads. If either LoadBank throws, the count is not
                // increased, so a later request tries the load again.
                if (GetBankReferenceCount(evt.BanksToLoad[cnt]) == 0)
                {
                    FMODUnity.RuntimeManager.LoadBank(evt.BanksToLoad[cnt] + kAssetsSuffix, evt.PreloadSamples);
                    FMODUnity.RuntimeManager.LoadBank(ActualSoundBankName(evt.BanksToLoad[cnt]), evt.PreloadSamples);
                }

                ModifyBankReferenceCount(evt.BanksToLoad[cnt], 1);
            }
            catch (FMODUnity.BankLoadException e)
            {
                string e_ = e.Message;
                string eO;
                PiiObfuscator.Instance.TryObfuscateString(e_, out eO);
                Debug.LogError(eO);
            }
        }
    }

    private int GetBankReferenceCount(string soundbank)
    {
        return _currentBankReferences.TryGetValue(soundbank, out var result) ? result : 0;
    }

    private void ModifyBankReferenceCount(string soundbank, int increment)
    {
        if (increment > 0)
        {
            if (!_currentBankReferences.ContainsKey(soundbank))
            {
                _currentBankReferences.Add(soundbank, increment);
            }
            else
            {
                _currentBankReferences[soundbank] += increment;
            }
        }
        else if (increment < 0)
        {
            // Decrements on unknown banks are ignored, and an entry is removed once it reaches
            // zero, so counts do not go below zero through this path.
            if (_currentBankReferences.ContainsKey(soundbank))
            {
                _currentBankReferences[soundbank] += increment;
                if (_currentBankReferences[soundbank] == 0)
                {
                    _currentBankReferences.Remove(soundbank);
                }
            }
        }
    }

    private void UnloadBanks(FMODUnity.UnloadSoundBanksEvent evt)
    {
        for (int cnt = 0; cnt < evt.BanksToUnload.Length; cnt++)
        {
            if (evt.BanksToUnload[cnt] == null)
                return;

            ModifyBankReferenceCount(evt.BanksToUnload[cnt], -1);
            // A bank that was never counted also reads zero here, so UnloadBank is still called on
            // both of its names.
            if (GetBankReferenceCount(evt.BanksToUnload[cnt]) == 0)
            {
                FMODUnity.RuntimeManager.UnloadBank(evt.BanksToUnload[cnt] + kAssetsSuffix);
                FMODUnity.RuntimeManager.UnloadBank(ActualSoundBankName(evt.BanksToUnload[cnt]));
            }
        }
    }

    private void OnDestroy()
    {
        Events.Broadcaster.Instance.Deregister<ReinitializeSoundSystemEvent>(Reinitialize);
        Events.Broadcaster.Instance.Deregister<FMODUnity.LoadSoundBanksEvent>(LoadBanks);
        Events.Broadcaster.Instance.Deregister<FMODUnity.UnloadSoundBanksEvent>(UnloadBanks);
    }

    private string ActualSoundBankName(string soundBankName)
    {
        // Mono, 5.1 and 7.1 (including 7.1.4) map to a subfolder prefix, so bank "Music" becomes
        // "7_1/Music" under 7.1; any other mode, such as stereo, uses the bare name.
        string speakerMode = string.Empty;
        switch (AudioManager.SpeakerMode)
        {
            case FMOD.SPEAKERMODE.MONO:
                speakerMode = "mono/";
                break;
            case FMOD.SPEAKERMODE._7POINT1:
            case FMOD.SPEAKERMODE._7POINT1POINT4:
                speakerMode = "7_1/";
                break;
            case FMOD.SPEAKERMODE._5POINT1:
                speakerMode = "5_1/";
                break;
        }

        return string.IsNullOrEmpty(speakerMode) ? soundBankName : speakerMode + soundBankName;
    }
}
