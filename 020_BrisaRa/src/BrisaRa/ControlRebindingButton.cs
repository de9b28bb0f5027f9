using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    /// <summary>
    /// The button of one rebinding row: shows the bound input's glyph, or its name when there is no
    /// glyph, marks the row when the action is unbound, and keeps the bound key code the settings
    /// screen compares to report changes.
    /// </summary>
    public class ControlRebindingButton : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Image _keyImage;
        [SerializeField] private TextMeshProUGUI _keyText;
        [SerializeField] private GameObject _unassignedIndicator;

        public Button Button => _button;

        public string KeyCode { get; private set; } = string.Empty;

        public void SetData(Sprite keySprite, string keyName, bool isUnassigned, string keyCode)
        {
            KeyCode = keyCode ?? string.Empty;

            if (_keyImage != null)
            {
                _keyImage.sprite = keySprite;
                _keyImage.gameObject.SetActive(keySprite != null);
            }

            if (_keyText != null)
            {
                _keyText.text = keySprite == null ? keyName : string.Empty;
            }

            if (_unassignedIndicator != null)
            {
                _unassignedIndicator.SetActive(isUnassigned);
            }
        }
    }
}
