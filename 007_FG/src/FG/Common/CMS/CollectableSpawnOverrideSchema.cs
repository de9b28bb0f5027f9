/*
 * CMS group "collectable_spawn_overrides" holding an optional image override reference and an
 * array of override rounds. Unlike CollectableSpawnSchema, its property setters are private and it
 * offers no round lookup.
 */
using UnityEngine;
using Rennelor.Tools.ParsingUtils;
using FG.Common.CMS;
using System;

namespace FG.Common.CMS
{
    [CMSGroup("collectable_spawn_overrides", false)]
    [Serializable]
    public class CollectableSpawnOverrideSchema : CMSDataGroup
    {
        [SerializeField]
        private DlcImagesSchema _dlcItem;

        [SerializeField]
        private CollectableCMSRoundOverride[] _rounds;

        [CMSField("image_override")]
        [CMSReference]
        [CMSDefault(null)]
        public DlcImagesSchema DlcItem { get => _dlcItem; private set => _dlcItem = value; }

        [CMSField("rounds")]
        [CMSDefault(null)]
        public CollectableCMSRoundOverride[] Rounds { get => _rounds; private set => _rounds = value; }
    }
}
