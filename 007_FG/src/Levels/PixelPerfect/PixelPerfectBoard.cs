/*
 * Runs one puzzle board as a small state machine driven through a network-replicated behaviour.
 * PixelPerfectManager.BeginGame calls Begin, which enters DrawNewPattern. That state takes the
 * board's next pattern from the manager's shared list, broadcasts it to the display screen and
 * moves to Play. Play broadcasts each tile press as a pixel toggle on the input screen. Once the
 * input equals the display, it awards a point and enters PatternComplete, which broadcasts the
 * fanfare, waits the manager's fanfare time, broadcasts its stop and returns to DrawNewPattern.
 * Start must select the small or large screens first, since every drawing method writes through
 * them.
 */
#define FMOD_ENABLED
using FG.Common;
using FG.Common.Network;
using FMODUnity;
using MIVAREX.Utility;
using System.Collections;
using UnityEngine;

namespace Levels.PixelPerfect
{
    public class PixelPerfectBoard : RMIBehaviour
    {
        #region Board State Interface

        /// <summary>
        /// Base for the board states; both hooks do nothing by default, so a state that does not
        /// override ReceiveInput drops every tile press.
        /// </summary>
        private abstract class PixelPerfectBoardState
        {
            public virtual void EnterState(PixelPerfectBoard board)
            {

            }

            public virtual void ReceiveInput(PixelPerfectBoard board, int buttonIndex, MIVAREXNetObject netObject)
            {

            }
        }

        #endregion

        #region Board States

        /// <summary>
        /// Board will grab a new pattern from it's list OR do nothing if there are no more patterns. It will then draw the pattern
        /// and transition into the Play state
        /// </summary>
        private class DrawNewPattern : PixelPerfectBoardState
        {
            // Singleton
            private static DrawNewPattern _instance;
            /// <summary>
            /// One lazily created instance serves every board, since the state holds no fields and
            /// receives the board as an argument; Play and PatternComplete follow the same pattern.
            /// </summary>
            public static DrawNewPattern Instance
            {
                get { return _instance ?? CreateInstance(); }
            }
            private static DrawNewPattern CreateInstance()
            {
                _instance = new DrawNewPattern();
                return _instance;
            }

            /// <summary>
            /// When the list is exhausted the board stays in this state and, having no ReceiveInput
            /// override, ignores all further input.
            /// </summary>
            public override void EnterState(PixelPerfectBoard board)
            {
                if (board.TryGetNextPattern(out BitString newPatternID))
                {
                    // Display the pattern and begin listening for input
                    board.InvokeMethodEverywhere(board._drawDisplayPatternMethodIdx, new object[] { newPatternID.ToString() });
                    board.ChangeState(Play.Instance);
                }
            }
        }

        private class Play : PixelPerfectBoardState
        {
            // Singleton
            private static Play _instance;
            public static Play Instance
            {
                get { return _instance ?? CreateInstance(); }
            }
            private static Play CreateInstance()
            {
                _instance = new Play();
                return _instance;
            }

            /// <summary>
            /// Toggles the pressed pixel on every client, then compares the whole display and input
            /// values; only an exact match scores, and the point goes to the net object that
            /// entered the tile's trigger.
            /// </summary>
            public override void ReceiveInput(PixelPerfectBoard board, int buttonIndex, MIVAREXNetObject netObject)
            {
                board.InvokeMethodEverywhere(board._actionInputMethodIdx, new object[] { buttonIndex });
                GDbg.DebugLog($"[PixelPerfect][BoardInput] {board.gameObject.name} Target Pattern vs Current Pattern:\n{board._displayScreen.Value}\n{board._inputScreen.Value}");
                // If the pattern is matched, we are entering playfanfare then pattern complete
                if (board._displayScreen.Value == board._inputScreen.Value)
                {                
                    board.GameStateServerActioner.AwardPoints(netObject, 1);
                    // Leaving Play here means presses during the fanfare fall through to the base
                    // no-op.
                    board.ChangeState(PatternComplete.Instance);
                }
            }
        }

        private class PatternComplete : PixelPerfectBoardState
        {
            // Singleton
            private static PatternComplete _instance;
            public static PatternComplete Instance
            {
                get { return _instance ?? CreateInstance(); }
            }
            private static PatternComplete CreateInstance()
            {
                _instance = new PatternComplete();
                return _instance;
            }

            public override void EnterState(PixelPerfectBoard board)
            {
                // The wait runs as a coroutine on the board, so EnterState returns at once and
                // ChangeState completes before the fanfare ends.
                board.StartCoroutine(CompleteStateAfterFanfare(board));
            }

