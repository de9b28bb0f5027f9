/*
 * Organises players into entities and entities into numbered versus groups, answers lookups by
 * player net id or entity id, and tracks which group and entity the local view focuses on. Focus
 * is recomputed on camera changes and after CreateGroups. In spectator mode it uses the spectated
 * player's net id; otherwise it uses the PlayerVsGroupId and PlayerNetId fields, which callers
 * set. The constructor registers with Events.Broadcaster, so each instance listens from
 * construction. Focus updates only while GameRules is set and is a vs game mode.
 */
using System;
using System.Collections.Generic;

namespace FG.Common
{
    #region Class Definitions
    public class VsGroup
    {
        public class Entity
        {
            /// <summary>
            /// Returns the first player that is non-null and has a valid net id, or null if there
            /// is none. ValidEntityCount relies on this.
            /// </summary>
            public NetworkPlayerDataCommon GetFirstValidPlayer()
            {
                foreach (NetworkPlayerDataCommon player in Players)
                {
                    if (player != null && player.objectNetID.IsValid())
                    {
                        return player;
                    }
                }

                return null;
            }

            /// <summary>
            /// Null players and players with an invalid net id are skipped, so only live players
            /// can match.
            /// </summary>
            public bool ContainsPlayer(MIVAREXNetID playerNetId)
            {
                foreach (NetworkPlayerDataCommon player in Players)
                {
                    if (player == null || !player.objectNetID.IsValid())
                    {
                        continue;
                    }
                    if (player.objectNetID == playerNetId)
                    {
                        // Found
                        return true;
                    }
                }

                return false;
            }


            public int Id;
            public List<NetworkPlayerDataCommon> Players = new List<NetworkPlayerDataCommon>();
        }
        public int Id;
        public List<Entity> Entities = new List<Entity>();

