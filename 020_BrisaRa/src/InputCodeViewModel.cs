/*
 * Lets the player type a fixed-length code into a text field and, on confirm, sends it by
 * reflection to a string method on a configured MonoBehaviour. Awake resolves that method by name,
 * and OnEnable and OnDisable attach and detach the field listeners. Each edit is sanitized and
 * written back without re-notifying the field. Edits that arrive while one is still being handled
 * are queued and applied on the next frame. The caret is hidden while this runs and is moved to
 * the end of the text and shown again one frame later.
 */
using BrisaRa;
using Rennelor.Tools.Utils;
using Rewired;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InputCodeViewModel : CodeViewModel
{
    /// <summary>
    /// Character repeated to fill each block of the placeholder text that GetPlaceHolderText
    /// builds.
    /// </summary>
    [SerializeField] protected char _placeholderCharacter = '0';


    [Space(20f)]
    [SerializeField] private UICustomTMP_InputField _inputField;
    [SerializeField] private bool _sendCodeWithSeparatorsOnConfirm;

    [Header("Console")]
    [Space(20f)]
    [SerializeField] private int _rewiredConstAction = 15;
    [SerializeField] private MonoBehaviour _monoBehaviour;
    [SerializeField] private string _methodName;
    /// <summary>
    /// Stays null if the lookup in Awake finds nothing, and OnConfirmPressed then sends nothing.
    /// </summary>
    private MethodInfo _methodInfo = null;


    /// <summary>
    /// Guard set while an edit is being handled. Further onValueChanged values go to
    /// _unprocessedInput until the next-frame callback clears it.
    /// </summary>
    private bool IsProccessingNewInput;
    private Queue<string> _unprocessedInput;
    private Player _rewiredPlayer;
    private string _placeholderText;
    /// <summary>
    /// Compares the text as the field shows it, after sanitizing, against the base class's
    /// CharacterLimit.
    /// </summary>
    public bool IsFullCode => _inputField.text.Length == CharacterLimit;
    public string PlaceholderText
    {
        get => _placeholderText;
        set
        {
            if (_placeholderText != value)
            {
                _placeholderText = value;
                RaisePropertyChanged();
            }
        }
    }

    private void Awake()
    {
        _rewiredPlayer = ReInput.players.GetPlayer(0);
        _unprocessedInput = new Queue<string>();
        // GetMethod with only a name finds public methods, so the target method must be public to
        // be found.
        _methodInfo = _monoBehaviour.GetType().GetMethod(_methodName);
        if (_methodInfo != null)
        {
            ParameterInfo[] parameters = _methodInfo.GetParameters();
            var matchesType = (parameters.Length == 1 && parameters[0].ParameterType == typeof(string));
            MIVAREX.Utility.GDbg.Assert(matchesType, $"[InputCodeViewModel::Awake] - Monobehaviour has method '{_methodName}' with wrong signature, it must be void(string)");
        }
        else
        {
            MIVAREX.Utility.GDbg.Assert(false, $"[InputCodeViewModel::Awake] - Monobehaviour {_monoBehaviour.name} doesn't have method '{_methodName}'");
        }

        PlaceholderText = GetPlaceHolderText();
    }

    private void OnEnable()
    {
        _inputField.onValueChanged.AddListener(OnValueChanged);
        _inputField.onSelect.AddListener(OnSelect);
        _inputField.onDeselect.AddListener(OnDeselect);
    }

    private void OnDisable()
    {
        _inputField.onValueChanged.RemoveListener(OnValueChanged);
        _inputField.onSelect.RemoveListener(OnSelect);
        _inputField.onDeselect.RemoveListener(OnDeselect);

        // Clears the guard so the next edit after re-enabling is handled directly instead of being
        // queued.
        IsProccessingNewInput = false;
    }

    public void OnConfirmPressed()
    {
        // A partial code is ignored with no sound. Only a field holding exactly CharacterLimit
        // characters is sent.
        if (IsFullCode)
        {
            if (_methodInfo != null)
            {
                string codeWithoutSeparator = _inputField.text;
                if (!_sendCodeWithSeparatorsOnConfirm)
                {
                    // With separator '-', the text "1234-5678" is sent as "12345678".
                    codeWithoutSeparator = codeWithoutSeparator.Replace(_separatorCharacter.ToString(), "");
                }

                _methodInfo.Invoke(_monoBehaviour, new object[] { codeWithoutSeparator });
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            }
        }
    }

    public void OnSelect(string value)
    {
        ShowCaret();
        // Selecting the field also gives it focus and activates it for typing, through ForceFocus.
        ForceFocus();
    }

    public void OnDeselect(string value)
    {
        HideCaret();
    }

    private void OnValueChanged(string newValue)
    {
        if (IsProccessingNewInput)
        {
            //NOTE: If input is received while processing previous input store it to process it afterwards
            _unprocessedInput.Enqueue(newValue);
        }
        else
        {
            IsProccessingNewInput = true;

            //NOTE: Forced due to sanitizing input if its empty caret gets locked to Left
            HideCaret();

            // The first value is applied now. Values that arrive before the next frame are applied
            // in arrival order by HandleNewInput's callback, so the last one ends up in the field.
            HandleNewInput(newValue);
        }
    }

    private void HandleNewInput(string newValue)
    {
        SetSanitizedCode(newValue);

        // The guard is released one frame later, and the caret is placed a frame after that
        // through UpdateCaretPosition.
        CoroutineUtils.ExecuteOnTheNextFrame(this, () =>
        {
            if (_unprocessedInput.IsEmpty())
            {
                UpdateCaretPosition();
                IsProccessingNewInput = false;
            }
            else
            {
                while (!_unprocessedInput.IsEmpty())
                {
                    SetSanitizedCode(_unprocessedInput.Dequeue());
                }

                UpdateCaretPosition();
                IsProccessingNewInput = false;
            }
        });
    }

    private void SetSanitizedCode(string value)
    {
        string newSanitizedCode = SanitizeCode(value);

        // Writing without notify keeps the sanitized text from firing onValueChanged again, which
        // would queue it as new input.
        _inputField.SetTextWithoutNotify(newSanitizedCode);

        //NOTE: Called separately due to WithoutNotify above
        RaisePropertyChanged(nameof(IsFullCode));
    }

    private void UpdateCaretPosition()
    {
        CoroutineUtils.ExecuteOnTheNextFrame(this, () =>
        {
            // Putting the caret at the end keeps typing appending after the sanitized text has
            // replaced the field's contents.
            _inputField.caretPosition = _inputField.text.Length;
            ShowCaret();
        });
    }

    private string GetPlaceHolderText()
    {
        string finalCode = string.Empty;

        // With 3 blocks of 4 characters, '0' as placeholder and '-' as separator, this builds
        // "0000-0000-0000". No separator follows the last block.
        for (int i = 0; i < _blocksOfCode; i++)
        {
            for (int j = 0; j < _charactersPerBlock; j++)
            {
                finalCode += _placeholderCharacter;
            }

            if (i < _blocksOfCode - 1)
            {
                finalCode += _separatorCharacter;
            }
        }

        return finalCode;
    }

    private void HideCaret()
    {
        SetCaretAlphaColor(0.0f);
    }

    private void ShowCaret()
    {
        SetCaretAlphaColor(1.0f);
    }

    private void SetCaretAlphaColor(float alpha)
    {
        // Only the alpha changes, so the caret keeps the colour set on the field.
        _inputField.caretColor = new Color(_inputField.caretColor.r, _inputField.caretColor.g, _inputField.caretColor.b, alpha);
    }

    private void ForceFocus()
    {
        if (!_inputField.isFocused)
        {
            // Select followed by ActivateInputField puts the field into edit mode. It runs only
            // when the field is not already focused.
            _inputField.Select();
            _inputField.ActivateInputField();
        }
    }

    [Conditional("INPUT_CODE_VIEW_MODEL_VERBOSE")]
    private void VerboseLog(string methodName, string message)
    {
        MIVAREX.Utility.GDbg.DebugLog("[InputCodeViewModel] [" + methodName + ": " + message + "]");
    }
}
