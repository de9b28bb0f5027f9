/// <summary>
/// Declares the contracts that level editor objects implement to take part in editor features:
/// drawable surfaces that resize meshes and colliders, reading and writing object data through
/// UGCObjectDataSchema, sequence timing, compound move and rotation patterns, style parameters,
/// animation control, menu ordering, radial input and rulebook focus. It also holds two pattern
/// enums. Only signatures are declared here.
/// </summary>
public interface ILevelEditorDrawableSurface
{
    void Initialize(LevelEditorPlaceableObject lepo);
    void UpdateSharedMeshbounds(UnityEngine.Vector3 newSize);
    void OnObjectTilted(LevelEditorPlaceableObject lepo, UnityEngine.Vector3 shaderScale);
    void ScaleSecondaryColliders(UnityEngine.Vector3 newSize, UnityEngine.Vector3 shaderScale);
    float GetTopMagnetismOffset();
    void SetUnseparatedSize(UnityEngine.Vector3 unseparatedSize);
    bool ComponentsValid();
}

public interface IReadWriteNodeInterface
{
    /// <summary>
    /// Read and Write take the same schema type, so one implementer handles both directions.
    /// </summary>
    void Read(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema);
    void Write(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema);
}

public interface IReadWriteFilletableInterface
{
    void ReadFillets(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema);
}

public interface IParameterAccelerationNode
{
    bool CanAccelerate();
    float GetCooldownModifier();
}

public interface ISequenceTimeResponder
{
    void SetTime(float time, int sequenceIndex);
}

public interface ICompoundMovePatternResponder
{
    void SetMoveOffset(float offset, bool isRandom);
}

public interface ICompoundMovePatternRotator
{
    void SetInvertedRotation(bool isInverted);
    void SetRotationOffset(float offset); 
    /// <summary>
    /// Overload that takes an index alongside the offset, next to the single-offset form above.
    /// </summary>
    void SetRotationOffset(float indexOffset, int index);
    void SetRandomSetup(bool isRandomSetup);
}

public interface ISwapChildrenParameterResponder
{
    void OnSwap(bool isEnabled);
}

public interface HandleStyleParameter
{
    void SetParameterValue(LevelEditorStyleParameter.StyleSetting value);
}

public interface IAnimatingObject
{
    bool ShouldStopAnimating();
    void EnableAnimations(bool enabled);
}

public interface IOrderableMenuItem
{
    string ID { get; }
    int MenuPriority { get; }
    FG.Common.Fraggle.FraggleCommonManager.CarouselItemData CarouselItemData { get; }
}

public interface IRadialInputControllerOption
{
    void OnRadialSelect();
    void OnRadialSubmit();
    void DeselectAll();
}

public interface IRulebookNodeFlow
{
    void OnGainFocus();
    void OnLoseFocus();
}

/// <summary>
/// Has the same four names in the same order as CompoundMovePattern, so both enums map their names
/// to 0 through 3.
/// </summary>
public enum CompoundDelayPatternEnum
{
    Random,
    Synchronized,
    Alternating,
    Wave
}

public enum CompoundMovePattern
{
    Random,
    Synchronized,
    Alternating,
    Wave
}