        public VsGroup(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Compares by reference, not by Id.
        /// </summary>
        public bool ContainsEntity(Entity entity)
        {
            foreach (Entity e in Entities)
            {
                if (e == entity)
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsPlayer(MIVAREXNetID playerNetId)
        {
            foreach (Entity e in Entities)
            {
                if (e.ContainsPlayer(playerNetId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts entities that still have at least one valid player. Example: three entities, one
        /// of which holds only null players, gives 2.
        /// </summary>
        public int ValidEntityCount()
        {
            int validEntityCount = 0;

            foreach (Entity e in Entities)
            {
                if (e.GetFirstValidPlayer() != null)
                {
                    validEntityCount += 1;
                }
            }

            return validEntityCount;
        }
    }
    #endregion

    public class EntityVsGroupManager
    {
        #region Properties
        /// <summary>
        /// UpdateFocusedVsGroup does nothing while this is null or not a vs game mode.
        /// </summary>
        public GameRules GameRules { get; set; }

        public List<VsGroup> Groups { get; private set; } = new List<VsGroup>();

        public EntityVsGroupManager()
        {
            Events.Broadcaster.Instance.Register<CameraDirector.CameraChangedEvent>(OnCameraChanged);
            Events.Broadcaster.Instance.Register<OnAwake<CameraDirector>>(OnAwakeCameraDirector);
            Events.Broadcaster.Instance.Register<CommonEvents.ClientGameManagerSpectatorModeChanged>(OnSpectatorModeChanged);
        }
        #endregion

        #region Updating Focus
        void OnSpectatorModeChanged(CommonEvents.ClientGameManagerSpectatorModeChanged evt)
        {
            _isSpectatorMode = evt.IsSpectatorMode;
        }

        /// <summary>
        /// Set from the OnAwake&lt;CameraDirector&gt; event. Spectator-mode focus dereferences it,
        /// so that event must arrive before focus is updated in spectator mode.
        /// </summary>
        CameraDirector _cameraDirector;
        void OnAwakeCameraDirector(OnAwake<CameraDirector> evt)
        {
            _cameraDirector = evt.obj;
        }

        void OnCameraChanged(CameraDirector.CameraChangedEvent evt)
        {
            UpdateFocusedVsGroup();
        }

        /// <summary>
        /// In spectator mode, scans every group and entity and focuses the first one holding the
        /// spectated player's net id. Otherwise, it indexes Groups by PlayerVsGroupId and searches
        /// only that group for PlayerNetId. When nothing matches, the earlier focus values are
        /// kept.
        /// </summary>
        void UpdateFocusedVsGroup()
        {
            if (GameRules == null || !GameRules.IsVsGameMode)
                return;

            if (_isSpectatorMode)
            {
                if (_cameraDirector.SpectatedPlayerController != null &&
                    _cameraDirector.SpectatedPlayerController.NetObject != null)
                {
                    foreach (VsGroup vsGroup in Groups)
                    {
                        foreach (VsGroup.Entity entity in vsGroup.Entities)
                        {
                            if (entity.ContainsPlayer(_cameraDirector.SpectatedPlayerController.NetObject.NetID))
                            {
                                FocusedVsGroup = vsGroup;
                                FocusedEntity = entity;
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                // Guards the index. Example: with 2 groups, PlayerVsGroupId 2 leaves focus
                // unchanged. FocusedVsGroup is set even if no entity there holds PlayerNetId.
                if (Groups.Count > PlayerVsGroupId)
                {
                    FocusedVsGroup = Groups[PlayerVsGroupId];
                    foreach (VsGroup.Entity entity in FocusedVsGroup.Entities)
                    {
                        if (entity.ContainsPlayer(PlayerNetId))
                        {
                            FocusedEntity = entity;
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region Populating
        /// <summary>
        /// Only the list is cleared; FocusedVsGroup and FocusedEntity keep their earlier references
        /// until the next focus update.
        /// </summary>
        public void Reset()
        {
            Groups.Clear();
        }

        /// <summary>
        /// Appends groups with ids counting from 0, so ids match list indices only when Groups was
        /// empty first. Example: Reset, then CreateGroups(3), gives ids 0, 1 and 2.
        /// </summary>
        public void CreateGroups(int numGroups)
        {
            for (int i = 0; i < numGroups; ++i)
            {
                VsGroup group = new VsGroup(i);
                Groups.Add(group);
            }

            UpdateFocusedVsGroup();
        }

        public int GroupCount { get => Groups.Count; }

        /// <summary>
        /// An out-of-range index is ignored. Nothing checks whether the entity is already in
        /// another group.
        /// </summary>
        public void AssignEntityToGroup(VsGroup.Entity entity, int groupIndex)
        {
            if (groupIndex >= 0 && groupIndex < Groups.Count)
            {
                Groups[groupIndex].Entities.Add(entity);
            }
        }
        #endregion

        /// <summary>
        /// Linear search that returns the first entity with a matching Id, or null.
        /// </summary>
        public VsGroup.Entity GetEntityFromId(int entityID)
        {
            foreach (VsGroup vsGroup in Groups)
            {
                foreach (VsGroup.Entity entity in vsGroup.Entities)
                {
                    if (entity.Id == entityID)
                        return entity;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first group in list order that contains the player.
        /// </summary>
        public bool TryGetVsGroupFromPlayerNetId(MIVAREXNetID playerNetId, out VsGroup vsGroup)
        {
            foreach (VsGroup vsGrp in Groups)
            {
                if (vsGrp.ContainsPlayer(playerNetId))
                {
                    vsGroup = vsGrp;
                    return true;
                }
            }

            vsGroup = null;
            return false;
        }

        /// <summary>
        /// Finds the player's group first, then searches only that group's entities.
        /// </summary>
        public bool TryGetEntityFromPlayerNetId(MIVAREXNetID playerNetId, out VsGroup.Entity entity)
        {
            if (TryGetVsGroupFromPlayerNetId(playerNetId, out VsGroup vsGroup))
            {
                foreach (VsGroup.Entity ent in vsGroup.Entities)
                {
                    if (ent.ContainsPlayer(playerNetId))
                    {
                        entity = ent;
                        return true;
                    }
                }
            }
            
            entity = null;
            return false;
        }

        public VsGroup FocusedVsGroup;

        public VsGroup.Entity FocusedEntity;

        /// <summary>
        /// Used as an index into Groups outside spectator mode.
        /// </summary>
        public int PlayerVsGroupId;

        private bool _isSpectatorMode;

        public MIVAREXNetID PlayerNetId;
    }
}
