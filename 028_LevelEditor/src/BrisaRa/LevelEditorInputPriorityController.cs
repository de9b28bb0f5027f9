using System;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    [DefaultExecutionOrder(-10)]
    public class LevelEditorInputPriorityController : MIVAREX.Utility.Singleton<LevelEditorInputPriorityController>
    {
        // The jist is that these are used to generate multiple layers of priority for input
        // Say you wanted only one thing to be possible to press at once : Select/Deselect/Move. Select/Deselect/Move are all made
        // are considered the same priority klevel when evaluated (SelectAndDeselect). Or "movement"
        // Then you have general placement (CreateAndDestroy) (you can hit UR from placement to still use it)

        public enum Classification
        {
            None = -1,
            CameraNavigation = 0,
            CreateAndDestroy = 1,
            StateChange = 2, //quit/download/open/upload
            SelectAndDeselect = 3,
            ObjectManipulation = 4,
            ObjectLinking = 5,
            CancelOperation = 6, //Cancel, X, Delete objects
            /// <summary>
            /// MenuNavigation only ever checks its own counter, so Consume on any other group never
            /// blocks menu input.
            /// </summary>
            MenuNavigation = 7, // Ok, The Save/Open menu buttons, etcs
            UndoRedo = 8,
            FileOperation = 9, //Saving/Opening/
        }
        
        /// <summary>
        /// Sized from the enum value count, which counts None as well, so this array is one slot
        /// longer than _holdOffCounts.
        /// </summary>
        private int[] _frameCounts =
            new int[Enum.GetValues(typeof(Classification)).Length];
        /// <summary>
        /// Hold-off frame counts indexed by enum value, so the order must match Classification;
        /// None (-1) has no slot and must never be passed to Consume or CanFire.
        /// </summary>
        private int[] _holdOffCounts = new int[]
        {
            0, 5, 5, 1, 1, 2, 1, 1, 3, 10
        };

        /// <summary>
        /// Counts every group down by one per frame until it reaches zero; with execution order -10
        /// this runs before default-order scripts read input in the same frame.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < _frameCounts.Length; i++)
            {
                if (_frameCounts[i] > 0) _frameCounts[i]--;
            }
        }

        private int Max(Classification c1, Classification c2)
        {
            return Mathf.Max(_frameCounts[(int) c1], _frameCounts[(int) c2]);
        }
        /// <summary>
        /// The overloads accept repeated groups, so a duplicate argument is harmless: e.g. UndoRedo
        /// listed twice for FileOperation still yields the largest counter.
        /// </summary>
        private int Max(Classification c1, Classification c2, Classification c3)
        {
            return Mathf.Max(_frameCounts[(int) c3], Mathf.Max(_frameCounts[(int) c1], _frameCounts[(int) c2]));
        }
        private int Max(Classification c1, Classification c2, Classification c3, Classification c4)
        {
            return Mathf.Max(Max(c1, c2), Max(c3, c4));
        }
        private int Max(Classification c1, Classification c2, Classification c3, Classification c4, Classification c5)
        {
            return Mathf.Max(_frameCounts[(int) c5], Max(c1, c2, c3, c4));
        }
        private int Max(Classification c1, Classification c2, Classification c3, Classification c4, Classification c5, Classification c6)
        {
            return Mathf.Max(Max(c1, c2), Max(c3, c4, c5, c6));
        }
        /// <summary>
        /// Includes the extra slot from _frameCounts, which nothing ever writes, so it stays zero
        /// and does not change the result.
        /// </summary>
        private int MaxOfAll()
        {
            int max = 0;
            for (int i = 0; i < _frameCounts.Length; i++)
                max = Mathf.Max(max, _frameCounts[i]);
            return max;
        }
        //BUT: CreateAndDestroy can consume selection, selection will always consume selection, cancel operation consumes if holding create and destroy
        //StateChange can only happen if nothing else is going on
        public int CanFireGetDelay(Classification c)
        {
            // Returns the frames left before the group may fire: the largest counter among the
            // group and the groups that block it, with 0 meaning it can fire now.
            int r = 0;
            switch (c)
            {
                case Classification.CameraNavigation:
                    r = _frameCounts[(int)c];
                    break;
                case Classification.CreateAndDestroy:
                    r = Max(Classification.CreateAndDestroy, Classification.UndoRedo, Classification.StateChange);
                    break;
                // StateChange waits on every group, so any recent consume of any kind holds it
                // back.
                case Classification.StateChange:
                    r = MaxOfAll();
                    break;
                case Classification.SelectAndDeselect:
                    r = Max(Classification.SelectAndDeselect, Classification.CreateAndDestroy, Classification.UndoRedo, Classification.StateChange);
                    break;
                // Manipulation ignores CreateAndDestroy and UndoRedo, so it can still fire while
                // those groups are held off.
                case Classification.ObjectManipulation:
                    r = Max(Classification.ObjectManipulation, Classification.SelectAndDeselect, Classification.StateChange);
                    break;
                case Classification.ObjectLinking:
                    r = Max(Classification.ObjectLinking, Classification.SelectAndDeselect, Classification.CreateAndDestroy, Classification.UndoRedo, Classification.StateChange);
                    break;
                case Classification.CancelOperation:
                    r = Max(Classification.CancelOperation, Classification.CreateAndDestroy, Classification.UndoRedo, Classification.StateChange);
                    break;
                case Classification.MenuNavigation:
                    r = _frameCounts[(int)c];
                    break;
                case Classification.UndoRedo:
                    r = Max(Classification.UndoRedo, Classification.ObjectLinking, Classification.CreateAndDestroy, Classification.UndoRedo, Classification.StateChange);
                    break;
                case Classification.FileOperation:
                    r = Max(Classification.FileOperation, Classification.UndoRedo, Classification.ObjectLinking, Classification.CreateAndDestroy, Classification.UndoRedo, Classification.StateChange);
                    break;
            }
            // An enum value with no case, such as None, falls through and returns 0, meaning it
            // can fire.
            return r;
        }

        public bool CanFire(Classification c)
        {
            return CanFireGetDelay(c)==0;
        }
        //Note that using input, will cancel out the consumption of actions by lower priority input
        //Therefor the best way to hold off is to mark the overall general input
        //ie ctrl + Z and just Z - make this Undo and consume for a while to make it seem like ctrl+Z
        public void Consume(Classification c)
        {
            // Sets the counter to the full hold-off rather than adding to it; e.g. consuming
            // FileOperation gives 10 frames, and consuming CameraNavigation gives 0, so it never
            // blocks anything.
            _frameCounts[(int) c] = _holdOffCounts[(int) c];
        }
        /// <summary>
        /// Get button down for input - returns false if the input comes under a group of buttons
        /// that are already in use - check this array above
        /// </summary>
        public bool GetButtonDown(Rewired.Player rewiredPlayer, int rewiredConstsAction, Classification inputClass)
        {
            if(CanFire(inputClass))
                return rewiredPlayer.GetButtonDown(rewiredConstsAction);
            return false;
        }

        /// <summary>
        /// Unlike the other reads, button-up is never gated, so a release is still seen even while
        /// its group is held off.
        /// </summary>
        public bool GetButtonUp(Rewired.Player rewiredPlayer, int rewiredConstsAction, Classification inputClass)
        {
            return rewiredPlayer.GetButtonUp(rewiredConstsAction);
        }

        public bool GetButton(Rewired.Player rewiredPlayer, int rewiredConstsAction, Classification inputClass)
        {
            if (CanFire(inputClass))
                return rewiredPlayer.GetButton(rewiredConstsAction);
            return false;
        }
        public bool GetButtonTimedPress(Rewired.Player rewiredPlayer, int rewiredConstsAction, float time, Classification inputClass)
        {
            if (CanFire(inputClass))
                return rewiredPlayer.GetButtonTimedPress(rewiredConstsAction, time);
            return false;
        }

        public bool GetButtonRepeating(Rewired.Player rewiredPlayer, int rewiredConstsAction, Classification inputClass)
        {
            if(CanFire(inputClass))
                return rewiredPlayer.GetButtonRepeating(rewiredConstsAction);
            return false;
        }
        
        public bool GetControllerOrMouseButtonDown(Rewired.Player rewiredPlayer, Classification inputClass)
        {
            if(CanFire(inputClass))
                return rewiredPlayer.GetControllerOrMouseButtonDown();
            return false;
        }
        
        public bool GetControllerOrMouseButtonDownOrSelectObjectDown(Rewired.Player rewiredPlayer, Classification inputClass)
        {
            if(CanFire(inputClass))
                return rewiredPlayer.GetControllerOrMouseButtonDownOrSelectObjectDown();
            return false;
        }

        public float GetAxis(Rewired.Player rewiredPlayer, int rewiredConstsAction, Classification inputClass)
        {
            if (CanFire(inputClass))
                return rewiredPlayer.GetAxis(rewiredConstsAction);
            return 0;
        }
        
        /// <summary>
        /// While the group is blocked this returns a zero vector, so callers see no stick movement
        /// rather than stale values.
        /// </summary>
        public Vector2 GetAxis2D(Rewired.Player rewiredPlayer, int rewiredConstsActionX, int rewiredConstsActionY, Classification inputClass)
        {
            if (CanFire(inputClass))
                return rewiredPlayer.GetAxis2D(rewiredConstsActionX, rewiredConstsActionY);
            return Vector2.zero;
        }
    }
}
