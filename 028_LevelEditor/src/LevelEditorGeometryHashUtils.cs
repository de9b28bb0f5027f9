/*
 * Gathers GeometryHashID components from every active placeable object in
 * LevelIO.PlaceableObjects, taking both its grab targets and those found among its children, into
 * a set so each component is handled once. Each component is then checked against layer, tag and
 * rigidbody rules. Those that fail are passed to the GeometryHashUtils removal helpers, and the
 * rest are sanitized and collected. When online is true, offline grab targets are swapped for a
 * freshly added geometry hash. Finally, null entries are pruned from the remembered grab-target
 * lists, and unique hashes are generated for the collected list.
 */
using System.Collections.Generic;
using FG.Common;
using LevelEditor;
using MIVAREX.Utility;
using UnityEngine;

public class LevelEditorGeometryHashUtils
{
    public static void GenerateUniqueHashesForGeometries(bool online = false)
    {
        var uniqueGeoms = new HashSet<GeometryHashID>();
        var objs = new List<LevelEditorPlaceableObject>();
        var objects = LevelIO.PlaceableObjects;

        foreach (var placeable in objects)
        {
            var o = placeable.gameObject;

            if (!o.activeInHierarchy)
                continue;

            var gt = placeable?.GrabTargets;
            // Only placeables that have a grab-target list are remembered in objs, so those lists
            // can be pruned at the end.
            if (gt != null)
            {
                objs.Add(placeable);
                for (int i = 0; i < gt.Count; ++i)
                {
                    var k = gt[i];
                    if (k == null || !k.gameObject.activeInHierarchy)
                        continue;
                    // A HashSet is used, so a component that is both a grab target and a child is
                    // kept only once.
                    uniqueGeoms.Add(k);
                }
            }

            var componentsInChildren = o.GetComponentsInChildren<GeometryHashID>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                var geometryHashID = componentsInChildren[i];
                uniqueGeoms.Add(geometryHashID);
            }
        }

        var allGeometries = new List<GeometryHashID>(uniqueGeoms.Count);
        foreach (var g in uniqueGeoms)
        {
            var o = g.gameObject;
            // Static geometry is kept only when it is on the default layer and not tagged Dynamic.
            if (g is StaticGeometryHashID sghID)
            {
                if (o.layer != 0 /* default */)
                {
                    GeometryHashUtils.RemoveGeometryIfSetup(o, g);
                    continue;
                }
                else if (o.CompareTag("Dynamic"))
                {
                    GeometryHashUtils.RemoveStaticGeometryIfSetup(o, sghID);
                    continue;
                }
            }
            else if (g is OfflineGrabTargetID)
            {
                // Offline grab targets are kept only when they are on layer 8.
                if (o.layer != 8 /* Equipment */)
                {
                    GeometryHashUtils.RemoveGeometryIfSetup(o, g);
                    continue;
                }
            }

            var needsStaticGeomApplied = GeometryHashUtils.ShouldApplyStaticGeometry(o);
            var rb = o.GetComponentInParent<Rigidbody>();
            // A component survives only if static geometry should apply or it sits under a
            // kinematic Rigidbody. A missing or non-kinematic Rigidbody without the static need
            // sends it to removal.
            var needsDynamicGeomApplied = rb != null && rb.isKinematic;
            if (!needsStaticGeomApplied && !needsDynamicGeomApplied)
            {
                GeometryHashUtils.RemoveGeometryIfSetup(o, g);
                continue;
            }

            GeometryHashUtils.SanitizeGeometryHashObject(o);

            // Online, the offline grab-target component is removed, and the hash returned by
            // AddGeometryHash takes its place in the list.
            if (online && g is OfflineGrabTargetID ogh)
            {
                GeometryHashUtils.RemoveOfflineGrabTargetIfSetup(o, null);
                allGeometries.Add(GeometryHashUtils.AddGeometryHash(o, needsStaticGeomApplied, needsDynamicGeomApplied, false));
            }
            else
            {
                var t = g != null ? g : o.GetComponent<GeometryHashID>();
                if (t != null)
                    allGeometries.Add(t);
                else
                    GDbg.DebugLog($"[LevelEditorGeometryHashUtils] No GeometryHashID found for {o.name}");
            }
        }

        for (int i = 0, icount = objs.Count; i < icount; ++i)
        {
            // Prunes entries that Helpers.IsNull reports as null from each remembered grab-target
            // list before the hashes are generated.
            objs[i].GrabTargets.RemoveAll(Albenia.Framework.Helpers.IsNull);
        }
        GeometryHashUtils.GenerateUniqueHashesForGeometry(allGeometries);
    }
}
