/*
 * Describes one wall attach point: read-only normal, position, rotation and grid column and row.
 * It also has settable visibility, usability, validity and auto pillar flags, plus its
 * LevelEditorDrawableAttachPointsData.
 */
using System;
using LevelEditor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace LevelEditor
{
    public interface ILevelEditorWallAttachPointData
    {
        Vector3 Normal { get; }
        Vector3 Position { get; }
        Quaternion Rotation { get; }
        int GridColumn { get; }
        int GridRow { get; }
        bool Visible { get; set; }
        bool CurrentlyUsable { get; set; }
        bool Valid { get; set; }
        bool AutoPillar { get; set; }
        LevelEditorDrawableAttachPointsData AttachPointData { get; }
    }
}
