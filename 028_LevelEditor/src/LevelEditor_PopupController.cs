/*
 * Configures one popup's title and body text for its type. Each time the object is enabled, the
 * matching pair of text objects is activated and the other six are deactivated. SetType only
 * stores the type, so a change becomes visible the next time the popup is enabled.
 */
using System;
using Albenia.Framework;
using Albenia.Framework.ScriptableObjects.GameEvent;
using UnityEngine;


public class LevelEditor_PopupController : MonoBehaviour
{
    /// <summary>
    /// Each value maps to one title object and one text object in OnEnable.
    /// </summary>
    public enum LevelEditorPopupType
    {
        Publish,
        ReturnToBuild,
        Delete,
        Exit
    }
    
    [Header("Type")]
    [SerializeField] private LevelEditorPopupType type;

    [Header("Text Fields")]
    [SerializeField] private GameObject _exitText;
    [SerializeField] private GameObject _publishText;
    [SerializeField] private GameObject _returnToBuildText;
    [SerializeField] private GameObject _deleteText;

    [SerializeField] private GameObject _deleteTitle;
    [SerializeField] private GameObject _quitTitleText;
    [SerializeField] private GameObject _returnToBuildTitle;
    [SerializeField] private GameObject _publishTitle;

    /// <summary>
    /// All eight text objects are set on every enable with no null checks, so every field must be
    /// assigned. A type missing from the switch would leave the objects in their previous state.
    /// </summary>
    private void OnEnable()
    {
        switch (type) 
        {
            case LevelEditorPopupType.Publish:
                _publishText.SetActive(true);
                _publishTitle.SetActive(true);
                
                _quitTitleText.SetActive(false);
                _exitText.SetActive(false);
                _deleteTitle.SetActive(false);
                _deleteText.SetActive(false);
                _returnToBuildTitle.SetActive(false);
                _returnToBuildText.SetActive(false);
                break;
            
            case LevelEditorPopupType.ReturnToBuild:
                _returnToBuildTitle.SetActive(true);
                _returnToBuildText.SetActive(true);
                
                _publishText.SetActive(false);
                _publishTitle.SetActive(false);
                _quitTitleText.SetActive(false);
                _exitText.SetActive(false);
                _deleteTitle.SetActive(false);
                _deleteText.SetActive(false);
                break;
            
            case LevelEditorPopupType.Delete:
                _deleteTitle.SetActive(true);
                _deleteText.SetActive(true);
                
                _publishText.SetActive(false);
                _publishTitle.SetActive(false);
                _quitTitleText.SetActive(false);
                _exitText.SetActive(false);
                _returnToBuildTitle.SetActive(false);
                _returnToBuildText.SetActive(false);
                break;
            
            case LevelEditorPopupType.Exit:
                _quitTitleText.SetActive(true);
                _exitText.SetActive(true);
                
                _publishText.SetActive(false);
                _publishTitle.SetActive(false);
                _deleteTitle.SetActive(false);
                _deleteText.SetActive(false);
                _returnToBuildTitle.SetActive(false);
                _returnToBuildText.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Only stores the type; the visible texts do not change until OnEnable runs again.
    /// </summary>
    public void SetType(LevelEditorPopupType type)
    {
        this.type = type;
    }

    public LevelEditorPopupType GetCurrentType()
    {
        return type;
    }
}
