/*
 * Collects the string keys of editor HUD messages as constants, grouped by comments into info,
 * highlight, undo/redo and other messages. Only the value counts when a message is matched, never
 * the constant's name.
 */
using System;
using UnityEngine;

namespace FG.Common
{
    public static class LevelEditorDisplayHUDMessageKeys
    {
        // INFO
        public const string OverBudget = "Over Budget";
        public const string SteepnessWarning = "Steepness Warning";
        
        /// <summary>
        /// Floor, wall and checkpoint placement each get the same Start, End and Exit trio of keys,
        /// differing only in their first word.
        /// </summary>
        public const string FloorPlacementStart = "Floor Placement - Start";
        public const string FloorPlacementEnd = "Floor Placement - End";
        public const string FloorPlacementExit = "Floor Placement - Exit";
        public const string FloorPainterMaxSize = "Floor Painter - Max Size";
        
        public const string WallPlacementStart = "Wall Placement - Start";
        public const string WallPlacementEnd = "Wall Placement - End";
        public const string WallPlacementExit = "Wall Placement - Exit";
        
        public const string CheckpointPlacementStart = "Checkpoint Placement - Start";
        public const string CheckpointPlacementEnd = "Checkpoint Placement - End";
        public const string CheckpointPlacementExit = "Checkpoint Placement - Exit";
        
        public const string StartLineInfo = "Start Line Info";
        public const string FinishLineInfo = "Finish Line Info";


        //HIGHLIGHT
        public const string TriggerHighlight = "Trigger Highlight";
        public const string TriggerLink = "Trigger Link";
        public const string TriggerLinked = "Trigger Linked";
        public const string TriggerLinkLimitReached = "Trigger Link Limit Reached";
         
        public const string Multiselect = "Multiselect";

        /// <summary>
        /// From here on, several values drop the spaces used above and are written as one word,
        /// such as "UnselectMultiSelect". C# string equality compares exact characters, so
        /// "Unselect Multi Select" would not match.
        /// </summary>
        public const string UnselectMultiSelect = "UnselectMultiSelect";
        public const string WallDeletion = "WallDeletion";
        public const string SkewedRotation = "SkewedRotation";

        public const string DuplicateSaveName = "Duplicate Save Name";

        //UNDO/REDO HUD MESSAGES
         public const string UndoLimit = "UndoLimit";
         public const string RedoLimit = "RedoLimit";
        
        public const string CannotCloneBudget = "CannotCloneBudget";
        public const string CannotPlaceBudget = "CannotPlaceBudget";
        
        public const string CannotPlaceStock = "CannotPlaceStock";
        public const string CannotCloneStock = "CannotCloneStock";

        public const string ObjectStatusOff = "Object Status Off";
        public const string CrownInfo = "Crown Info";
        public const string DownloadCode = "Download Code";

        /// <summary>
        /// This value is upper case, unlike its neighbours, and must be matched exactly as written.
        /// </summary>
        public const string TestError = "TEST ERROR";
        public const string HashCheckFailed = "Hash Check Failed";
        public const string DisabledObject = "Disabled Object";

        public const string MaxPlayerStartLineChange = "MaxPlayerStartLineChange";
        public const string MaxPlayerStartLineRestricted = "MaxPlayerStartLineRestricted";
        
        /// <summary>
        /// The name and the value differ here and on FloorOverlappingFloor: the strings are
        /// "NoOfWinnersReached" and "FloorOverlap".
        /// </summary>
        public const string MaxNoWinnersReached = "NoOfWinnersReached";

        public const string FloorOverlappingFloor = "FloorOverlap";
    }
}
