/*
 * An emote item definition. It holds a typed addressable animation clip, an animator state ID, a
 * looping flag, and audio event and bank names. Equipping always fills the top emote slot. The
 * constants name four slot indices clockwise from top, and TotalSlots gives their count.
 */
using FG.Common;
using FG.Common.Loadables;
using Rennelor.Pooling;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Object = UnityEngine.Object;

[CreateAssetMenu(fileName = "EmoteOption", menuName = "Fall Guys/EditorEmoteOption", order = 1)]
public class EmotesOption : ItemDefinitionSO
{
    /// <summary>
    /// A typed reference, so only AnimationClip assets can be assigned to AnimationClipLoadable.
    /// </summary>
    [System.Serializable]
    public class AssetReferenceAnimationClip : AssetReferenceT<AnimationClip>
    {
        public AssetReferenceAnimationClip(string guid) : base(guid) { }
    }
    public bool IsLooping = false;

    public AssetReferenceAnimationClip AnimationClipLoadable = default;
    public int AnimatorStateId = default;

    [AudioEvent] public string AudioEvent = default;
    [AudioBank] public string AudioBank = default;

    public override string CMSGroupID => "cosmetics_emotes";
    public override bool IsEquippable => true;
    public override ItemType ItemType => ItemType.Emote;

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        // Only the top slot is written here; the right, bottom and left slots are never set by
        // this method.
        selections.EmoteTopOption = this;
        return true;
    }

    public const int TopIndex = 0;
    public const int RightIndex = 1;
    public const int BottomIndex = 2;
    public const int LeftIndex = 3;
    public const int TotalSlots = 4;
}
