/*
 * Shows debug labels that fade out unless they are refreshed. Labels are looked up by key, and
 * setting or appending text makes a label opaque white again. Every frame, Update lowers the alpha
 * of each child text found at Start.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class LevelEditorDebugPanel : MonoBehaviour
{
    TextMeshProUGUI[] _textObjects;

    private Dictionary<string, TextMeshProUGUI> _stringToObject = new Dictionary<string, TextMeshProUGUI>();

    // Start is called before the first frame update
    void Start()
    {
        _textObjects = GetComponentsInChildren<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // text fade
        foreach(TextMeshProUGUI text in _textObjects)
        {
            Color col = text.color;
            // Alpha falls by 1% per frame, not per second: after 100 frames it is about 0.37 of
            // its starting value.
            col.a *= 0.99f;
            text.color = col;
        }
    }

    public void SetText(string item, string text)
    {
        if( _stringToObject.TryGetValue(item, out TextMeshProUGUI debugLabel) )
        {
            debugLabel.text = text;
            debugLabel.color = Color.white;
        }
    }

    public void AddText(string item, string text)
    {
        if( _stringToObject.TryGetValue(item, out TextMeshProUGUI debugLabel) )
        {
            debugLabel.text += text;
            debugLabel.color = Color.white;
        }
    }
}
