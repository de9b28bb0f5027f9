/*
 * Plays a navigation sound whenever the sibling grid selection component raises its highlight
 * event, and an accept sound when it raises its selection event. Awake finds that sibling and
 * subscribes both handlers. OnDestroy removes the same two listeners so that the selection
 * component is not left calling into a destroyed object.
 */
using UnityEngine;

namespace BrisaRa.Customiser;

/// <summary>
/// Attach this script to the same GameObject as a CustomiserGridOptionSelection to play audio when the current grid option changes.
/// </summary>
[RequireComponent(typeof(CustomiserGridOptionSelection))]
public class CustomiserGridOptionSelectionAudio : MonoBehaviour
{
    private CustomiserGridOptionSelection _gridOptionSelection;

    private void Awake()
    {
        _gridOptionSelection = GetComponent<CustomiserGridOptionSelection>();
        if (_gridOptionSelection != null)
        {
            _gridOptionSelection.OnGridOptionHighlighted.AddListener(OnGridOptionHighlighted);
            _gridOptionSelection.OnGridOptionSelected.AddListener(OnGridOptionSelected);
        }
    }

    private void OnDestroy()
    {
        if (_gridOptionSelection != null)
        {
            _gridOptionSelection.OnGridOptionHighlighted.RemoveListener(OnGridOptionHighlighted);
            _gridOptionSelection.OnGridOptionSelected.RemoveListener(OnGridOptionSelected);
        }
    }

    /// <summary>
    /// The index is ignored, so every highlight plays the same sound whatever option it lands on.
    /// </summary>
    private void OnGridOptionHighlighted(int index)
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation);
    }

    private void OnGridOptionSelected(int index)
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserAccept);
    }
}
