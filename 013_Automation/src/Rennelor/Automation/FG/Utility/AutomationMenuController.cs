/*
 * Drives menus by latching one-shot button presses and a direction that the inherited input loop
 * writes to a Rewired custom controller. Each public method sets a field. UpdateController sends
 * all the fields on the next pass, then ResetInput clears every one of them. So every call
 * produces input for a single pass, and a held input needs repeated calls.
 */
using System.Collections;
using Rewired;
using UnityEngine;
using MIVAREX.Utility;

namespace Rennelor.Automation.FG.Utility
{
    public class AutomationMenuController : Rennelor.Automation.Utility.AutomationCustomController
    {
        #region variables
        private const string MoveHorizontal = "Move Horizontal";
        private const string MoveVertical = "Move Vertical";
        private const string ConfirmButton = "Confirm";
        private const string CancelButton = "Cancel";
        private const string TriangleButton = "Action Top"; // New Bay and any other exceptions to behaviour "tab"
        private const string TabRightButton = "Tab Right";
        private const string TabLeftButton = "Tab Left";
        private const string DPadUp = "D-Pad Up";
        private const string RightShoulderButton = "Trigger Right";
        private const string SquareButton = "Dive";     // This seems to buy the first item in shops (eg when buying extra seats)
        private const string StartButton = "Start";

        // Technically only one of these should be true per frame but can't hurt to keep them separate
        private bool _confirm;
        private bool _cancel;
        private bool _tabLeft;
        private bool _tabRight;
        private bool _dpadUp;
        private bool _actionUp;
        private bool _altRight;
        private bool _actionLeft;
        private bool _start;
        
        /// <summary>
        /// x feeds the horizontal move axis and z the vertical one.
        /// </summary>
        private Vector3 _directionInput;
        #endregion

        /// <summary>
        /// Passes category IDs 0, 1, 7, 5, 4, 6 and 2 to the base Init. The base Init first
        /// disables every category, then loads and enables these for this controller.
        /// </summary>
        public void Init(int playerNumber = 0)
        {
            // The input categories needed to navigate the menus
            Init(playerNumber, 0, 1, 7, 5, 4, 6, 2);
        }

        public override void UpdateController()
        {
            // ResetInput runs whether or not Rewired is ready, so values set while it isn't ready
            // are cleared without ever being sent.
            if (ReInput.isReady)
            {
                _controller.SetAxisValue(MoveHorizontal, _directionInput.x);
                _controller.SetAxisValue(MoveVertical, _directionInput.z);
                _controller.SetButtonValue(ConfirmButton, _confirm);
                _controller.SetButtonValue(CancelButton, _cancel);
                _controller.SetButtonValue(TriangleButton, _actionUp);
                _controller.SetButtonValue(TabLeftButton, _tabLeft);
                _controller.SetButtonValue(TabRightButton, _tabRight);
                _controller.SetButtonValue(DPadUp, _dpadUp);
                _controller.SetButtonValue(RightShoulderButton, _altRight);
                _controller.SetButtonValue(SquareButton, _actionLeft);
                _controller.SetButtonValue(StartButton, _start);
            }
        }

        public override IEnumerator ResetInput()
        {
            // Clearing everything each pass turns every Select, Tab or Move call into a press
            // lasting exactly one UpdateController call.
            _confirm = _cancel = _tabRight = _tabLeft = _dpadUp = _actionUp = _altRight = _actionLeft = _start = false;

            _directionInput = Vector3.zero;

            yield return null;
        }

        public void SelectConfirm()
        {
            _confirm = true;
        }

        public void SelectCancel()
        {
            _cancel = true;
        }

        public void SelectTriangle()
        {
            _actionUp = true;
        }

        public void MoveUp()
        {
            // Each Move method overwrites the direction, so only the last one before a pass is
            // sent. Vector3.forward has z of 1, which drives the vertical axis to 1.
            _directionInput = Vector3.forward;
        }

        public void MoveDown()
        {
            _directionInput = Vector3.back;
        }

        public void MoveLeft()
        {
            _directionInput = Vector3.left;
        }

        public void MoveRight()
        {
            _directionInput = Vector3.right;
        }

        public void TabRight()
        {
            _tabRight = true;
        }

        public void TabLeft()
        {
            _tabLeft = true;
        }

        public void MoveDPadUp()
        {
            _dpadUp = true;
        }

        public void RightShoulder()
        {
            _altRight = true;
        }

        public void SelectSquare()
        {
            _actionLeft = true;
        }
        
        public void SelectStart()
        {
            _start = true;
        }
    }
}
