/*
 * Holds the arena's scoreable buttons and its tuning values for lit buttons, and sends the first
 * target button indices over the network. NetSerialise writes the count and then each index as
 * packed unsigned ints. NetDeserialise reads them back in that order and passes them to
 * SetFirstTargets, which stores the array and activates each referenced button. After one
 * successful read, later reads are ignored except on a combo server.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

public class ButtonBasherArenaManager : GameSystem, INetworkedSerialisableComponent
{
    [SerializeField] ScoredButton[] _scoreableButtons;
    [SerializeField] float _litButtonsPerPlayerMultiplier = 1f;
    [SerializeField] int _minLitButtons = 1;
    [SerializeField] int _maxLitButtons = 99;
    [SerializeField] int _numPointsBeforeButtonScorableAgain = 2;
    
    bool _hasDeserialized = false;
    int[] _targetArray;

    public ScoredButton[] ScoreableButtons => _scoreableButtons;
    public float LitButtonsPerPlayerMultiplier => _litButtonsPerPlayerMultiplier;
    public int MinLitButtons => _minLitButtons;
    public int MaxLitButtons => _maxLitButtons;
    public int NumPointsBeforeButtonScorableAgain => _numPointsBeforeButtonScorableAgain;

    public NASType ComponentType => NASType.LevelManager;

    public void NetSerialise(NetworkWriter writer)
    {
        // _targetArray must already be set by SetFirstTargets, since its Length is read here, and
        // this write order must match the read order in NetDeserialise.
        writer.WritePackedUInt32((uint)_targetArray.Length);
        
        foreach (var index in _targetArray)
        {
            writer.WritePackedUInt32((uint) index);
        }
    }

    public void NetDeserialise(NetworkReader reader)
    {
        if (_hasDeserialized && !GameState.IsComboServer) // combo server doesn't need to deserialise again
        {
            return;
        }

        var packedLength = reader.ReadPackedUInt32();
        // Every packed index takes at least one byte, so the count can't exceed what is left to read.
        if (packedLength > reader.Length - reader.Position)
        {
            // On an oversized count the rest of the data is left unread and no targets are set.
            return;
        }

        var length = (int) packedLength;
        var targets = new int[length];
        
        for (int i = 0; i < length; i++)
        {
            // A packed value above int.MaxValue becomes negative after the cast, so SetNewTarget
            // drops it.
            targets[i] = (int) reader.ReadPackedUInt32();
        }
        
        SetFirstTargets(targets);
        _hasDeserialized = true;
    }

    public void SetFirstTargets(int[] targetArray)
    {
        _targetArray = targetArray;
        foreach (var i in _targetArray)
        {
            SetNewTarget(i);
        }
    }

    public void SetNewTarget(int idx)
    {
        // Out-of-range indices are ignored rather than throwing, e.g. index 5 with four buttons.
        if (_scoreableButtons == null || idx < 0 || idx >= _scoreableButtons.Length)
        {
            return;
        }

        _scoreableButtons[idx].SetAsActiveTarget(0);
    }
}
