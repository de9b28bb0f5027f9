/*
 * Builds a full-screen TextMeshPro watermark that places coloured field values among rows of the
 * user's support ID, repeated to fill the screen width. Setup first precomputes the repeated rows
 * that go above and below the field block. It then copies each field's StringValue into
 * _fieldValues and renders once. After that, dynamic fields push changes through
 * HandleFieldUpdated, which renders again only when a processed value differs. A login handler and
 * a polling coroutine rebuild the repeated rows when the support ID or the screen size changes.
 * One shared string builder serves every build and is left empty afterwards.
 */
using Rennelor.Strings;
using System;
using System.Collections;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class BuildWatermarkText : MonoBehaviour
    {
        /// <summary>
        /// TextMeshPro rich-text colour tag: {0} is the RGBA hex string from ColorUtility and {1}
        /// is the field value.
        /// </summary>
        private const string FieldStringFormat = "<color #{0}>{1}</color>";
        public const bool ShowRepeatedText = false;

        [SerializeField] private TMP_Text _textField;
        [SerializeField] private BaseBuildWatermarkField[] _fields;
        [SerializeField] private Color _fieldColor;
        [SerializeField] private Color _repeatedTextColor;
        [SerializeField, Tooltip("Number of rows of repeated text on screen, to fill it from top to bottom")] 
        private int _numRepeatedTextRows = 35;
        [SerializeField, Tooltip("The index of the row to start drawing the fields in the repeated text (zero-indexed)")] 
        private int _fieldsStartOnRowIndex = 20;

        private CanvasScaler _canvasScaler;
        private string _fieldColorString;
        private string _repeatedTextColorString;
        private Events.EventSystem.Handle? _loginSuccessfulEvent;
        /// <summary>
        /// One slot per entry in _fields, in the same order; null slots are skipped when the lines
        /// are laid out.
        /// </summary>
        private string[] _fieldValues;
        private MTStringBuilder _stringBuilder;
        private string _supportId;
        /// <summary>
        /// One line of the support ID repeated to span the screen width; it stays null until a
        /// support ID is known.
        /// </summary>
        private string _otherTextLineString;
        /// <summary>
        /// Precomputed rows drawn before and after the field lines, rebuilt by
        /// BuildOtherTextStrings.
        /// </summary>
        private string _textAboveFields;
        private string _textBelowFields;
        /// <summary>
        /// Screen size at the last width measurement; the default (0,0) means it was never
        /// measured, and the polling routine then does nothing.
        /// </summary>
        private Vector2Int _lastScreenSize;
        public enum ValueType { Static, Dynamic }

        private void Start()
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1f;
            Setup();
        }

        /// <summary>
        /// The builder must exist before BuildOtherTextStrings runs, and SetupFields must fill
        /// _fieldValues before UpdateWatermarkText reads it.
        /// </summary>
        private void Setup()
        {
            _canvasScaler = GetComponentInParent<CanvasScaler>();
            _fieldColorString = ColorUtility.ToHtmlStringRGBA(_fieldColor);
            _repeatedTextColorString = ColorUtility.ToHtmlStringRGBA(_repeatedTextColor);
            _stringBuilder = new MTStringBuilder();

            BuildOtherTextStrings();
            SetupFields();
            UpdateWatermarkText();
        }

        private void OnDestroy()
        {
            // The ?. operator skips deregistration when no broadcaster instance exists.
            Events.Broadcaster.Instance?.Deregister(_loginSuccessfulEvent);
        }

        private void SetupFields()
        {
            _fieldValues = new string[_fields.Length];

            for (var i = 0; i < _fields.Length; ++i)
            {
                var field = _fields[i];

                // A field that got no StringValue in Awake keeps a null slot and never shows.
                if (field.StringValue == null)
                {
                    _fieldValues[i] = null;
                    continue;
                }

                _fieldValues[i] = ProcessFieldString(field.StringValue.Value);

                // Only dynamic fields are subscribed; a static value is read once here and later
                // changes to it are not shown.
                if (field.ValueType == ValueType.Dynamic)
                {
                    // Copies the loop index so each callback writes to its own slot.
                    var innerIndex = i;
                    // A UniRx ReactiveProperty emits its current value on subscribe; that first
                    // call finds an equal slot and returns without rendering again.
                    field.StringValue.Subscribe(value => HandleFieldUpdated(innerIndex, value));
                }
            }
        }

        private void HandleFieldUpdated(int index, string value)
        {
            value = ProcessFieldString(value);

            if (_fieldValues[index] == value)
            {
                return;
            }

            _fieldValues[index] = value;
            UpdateWatermarkText();
        }

        private string ProcessFieldString(string value)
        {
            // If we're dynamically updating the fields, the width of the watermark panel may change. Pad out each
            // item to compensate for this.
            if (value != null)
            {
                value += " ";
            }

            return value;
        }

        private void UpdateWatermarkText()
        {
            // fieldIndex is shared across lines, so the inner loop resumes where the previous line
            // stopped.
            var fieldIndex = 0;

            if (_textAboveFields != null)
            {
                _stringBuilder.Append(_textAboveFields);
            }

            for (var fieldLine = 0; fieldLine < _fieldValues.Length; fieldLine++)
            {
                while (fieldIndex < _fieldValues.Length)
                {
                    var fieldValue = _fieldValues[fieldIndex++];

                    if (fieldValue != null)
                    {
                        _stringBuilder.AppendFormat(FieldStringFormat, _fieldColorString, fieldValue);
                        break;
                    }
                }

                // Every line ends with the repeated support-ID text, whether or not it holds a
                // field.
                _stringBuilder.AppendLine(_otherTextLineString);
            }

            if (_textBelowFields != null)
            {
                _stringBuilder.Append(_textBelowFields);
            }

            _textField.text = _stringBuilder.ToString();
            _stringBuilder.Clear();
        }

        private void BuildOtherTextStrings()
        {
            // Without a support ID, _otherTextLineString keeps its previous value, which is null
            // at first.
            if (_supportId != null)
            {
                var numLoops = GetNumRepeatedSupportIdsOnSingleLine();

                for (var j = 0; j < numLoops; ++j)
                {
                    _stringBuilder.Append(_supportId);
                }

                // The builder is not cleared here, so this repeated line also becomes row 0 of
                // _textAboveFields.
                _otherTextLineString = _stringBuilder.ToString();
            }

            // Ends row 0. Rows 1 to _fieldsStartOnRowIndex-1 follow, so with the default of 20 the
            // fields begin on row 20.
            _stringBuilder.AppendLine(null);

            for (var i = 1; i < _fieldsStartOnRowIndex; ++i)
            {
                _stringBuilder.AppendLine(_otherTextLineString);
            }

            _textAboveFields = _stringBuilder.ToString();
            _stringBuilder.Clear();

            // _textBelowFields is rebuilt only once a support ID is known; until then it stays
            // null and nothing is drawn below the fields.
            if (_supportId != null)
            {
                // Rows left after the block above and one row per field. For example, 35 - (20 +
                // 5) gives 10 rows, and a negative result draws none.
                var numRowsBelow = _numRepeatedTextRows - (_fieldsStartOnRowIndex + _fields.Length);

                for (var i = 0; i < numRowsBelow; ++i)
                {
                    _stringBuilder.AppendLine(_otherTextLineString);
                }

                _textBelowFields = _stringBuilder.ToString();
            }

            _stringBuilder.Clear();
        }

        /// <summary>
        /// Measures the support ID's rendered width by setting it as the text for a moment, then
        /// restores the old text and divides the visible width, in canvas reference units, by that
        /// width.
        /// </summary>
        private int GetNumRepeatedSupportIdsOnSingleLine()
        {
            // Save the old text
            var oldText = _textField.text;

            // Set the text to the support ID on its own
            _textField.text = _supportId;
            _textField.ForceMeshUpdate();

            // Get the width of the string
            var renderedValues = _textField.GetRenderedValues();
            var renderedWidth = renderedValues.x;

            // Get back the original text
            _textField.text = oldText;
            _textField.ForceMeshUpdate();

            _lastScreenSize = new Vector2Int(Screen.width, Screen.height);

            var currentApectRatio = (float)Screen.width / Screen.height;
            var referenceAspectRatio = _canvasScaler.referenceResolution.x / _canvasScaler.referenceResolution.y;
            // The visible width in reference units scales with aspect ratio. For example, a
            // 1920x1080 reference on a 2560x1080 screen gives 2.370 / 1.778 = 1.333, so 2560
            // units; an ID 200 units wide then needs ceil(12.8) = 13 copies.
            var referenceResolutionToScreenScaleFactor = currentApectRatio / referenceAspectRatio;
            var horizontalScreenSpaceToFill = _canvasScaler.referenceResolution.x * referenceResolutionToScreenScaleFactor;

            var numLoops = Mathf.CeilToInt(horizontalScreenSpaceToFill / renderedWidth);
            return numLoops;
        }

        private void HandleLoginSucceeded(LoginSuccessfulEvent evt)
        {
            var userId = BuildWatermarkUtils.TryGetUsersSupportId();

            // _supportId carries a trailing space, so it is trimmed before comparing; a null or
            // unchanged ID leaves the text as it is.
            if (userId == null || userId == _supportId?.TrimEnd())
            {
                return;
            }

            // The trailing space separates the repeated copies on a line.
            _supportId = userId + " ";
            BuildOtherTextStrings();
            UpdateWatermarkText();
        }

        private IEnumerator CheckForScreenSizeChangeRoutine()
        {
            while (true)
            {
                // Rebuilds only when a support ID exists, a size was recorded and the screen now
                // differs from it; the rebuild records the new size.
                if (_supportId != null && _lastScreenSize != default && (
                    Screen.width != _lastScreenSize.x ||
                    Screen.height != _lastScreenSize.y
                ))
                {
                    BuildOtherTextStrings();
                    UpdateWatermarkText();
                }

                yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(5f);
            } 
        }
    }
}
