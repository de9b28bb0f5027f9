/*
 * Turns one placed level-editor obstacle into its runtime form. ConvertObject picks per-type setup
 * by pattern matching, mostly creating an FGRandom keyed by a fresh unique ID or adding a
 * MIVAREXNetObject. For every object that does not return early, it then adds a LodController if
 * needed, registers static geometry hash IDs, starts the object and broadcasts
 * FraggleObstacleConvertedEvent. All IDs come from FraggleUniqueGUIDProvider, so the order of
 * calls decides which object gets which ID.
 */
using Events;
using FG.Common;
using FG.Common.Network;
using Levels;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace Albenia.Integration
{
    public static class FraggleToGameObstacleConvertor
    {
        /// <summary>
        /// Broadcast for each object that finishes conversion; objects that return early from a
        /// failed check never send it.
        /// </summary>
        public struct FraggleObstacleConvertedEvent : IEvent
        {
            public LevelEditorActiveObjectCommonBase Obstacle;
        }
        
        public static void ConvertObject(LevelEditorActiveObjectCommonBase levelEditorObject)
        {
            GameObject levelEditorObjectGameObject = levelEditorObject.CachedGameObject;

            // The first matching case wins, so a subclass listed after its base class never
            // reaches its own case.
            switch (levelEditorObject)
            {
                case LevelEditorSeeSaw seeSaw:
                    // The Rigidbody is made non-kinematic so physics drives the see-saw, and the
                    // object is then networked with transform sync on.
                    seeSaw.GetComponentInChildren<Rigidbody>().isKinematic = false;
                    CreateMIVAREXNetObject(levelEditorObjectGameObject);
                    break;

                // Order of case statements are important when inheritance is involved
                case LevelEditorCommonRotator commonRotator:
                {
                    var random = CreateNewFGRandom(levelEditorObjectGameObject);

                    commonRotator.CreateObjectRotation(random, false);
                    commonRotator.HandleRandomisation(random);
                    commonRotator.UpdateVisualRotation();

                    break;
                }

                // In the editor variant, rotation and randomisation go to the runtime component on
                // the same GameObject, and visuals stay with the editor one.
                case LevelEditorCommonRotatorEditor rotator:
                {
                    var rotatorGame = rotator.GetComponent<LevelEditorCommonRotatorRuntime>();
                    var random = CreateNewFGRandom(levelEditorObjectGameObject);

                    rotatorGame.CreateObjectRotation(random, false);
                    rotatorGame.HandleRandomisation(random);
                    rotator.UpdateVisualRotation();
                    break;
                }

                // Fans, bumpers and pendulums get no per-type setup and go straight to the shared
                // steps below.
                case LevelEditorCOMMON_Fan commonFan:
                {
                    break;
                }
                case LevelEditor_CommonBumper commonBumper:
                {
                    break;
                }
                case LevelEditorTurnstile commonTurnstile:
                {
                    // This is only a warning; the turnstile is still converted and started.
                    if (commonTurnstile.HingeJoint == null)
                    {
                        GDbg.DebugLogWarning("Turnstiles must have a HingeJoint referenced");
                    }

                    break;
                }
                case LevelEditorCommonNewPendulum commonNewPendulum:
                {
                        
                    break;
                }
                case LevelEditorCommonMovingPlatform commonMovingPlatform:
                {
                    var random = CreateNewFGRandom(levelEditorObjectGameObject);
                    commonMovingPlatform.SetFGRandom(random);
                    break;
                }
                case LevelEditorCommonFlipper levelEditorFlipper:
                {
                    // A missing reference logs an error and returns, which skips the LOD, hash
                    // IDs, StartActiveObject and the event for this flipper.
                    if (levelEditorFlipper.MultiplayLodToObject == null)
                    {
                        GDbg.DebugLogError("Flippers must have a MultiplayLodToObject referenced");
                        return;
                    }

                    if (levelEditorFlipper.StaticGeometry == null)
                    {
                        GDbg.DebugLogError("Flippers must have a StaticGeometryHashIDObject referenced");
                        return;
                    }

                    var random = CreateNewFGRandom(levelEditorObjectGameObject);

                    levelEditorFlipper.SetFGRandom(random);
                    levelEditorFlipper.CreateFlipDirection();
                    break;
                }
                // Compound objects are handled by ProcessCompoundObject, which may start inner
                // behaviours before the object itself is started below.
                case CompoundObjectBase compoundObject:
                {
                    ProcessCompoundObject(levelEditorObjectGameObject);
                    break;
                }
                case LevelEditorCommonFlipperEditor flipperEditor:
                {
                    var flipper = flipperEditor.GetComponent<LevelEditorCommonFlipperRuntime>();

                    if (flipperEditor.MultiplayLodToObject == null)
                    {
                        GDbg.DebugLogError("Flippers must have a MultiplayLodToObject referenced");
                        return;
                    }

                    if (flipperEditor.StaticGeometry == null)
                    {
                        GDbg.DebugLogError("Flippers must have a StaticGeometryHashIDObject referenced");
                        return;
                    }

                    var random = CreateNewFGRandom(levelEditorObjectGameObject);

                    flipper.SetFGRandom(random);
                    flipper.CreateFlipDirection();
                    break;
                }

                case Levels.Obstacles.LevelEditorCommonPrefabSpawnerTimed spawner:
                {
                    // The spawner must sit beside a SimpleNetworkedEvent; without one it is left
                    // unconverted.
                    var networkBehaviour = spawner.GetComponent<SimpleNetworkedEvent>();

                    if (networkBehaviour != null)
                    {
                        spawner.DestroySelfIfClientAndUGC();
                    }
                    else
                    {
                        GDbg.DebugLogError("PrefabSpawnerTimed are expected to be alongside a SimpleNetworkedEvent component but one was not found");
                        return;
                    }

                    break;
                }
                case LevelEditorCommonBounceBoard commonBounceBoard:
                {
                    // The net object is added without transform sync, and the identifier is cached
                    // only after it exists on the same GameObject.
                    CreateMIVAREXNetObject(levelEditorObjectGameObject, false);
                    commonBounceBoard.BounceBoard.CacheNetIdentifier();
                    break;
                }
                case LevelEditorMovableObject movableObject:
                {
                    CreateMIVAREXNetObject(levelEditorObjectGameObject);
                    break;
                }
                case LevelEditorPowerupPickupResponder powerupPickupResponder:
                {
                    powerupPickupResponder.PowerupPickup.CacheNetIdentifier();
                    break;
                }
            }

            // Any other adjustments we may need to make to the level base object.

            CreateLODIfNecessary(levelEditorObject);
            // Each StaticGeometry element gets an ID probed from the obstacle's own GameObject.
            CreateNewStaticGeometryHashIDObjectIfNecessary(levelEditorObjectGameObject, levelEditorObject.StaticGeometry);

            levelEditorObject.StartActiveObject(true);

            Broadcaster.Instance.Broadcast(new FraggleObstacleConvertedEvent()
            {
                Obstacle = levelEditorObject
            });
        }

        /// <summary>
        /// A compound object can carry both behaviours. Each gets its own FGRandom, so the two are
        /// keyed by different IDs.
        /// </summary>
        private static void ProcessCompoundObject(GameObject levelEditorObjectGameObject)
        {
            if (levelEditorObjectGameObject.TryGetComponent(out CompoundDoorDashBehaviour behaviour))
            {
                const bool syncTransform = true;
                var random = CreateNewFGRandom(levelEditorObjectGameObject);
                behaviour.SetRandomValue(random);
                behaviour.StartActiveObject(syncTransform);
            }

            if (levelEditorObjectGameObject.TryGetComponent(out WheelMazeEditor wheelMazeEditor))
            {
                var random = CreateNewFGRandom(levelEditorObjectGameObject);
                wheelMazeEditor.SetRandomValue(random);
                wheelMazeEditor.StartActiveObject(true);
            }
        }

        /// <summary>
        /// The check comes first, so a second call never adds a duplicate LodController.
        /// </summary>
        private static void CreateLODIfNecessary(LevelEditorActiveObjectCommonBase levelEditorObject)
        {
            if (levelEditorObject.MultiplayLodToObject != null && levelEditorObject.MultiplayLodToObject.GetComponent<FG.Common.LODs.LodController>() == null)
            {
                levelEditorObject.MultiplayLodToObject.AddComponent<FG.Common.LODs.LodController>();
            }
        }

        /// <summary>
        /// Null or empty arrays are skipped. An existing StaticGeometryHashID is reused but still
        /// given a new ID, and each geometry is marked static.
        /// </summary>
        private static void CreateNewStaticGeometryHashIDObjectIfNecessary(GameObject gameObject, GameObject[] staticGeometry)
        {
            if (!staticGeometry.IsNullOrEmpty())
            {
                for (int i = 0; i < staticGeometry.Length; i++)
                {
                    var geometry = staticGeometry[i];

                    var hashID = geometry.GetComponent<StaticGeometryHashID>();

                    if (hashID == null)
                    {
                        hashID = geometry.AddComponent<StaticGeometryHashID>();
                    }

                    hashID.SetHashIDAndRegister(FraggleUniqueGUIDProvider.GetNewUniqueID(gameObject));

                    geometry.isStatic = true;
                }
            }
        }

        /// <summary>
        /// Each call uses up a new ID. Two calls for an object whose hash maps to 500 key their
        /// randoms with 500 and 501.
        /// </summary>
        private static FG.Common.FGRandom CreateNewFGRandom(GameObject gameObject)
        {
            var uniqueNetId = FraggleUniqueGUIDProvider.GetNewUniqueID(gameObject);
            var random = LevelEditorRandomManager.Instance.CreateNewFGRandom(uniqueNetId);

            return random;
        }

        /// <summary>
        /// The RMI identifier is the net object's UniqueId, so both share one ID.
        /// </summary>
        private static void SetupRMIAndNetObject(GameObject gameObject, RMIBehaviour rmiBehaviour, bool syncTransform = true)
        {
            var netObject = CreateMIVAREXNetObject(gameObject, syncTransform);
            RMIBehaviourManager.RegisterRMIBehaviour(rmiBehaviour, (RMIIdentifier)netObject.UniqueId);
        }

        /// <summary>
        /// Adds a net object with scale sync off, animations under network control and a fresh
        /// unique ID; transform sync follows the argument.
        /// </summary>
        private static MIVAREXNetObject CreateMIVAREXNetObject(GameObject gameObject, bool syncTransform = true)
        {
            var netObject = gameObject.AddComponent<MIVAREXNetObject>();

            netObject.UseUnifiedSetup = true;
            netObject.SyncScale = false;
            netObject.SyncTransform = syncTransform;
            netObject.AreAnimationsNetworkControlled = true;
            netObject.UniqueId = FraggleUniqueGUIDProvider.GetNewUniqueID(gameObject);

            return netObject;
        }
    }
}
