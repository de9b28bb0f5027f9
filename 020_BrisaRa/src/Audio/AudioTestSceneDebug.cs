/*
 * Drives a debug scene for previewing emotes on a dummy character. After waiting one frame at
 * Start, it hands the dummy four emotes and walks it around a square forever. The Z, X, C and V
 * keys preview emotes one to four. Each preview stops the running preview, waits two frames, then
 * sets animator parameters. It keeps the returned coroutine so the next preview or the completion
 * callback can stop it and reset the emote parameters to zero.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Audio
{
    public class AudioTestSceneDebug: MonoBehaviour
    {
        // Serialized Fields
        #region Serialized Fields

        [SerializeField] FallGuysCharacterController _dummyFallGuyCharController = null;
        [SerializeField] EmotesOption _emote1 = null;
        [SerializeField] EmotesOption _emote2 = null;
        [SerializeField] EmotesOption _emote3 = null;
        [SerializeField] EmotesOption _emote4 = null;
        

        #endregion


        // Fields
        #region Fields

        Animator _dummyFallGuyAnimController = null;
        Coroutine _emotePreviewCoroutine = null;
        ClientPlayerUpdateManager _playerUpdateManager = null;

        #endregion


        // Methods
        #region Methods

        bool _gameStarted = false;

        IEnumerator Start()
        {
            // The animator is looked up on the dummy or its children; if none is found the field
            // stays null and every preview does nothing.
            _dummyFallGuyAnimController = _dummyFallGuyCharController.GetComponentInChildren<Animator>();

            yield return null; // Wait next frame to init animator

            _dummyFallGuyCharController.SetEmoteOptions(new EmotesOption[] { _emote1, _emote2, _emote3, _emote4 });

            StartCoroutine(MoveDummy());
        }

        void Update()
        {
            // The else-if chain plays at most one preview per frame, with Z taking precedence over
            // X, C and V.
            if (Input.GetKeyDown(KeyCode.Z))
            {
                // The index is zero-based and must match both the order of the array given to
                // SetEmoteOptions and the _emoteStateNames table.
                PlayEmotePreview(_emote1, 0);
            }
            else if (Input.GetKeyDown(KeyCode.X))
            {
                PlayEmotePreview(_emote2, 1);
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                PlayEmotePreview(_emote3, 2);
            }
            else if (Input.GetKeyDown(KeyCode.V))
            {
                PlayEmotePreview(_emote4, 3);
            }
        }

        IEnumerator MoveDummy()
        {
            float speed = 5f;
            float timeMoving = 6f;

            // This loop never ends by itself; it only stops when the behaviour's coroutines are
            // stopped.
            while (true)
            {
                // Yielding each nested coroutine runs the legs one after another, so the dummy
                // traces a square and ends back where it started.
                yield return MoveDummy(Vector3.right);
                yield return MoveDummy(Vector3.forward);
                yield return MoveDummy(-Vector3.right);
                yield return MoveDummy(-Vector3.forward);
            }

            IEnumerator MoveDummy(Vector3 dir)
            {
                float timeMoved = 0;
                // Each leg lasts about 6 seconds at 5 units per second, so a side is about 30
                // units, overshooting by at most one frame's movement.
                while (timeMoved < timeMoving)
                {
                    timeMoved += Time.deltaTime;
                    _dummyFallGuyCharController.transform.position += speed * Time.deltaTime * dir;
                    yield return null;
                }
            }
        }

        static readonly string[] _emoteStateNames = new string[] { "FG_Emote_1", "FG_Emote_2", "FG_Emote_3", "FG_Emote_4" };
        

        public void PlayEmotePreview(EmotesOption emote, int emoteIndex)
        {
            // Every key press starts its own Play coroutine, so quick presses can overlap.
            StartCoroutine(Play());
            IEnumerator Play()
            {
                if (_dummyFallGuyAnimController)
                {
                    // Stopping first sets both emote parameters to 0, so the animator leaves the
                    // previous emote before new values are set.
                    StopEmotesCoroutine(); // Reset emotes index
                    // The two yields let the zeroed parameters stay in place for frames before the
                    // new emote is written.
                    yield return null;
                    yield return null;

                    // For example, pressing C gives index 2, so it plays state 3 and waits on the
                    // state named "FG_Emote_3".
                    int emoteState = emoteIndex + 1; // emotes are states 1-4 in the anim graph
                    _dummyFallGuyAnimController.SetInteger(BrisaRa.EmoteAnimationHelperExtensions.EmotesIndexParam, emote.AnimatorStateId);
                    // The coroutine is stored so a later preview can stop it, and
                    // StopEmotesCoroutine is passed in as the cleanup callback.
                    _emotePreviewCoroutine = _dummyFallGuyAnimController.PlayAnimationWithInt("Emotes", emoteState, emoteState, _emoteStateNames[emoteIndex], this, StopEmotesCoroutine, "Base Layer");
                }
            }

            // This cleanup is shared by Play and the animation callback, and it is safe to call
            // when nothing is running.
            void StopEmotesCoroutine()
            {
                if (_emotePreviewCoroutine != null)
                {
                    StopCoroutine(_emotePreviewCoroutine);
                    _emotePreviewCoroutine = null;
                }
                if (_dummyFallGuyAnimController != null)
                {
                    _dummyFallGuyAnimController.SetInteger(BrisaRa.EmoteAnimationHelperExtensions.EmotesParam, 0);
                    _dummyFallGuyAnimController.SetInteger(BrisaRa.EmoteAnimationHelperExtensions.EmotesIndexParam, 0);
                }
            }
        }
        #endregion
    }
}
