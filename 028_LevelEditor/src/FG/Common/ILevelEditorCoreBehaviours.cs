/*
 * Declares the editor's core actions as an interface. These cover reticle movement, raycasts and
 * reticle mode; selecting, placing, cloning and deleting objects; grid snapping; cancel and undo
 * menu handling; shadow projector setup; and access to the camera controller and the Rewired input
 * player. Only signatures are declared here, and each behaviour belongs to whichever class
 * implements it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrisaRa;
using LevelEditor;
using UnityEngine;

namespace FG.Common
{
    public interface ILevelEditorCoreBehaviours
    {
        void HandleReticleMovement(bool canMoveVertically = true, bool snapAfter = true);
        void Handle2DReticleSelection();
        bool HandleCancel();
        void HandleDeleteObject(LevelEditorPlaceableObject objToDel = null, bool multiSelectDelete = false, int options = 0);
        void HandleUndoMenu();
        bool HandleEnterExploreMode();
        /// <summary>
        /// Returns an IEnumerator, so the clone runs as a Unity coroutine spread over frames. It
        /// does nothing until the enumerator is driven, for example by StartCoroutine.
        /// </summary>
        IEnumerator HandleCloneObjectCoroutine(LevelEditorPlaceableObject objectToClone, bool multiClone);
        void PlaceSelectedObject(int linkBit = 256, bool skipPlaceAudio = false);
        /// <summary>
        /// Calls made through this interface get these defaults, such as linkBit 256 here and in
        /// PlaceSelectedObject. The defaults are fixed into each call site at compile time, so
        /// changing one only reaches callers once they are rebuilt.
        /// </summary>
        void PlaceObject(LevelEditorPlaceableObject objectToPlace, bool multiSelectPlacement = false, bool skipPlaceAudio = false, bool closeParams = false, bool highlightObject = true, int linkBit = 256);
        bool CanPlaceSelectedObject(LevelEditorPlaceableObject obj = null);
        /// <summary>
        /// The hit comes back through the out RaycastHit. The shouldIgnore filter lets the caller
        /// skip colliders, and sorter may be left null.
        /// </summary>
        LevelEditorPlaceableObject ObjectInRecticle(out RaycastHit hit, Func<Collider, bool> shouldIgnore, RaycastHitSorter sorter = null);
        void SetObjectPlacementContext(ObjectPlacementContext objectPlacementContext);
        LevelEditorPlaceableObject GetObjectCurrentlyIn2DReticle();
        LevelEditorPlaceableObject GetObjectCurrentlyAbove();
        LevelEditorPlaceableObject GetSelectedObject();
        LevelEditorWorldSpaceUI GetWorldSpaceUIIn2DReticle();
        void SetSelectedObject(LevelEditorPlaceableObject obj, bool setSelSubMode = true, bool newlyCreated = false, bool cancelling = false);
        Vector3 SnapToGrid(Vector3 p, LevelEditorSnapType snapType = LevelEditorSnapType.World);
        Vector3 SnapToGrid(Vector3 p, Matrix4x4 localToWorld, bool snapVertical = true);
        Vector3 SnapToGrid(Vector3 p, LevelEditorPlaceableObject placeableObject, LevelEditorSnapType snapType = LevelEditorSnapType.World);
        void SnapAfterRotation();
        LevelEditorReticleMovement GetReticleMovement();
        Vector3 GetReticlePosition();
        void SetReticlePosition(Vector3 value);
        ReticleRaycastResults ReticleRaycast(RaycastHitSorter sorter = null);
        Rewired.Player GetRewiredPlayer();
        void SetReticleMode(LevelEditorStateReticleBase.ReticleMode newMode);
        LevelEditorStateReticleBase.ReticleMode GetReticleMode();
        void SetShadowProjectorObjects(IEnumerable<LevelEditorPlaceableObject> objList);
        void RecalculateShadowProjectorBounds();
        LevelEditorCameraController GetLevelEditorCameraController();
        bool HandleMovingPlatformPlacement(LevelEditorPlaceableObject obj);
    }
}