            private IEnumerator CompleteStateAfterFanfare(PixelPerfectBoard board)
            {
                // Start the fanfare
                board.InvokeMethodEverywhere(board._fanfareMethodIdx, new object[] { board._manager.FanfareDuration });

                // Wait for it to complete
                yield return board._manager.FanfareWait;
                // StopFanfare also clears both screens, so the next pattern starts against an
                // empty input.
                board.InvokeMethodEverywhere(board._stopFanfareMethodIdx, new object[] { });

                // Start the next pattern
                board.ChangeState(DrawNewPattern.Instance);
            }
        }

        #endregion

        #region Inspector fields

        /// <summary>
        /// Supplies the pattern list, fanfare timing and small squad limit that every board reads.
        /// </summary>
        [SerializeField] private PixelPerfectManager _manager;
        [SerializeField] private PixelPerfectBoardVFX _vfx;
        /// <summary>
        /// Both screen pairs exist in the scene; SetBoardSize deactivates all four and reactivates
        /// one pair.
        /// </summary>
        [SerializeField] private BinaryPixelArray _displayScreenLarge;
        [SerializeField] private BinaryPixelArray _displayScreenSmall;
        [SerializeField] private BinaryPixelArray _inputScreenLarge;
        [SerializeField] private BinaryPixelArray _inputScreenSmall;
        [SerializeField] private Renderer _screenOverlayLarge;
        [SerializeField] private Renderer _screenOverlaySmall;
        /// <summary>
        /// Seconds each input tile waits after an accepted press before it accepts another; read by
        /// PixelPerfectInputTileTrigger.
        /// </summary>
        [SerializeField] private float _inputCooldown = 0.1f;

        /// <summary>
        /// Compared squared against the listener distance, so 60 means the fanfare sound plays
        /// within 60 units of the emitter.
        /// </summary>
        [SerializeField]
        private float _maxDistanceToPlayAudio = 60;

        [SerializeField]
        private Transform _audioEmitter;

        #endregion

        // Displays to players the pattern that needs to be reproduced
        private BinaryPixelArray _displayScreen;
        /// <summary>
        /// Refers to whichever screen useSelectedBoard chose, and is null until Start has run.
        /// </summary>
        public BinaryPixelArray DisplayScreen { get { return _displayScreen; } }

        // Displays what the player has currently inputted
        private BinaryPixelArray _inputScreen;
        public BinaryPixelArray InputScreen { get { return _inputScreen; } }

        // State of the board. Acts as a state machine, performing actions on state change
        private PixelPerfectBoardState _state;
        public float InputCooldown { get => _inputCooldown; }

        // Index into the patterns to be shown to the player. These come from the Pixel Perfect Manager
        private int _currentPatternIdx = -1;

        /// <summary>
        /// Indices returned by RegisterRemoteMethod and passed to InvokeMethodEverywhere; each
        /// stays -1 until RegisterRemoteMethods runs.
        /// </summary>
        private int _drawDisplayPatternMethodIdx = -1;
        private int _drawInputPatternMethodIdx = -1;
        private int _actionInputMethodIdx = -1;
        private int _fanfareMethodIdx = -1;
        private int _stopFanfareMethodIdx = -1;

        /// <summary>
        /// Zero until Start squares the inspector distance.
        /// </summary>
        private float _maxDistanceToPlayAudioSqr = 0;

        protected override void RegisterRemoteMethods()
        {
            // The strings name the private methods in the Remote Methods region, and the delegate
            // types give their parameter lists; keep both in step when changing those methods.
            _drawDisplayPatternMethodIdx = RegisterRemoteMethod("DrawDisplayPattern", typeof(System.Action<string>));
            _drawInputPatternMethodIdx = RegisterRemoteMethod("DrawInputPattern", typeof(System.Action<string>));
            _actionInputMethodIdx = RegisterRemoteMethod("ActionInput", typeof(System.Action<int>));
            _fanfareMethodIdx = RegisterRemoteMethod("PlayFanfare", typeof(System.Action<float>));
            _stopFanfareMethodIdx = RegisterRemoteMethod("StopFanfare", typeof(System.Action));
        }

