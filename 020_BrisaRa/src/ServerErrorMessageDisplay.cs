/*
 * Shows a server error as a red strip across the top of the screen using immediate-mode GUI.
 * ShowMessage lazily creates one persistent host object on first use, and each later message
 * replaces the previous one. Nothing here clears the message.
 */
using UnityEngine;

public class ServerErrorMessageDisplay : MonoBehaviour
{
    private const float kLabelHeight = 15f;

    private static ServerErrorMessageDisplay _instance;

    private string _currentMessage;

    private GUIStyle _labelStyle;
    private Texture2D _labelBackground;

    public static void ShowMessage(string message)
    {
        if (_instance == null)
        {
            Init();
        }

        _instance.ShowMessageInternal(message);
    }

    private static void Init()
    {
        var go = new GameObject("ServerErrorMessageDisplay");
        DontDestroyOnLoad(go);
        _instance = go.AddComponent<ServerErrorMessageDisplay>();
    }

    private void Awake()
    {
        // A one-pixel texture of 85% opaque black serves as the label background.
        _labelBackground = new Texture2D(1, 1);
        _labelBackground.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.85f));
        _labelBackground.Apply();

        _labelStyle = new GUIStyle();
        _labelStyle.normal.background = _labelBackground;
        _labelStyle.normal.textColor = Color.red;
    }

    private void ShowMessageInternal(string message)
    {
        _currentMessage = "Server Error: " + message;
    }

    private void OnGUI()
    {
        if (_currentMessage != null)
        {
            GUI.Label(new Rect(0, 0, Screen.width, kLabelHeight), _currentMessage, _labelStyle);
        }
    }
}
