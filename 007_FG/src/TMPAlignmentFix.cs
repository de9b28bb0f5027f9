using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Toggles the text component one frame after enable to force TextMesh Pro to lay the text out
/// again.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class TMPAlignmentFix : MonoBehaviour
{
    private TextMeshProUGUI _text = null;

    private void Awake()
    {
        _text = GetComponent<TextMeshProUGUI>();
    }

    private void OnEnable()
    {
        StartCoroutine(PerformFix());
    }

    /// <summary>
    /// The issue occurs when text is set BEFORE the object is 
    /// instantiated and it doesn't update when the text is eventually set
    /// If allowed to run for a frame or so the issue is fixed 
    /// </summary>
    private IEnumerator PerformFix()
    {
        yield return null;

        // Skipped when the text is disabled, so the toggle never turns on text that was meant to
        // stay hidden.
        if (_text.enabled)
        {
            _text.enabled = false;
            _text.enabled = true;
        }
    }
}