        public void Start()
        {
            GDbg.DebugLog($"[{nameof(PixelPerfectBoard)}][Start] Squad size: {GameState.SquadSize}. Small squad player limit: {_manager.SmallSquadPlayerLimit}");

            // Uses the same rule as the manager's config choice: with a limit of 2, a squad of 2
            // gets the small board and a squad of 3 the large one.
            SetBoardSize(GameState.SquadSize <= _manager.SmallSquadPlayerLimit);

            // Squared once so PlayFanfare can compare against sqrMagnitude without a square root;
            // 60 becomes 3600.
            _maxDistanceToPlayAudioSqr = _maxDistanceToPlayAudio * _maxDistanceToPlayAudio;
        }

        private void SetBoardSize(bool useSmallBoard)
        {
            // Hiding all four first leaves only the chosen pair active, whatever the scene had
            // enabled.
            _displayScreenLarge.gameObject.SetActive(false);
            _displayScreenSmall.gameObject.SetActive(false);
            _inputScreenLarge.gameObject.SetActive(false);
            _inputScreenSmall.gameObject.SetActive(false);

            if (useSmallBoard)
                useSelectedBoard(_displayScreenSmall, _inputScreenSmall, _screenOverlaySmall);
            else
                useSelectedBoard(_displayScreenLarge, _inputScreenLarge, _screenOverlayLarge);
        }

        public void Begin()
        {
            // Sets the state directly rather than through ChangeState, so no state-change log line
            // is written; EnterState still draws the first pattern.
            _state = PixelPerfectBoard.DrawNewPattern.Instance;
            _state.EnterState(this);
        }

        /// <summary>
        /// Assigns before calling EnterState, so a state that changes again inside EnterState, as
        /// DrawNewPattern does, leaves the later state in place.
        /// </summary>
        private void ChangeState(PixelPerfectBoardState state)
        {
            GDbg.DebugLog($"[PixelPerfect][BoardState] {typeof(PixelPerfectBoard)} {gameObject.name}: Entering state {state.GetType()}");
            _state = state;
            _state.EnterState(this);
        }

        /// <summary>
        /// Each board keeps its own index into the manager's shared list, so all boards run the
        /// same patterns in the same order. The index starts at -1 and is incremented before the
        /// bounds check. With three patterns, successive calls return indices 0, 1 and 2, then
        /// false with a default BitString, and the index keeps rising on later calls.
        /// </summary>
        private bool TryGetNextPattern(out BitString patternID)
        {
            if (++_currentPatternIdx < _manager.PatternList.Count)
            {
                patternID = _manager.PatternList[_currentPatternIdx];
                return true;
            }

            patternID = default(BitString);
            return false;
        }

        /// <summary>
        /// Entry point for tile triggers; what happens depends entirely on the current state.
        /// </summary>
        public void ReceiveInput(int buttonIndex, MIVAREXNetObject netObject)
        {
            _state.ReceiveInput(this, buttonIndex, netObject);
        }

        #region Remote Methods

        private void PlayFanfare(float duration)
        {
            // The sound plays only for a listener within the configured distance of the emitter,
            // while the screen effect always runs.
            StudioListener currentPlayerListener = Singleton<AudioManager>.Instance.Listener;
            if (_audioEmitter != null && currentPlayerListener != null)
            {
                float sqrDist = (currentPlayerListener.transform.position - _audioEmitter.position).sqrMagnitude;
                if (sqrDist <= _maxDistanceToPlayAudioSqr)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.PixelPerfectPuzzleCompleted, _audioEmitter.position);
                }
            }

            _vfx.StartFanfare(duration);
        }

        private void StopFanfare()
        {
            _vfx.StopFanfare();

            // Clear the final display pattern
            DrawDisplayPattern("0");
            DrawInputPattern("0");
        }

        private void DrawDisplayPattern(string patternString)
        {
            _displayScreen.SetBinaryValue(patternString);
        }

        private void DrawInputPattern(string patternString)
        {
            _inputScreen.SetBinaryValue(patternString);
        }

        private void ActionInput(int buttonIndex)
        {
            // Flips one pixel, so pressing the same tile twice undoes the press.
            _inputScreen.TogglePixel(buttonIndex);
        }

        /// <summary>
        /// Activates the chosen pair and stores it as the screens every other method writes to. It
        /// also hands the matching overlay to the VFX, which builds its property blocks from it.
        /// </summary>
        private void useSelectedBoard(BinaryPixelArray display, BinaryPixelArray input, Renderer screenOverlay)
        {

            display.gameObject.SetActive(true);
            input.gameObject.SetActive(true);

            _displayScreen = display;
            _inputScreen = input;

            _vfx.SetScreenOverlayRenderer(screenOverlay);
        }

        #endregion
    }
}
