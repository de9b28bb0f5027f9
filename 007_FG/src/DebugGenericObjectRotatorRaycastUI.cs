/*
 * Debug panel that ties four sliders to the tuning values of the first GenericObjectRotatorRaycast
 * found in the scene. Awake finds the rotator and subscribes one callback per slider. OnEnable
 * copies the rotator's current values into the sliders and their text fields. Each slider callback
 * writes the new value to the rotator and echoes the rotator's value back as text. The text fields
 * are only written, never read, so the sliders are the only way this panel changes the rotator.
 */
using MIVAREX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugGenericObjectRotatorRaycastUI : MonoBehaviour
{
    //------------------------------------------------------------------------
    //-------***** Private Properties
    //------------------------------------------------------------------------
    private GenericObjectRotatorRaycast _genericObjectRotatorRaycast;

    //------------------------------------------------------------------------
    //-------***** Public Properties
    //------------------------------------------------------------------------
    public Slider _rotateSpeedSlider;
    public TMP_InputField _rotateSpeedTextField;
    public Slider _deltaSlider;
    public TMP_InputField _deltaTextField;
    public Slider _inertiaDurationSlider;
    public TMP_InputField _intertiaDurationTextField;
    public Slider _inertiaMaxSpeedSlider;
    public TMP_InputField _inertiaMaxSpeedTextField;

    //------------------------------------------------------------------------
    //-------***** Init
    //------------------------------------------------------------------------
    private void Awake()
    {
        // Looked up once, so a rotator created after this Awake is never picked up; OnEnable
        // checks for null before reading from it.
        _genericObjectRotatorRaycast = FindObjectOfType<GenericObjectRotatorRaycast>();
        _rotateSpeedSlider.onValueChanged.AddListener(OnRotateSpeedSliderChanged);
        _deltaSlider.onValueChanged.AddListener(OnDeltaChanged);
        _inertiaDurationSlider.onValueChanged.AddListener(OnInertiaDuration);
        _inertiaMaxSpeedSlider.onValueChanged.AddListener(OnInertiaMaxSpeed);
    }

    private void OnEnable()
    {
        if (_genericObjectRotatorRaycast == null)
        {
            GDbg.DebugLogError("DebugGenericObjectRotatorRaycastUI:: you need GenericObjectRotatorRaycast in the scene to use DebugGenericObjectRotatorRaycastUI");
            return;
        }

        // Setting Slider.value clamps to the slider's range and fires onValueChanged when the
        // value changes, so the callbacks below also run here and write the clamped value back: a
        // rotator speed of 500 against a slider maximum of 100 becomes 100.
        _rotateSpeedSlider.value = _genericObjectRotatorRaycast.RotateSpeed;
        _rotateSpeedTextField.text = _genericObjectRotatorRaycast.RotateSpeed.ToString();
        _deltaSlider.value = _genericObjectRotatorRaycast.DeltaThreshold;
        _deltaTextField.text = _genericObjectRotatorRaycast.DeltaThreshold.ToString();
        _inertiaDurationSlider.value = _genericObjectRotatorRaycast.InertiaDuration;
        _intertiaDurationTextField.text = _genericObjectRotatorRaycast.InertiaDuration.ToString();
        _inertiaMaxSpeedSlider.value = _genericObjectRotatorRaycast.InertiaMaxSpeed;
        _inertiaMaxSpeedTextField.text = _genericObjectRotatorRaycast.InertiaMaxSpeed.ToString();
    }

    //------------------------------------------------------------------------
    //-------***** Callbacks
    //------------------------------------------------------------------------
    private void OnRotateSpeedSliderChanged(float newValue)
    {
        // The text is read back from the rotator after the assignment, so it shows what the
        // property stored rather than the raw slider value.
        _genericObjectRotatorRaycast.RotateSpeed = newValue;
        _rotateSpeedTextField.text = _genericObjectRotatorRaycast.RotateSpeed.ToString();
    }

    private void OnDeltaChanged(float newValue)
    {
        _genericObjectRotatorRaycast.DeltaThreshold = newValue;
        _deltaTextField.text = _genericObjectRotatorRaycast.DeltaThreshold.ToString();
    }

    private void OnInertiaDuration(float newValue)
    {
        _genericObjectRotatorRaycast.InertiaDuration = newValue;
        _intertiaDurationTextField.text = _genericObjectRotatorRaycast.InertiaDuration.ToString();
    }

    private void OnInertiaMaxSpeed(float newValue)
    {
        _genericObjectRotatorRaycast.InertiaMaxSpeed = newValue;
        _inertiaMaxSpeedTextField.text = _genericObjectRotatorRaycast.InertiaMaxSpeed.ToString();
    }
}
