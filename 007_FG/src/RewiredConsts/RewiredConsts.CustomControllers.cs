/*
 * Named constants for three custom controller definitions, each with a source id, a name, a type
 * Guid, and integer element ids for its axes and buttons.
 */
using System;

namespace RewiredConsts {
    /// <summary>
    /// Numeric ids are consts and are copied into calling code when it is built, so changing a
    /// value here takes effect only after that code is rebuilt.
    /// </summary>
    public static class CustomController {
        /// <summary>
        /// Automation's element ids are not contiguous: axes are 0, 1, 22 and 23, and the buttons
        /// fill 2 to 6, 11 to 21 and 24. Code must not loop over an assumed id range.
        /// </summary>
        public static class Automation {
            public const int sourceId = 0;
            public const string name = "Automation";
            /// <summary>
            /// A Guid cannot be a C# const, so it is a static readonly field instead.
            /// </summary>
            public static readonly Guid typeGuid = new Guid("c0dedbd0-f952-4d14-a18e-9e8d44d1aa66");
            /// <summary>
            /// Within each controller here, no axis id equals a button id, so one id identifies one
            /// element.
            /// </summary>
            public static class Axis {
                public const int Move_Horizontal = 0;
                public const int Move_Vertical = 1;
                public const int Camera_Horizontal = 22;
                public const int Camera_Vertical = 23;
            }
            public static class Button {
                public const int Grab = 2;
                public const int Jump = 3;
                public const int Dive = 4;
                public const int Confirm = 5;
                public const int Cancel = 6;
                public const int Tab_Left = 11;
                public const int Tab_Right = 12;
                public const int Start = 13;
                public const int Trigger_Left = 14;
                public const int Trigger_Right = 15;
                public const int D_Pad_Up = 16;
                public const int D_Pad_Left = 17;
                public const int D_Pad_Down = 18;
                public const int D_Pad_Right = 19;
                public const int R3 = 20;
                public const int L3 = 21;
                public const int Action_Top = 24;
            }
        }
        /// <summary>
        /// The touch controller's axes are 0 to 3 plus 10. Its buttons are 4 to 9, 12 to 21 and 24.
        /// </summary>
        public static class TouchController {
            public const int sourceId = 1;
            public const string name = "TouchController";
            public static readonly Guid typeGuid = new Guid("e82c8e4a-28e0-4ae1-ad7a-515968956516");
            public static class Axis {
                public const int LeftStickX = 0;
                public const int LeftStickY = 1;
                public const int RightStickX = 2;
                public const int RightStickY = 3;
                /// <summary>
                /// This single axis id covers the triggers together, as its name says; no separate
                /// per-trigger axis is defined.
                /// </summary>
                public const int TriggersAxis = 10;
            }
            public static class Button {
                public const int A = 4;
                public const int B = 5;
                public const int X = 6;
                public const int Y = 7;
                public const int LB = 8;
                public const int RB = 9;
                public const int Back = 12;
                public const int Start = 13;
                public const int DPadLeft = 14;
                public const int DPadRight = 15;
                public const int DPadUp = 16;
                public const int DPadDown = 17;
                public const int LeftStick = 18;
                public const int RightStick = 19;
                /// <summary>
                /// These button ids are values usable with CustomController.SetButtonValueById, as
                /// DoubleTapButton does with its configured id.
                /// </summary>
                public const int GrabMode = 20;
                public const int DeviceBackButton = 21;
                public const int UsePowerupButton = 24;
            }
        }
        /// <summary>
        /// Source ids in this class are 0, 1 and 3, so they can't serve as a dense array index.
        /// </summary>
        public static class DualsenseCustomController {
            public const int sourceId = 3;
            public const string name = "DualsenseCustomController";
            public static readonly Guid typeGuid = new Guid("172d8187-3173-4904-8596-7d88a2f7cced");
            /// <summary>
            /// Only four axes are defined here, ids 0 to 3. Every other input on this controller is
            /// a button with ids 4 to 20.
            /// </summary>
            public static class Axis {
                public const int Left_Stick_X = 0;
                public const int Left_Stick_Y = 1;
                public const int Right_Stick_X = 2;
                public const int Right_Stick_Y = 3;
            }
            public static class Button {
                public const int Left_Shoulder_1 = 4;
                public const int Left_Shoulder_2 = 5;
                public const int Right_Shoulder_1 = 6;
                public const int Right_Shoulder_2 = 7;
                public const int Action_Top_Row_1 = 8;
                public const int Action_Top_Row_2 = 9;
                public const int Action_Bottom_Row_1 = 10;
                public const int Action_Bottom_Row_2 = 11;
                public const int D_Pad_Up = 12;
                public const int D_Pad_Right = 13;
                public const int D_Pad_Down = 14;
                public const int D_Pad_Left = 15;
                public const int Options = 16;
                public const int Share = 17;
                public const int Touchpad = 18;
                public const int Left_Stick_Button = 19;
                public const int Right_Stick_Button = 20;
            }
        }
    }
}
