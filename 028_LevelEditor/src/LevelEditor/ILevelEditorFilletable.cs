/*
 * Declares what an object must offer for fillet construction with another filletable: its
 * placeable object, an Id, and construction info computed against the other object. It also needs
 * a range and minimum-length check, initialisation and transform sync.
 */
using System.Security.Cryptography.X509Certificates;
using FG.Common.CMS;
using UnityEngine;

namespace LevelEditor
{
    public interface ILevelEditorFilletable
    {
        LevelEditorPlaceableObject PlaceableObject { get; }
        int Id { get; set; }

        LevelEditorFilletConstruction GetConstructionInfo(ILevelEditorFilletable other);

        void RefreshConstructionInfo(LevelEditorFilletConstruction construction, ILevelEditorFilletable other);

        bool CanFillet(ILevelEditorFilletable levelEditorFilletable, float range, float minFilletLength);

        void Initialise();
        void SyncTransform();
    }
}
