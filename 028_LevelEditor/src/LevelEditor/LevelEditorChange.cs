using System;
using System.Collections.Generic;

using Albenia.Framework;

namespace LevelEditor
{
    /// <summary>
    /// Contains placed LEPOs and a ugcChangedDataSchema schema
    /// </summary>
    public class LevelEditorChange
    {
        public FG.Common.LevelEditor.Undo.Serialization.UGCChangeDataSchema schema;
        /// <summary>
        /// Keyed by GUID so that one placed object appears only once in a change.
        /// </summary>
        public Dictionary<Guid, LevelEditorPlaceableObject> placeableObjects;

        public LevelEditorChange(FG.Common.LevelEditor.Undo.Serialization.UGCChangeDataSchema schema, LevelEditorPlaceableObject lepo)
        {
            this.schema = schema;
            placeableObjects = new Dictionary<Guid, LevelEditorPlaceableObject>();

            // A null object leaves the change empty but keeps its schema.
            if (Helpers.IsNotNull(lepo))
            {
                placeableObjects[lepo.GetGuid()] = lepo;
            }
        }

        /// <summary>
        /// Tests the GUID of the given LEPO to see if we're already tracking it. If not, we begin.
        /// </summary>
        /// <param name="lepo"></param>
        public void AddLEPO(LevelEditorPlaceableObject lepo)
        {
            if (lepo == null)
                return;

            // The first object added under a GUID is kept; a later one with the same GUID is
            // ignored.
            if (!placeableObjects.ContainsKey(lepo.GetGuid()))
            {
                placeableObjects[lepo.GetGuid()] = lepo;
            }
        }

        /// <summary>
        /// Returns the GUID of whichever object the dictionary enumerates first, which is not
        /// promised to be the first one added.
        /// </summary>
        public Guid getFirstGuid()
        {
            using (var e = placeableObjects.Keys.GetEnumerator())
            {
                // When there are no objects, MoveNext fails and Current gives the default,
                // all-zero GUID.
                e.MoveNext();
                return e.Current;
            }
        }

    }
}
