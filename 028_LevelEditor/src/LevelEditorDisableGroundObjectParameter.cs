/*
 * Toggles a placeable's default ground object as a bool editor parameter, moves an optional
 * replacement ground object to match and tells IParameterDisableGroundObjectResponder components
 * about the new state. The value is set from Start in the level editor, Read, the menu callback
 * and CopyActiveParameters, and each of these goes through SetGroundObjectEnable. That method
 * stores the value, switches the ground, places the replacement and notifies responders. In the
 * level editor it then rebuilds the owning placeable's outline, colliders and shadow. Write saves
 * CurrentVal under the schema's HasGroundObjectDisabled field, and Read passes that field back in
 * unchanged.
 */
using FG.Common.LevelEditor.Serialization;
using UnityEngine;

[RequireComponent(typeof(LevelEditorPlaceableObject))]
public class LevelEditorDisableGroundObjectParameter
  : LevelEditorBoolParameter, ILevelEditorOnlyComponent
{
    // text ids
    private string DisableGroundObjectNameID = "disable ground object";
    public string LocalisedDisableGroundEditorName => GetEditorNameID(DisableGroundObjectNameID);

    /// <summary>
    /// Filled in Awake from all children; OnValueChanged refills it if it is still null, which
    /// happens when a value arrives before Awake has run.
    /// </summary>
    private IParameterDisableGroundObjectResponder[] _responders;
    [SerializeField] protected GameObject _groundObj;
    [SerializeField] protected GroundObjectSetting _replacementGroundObj;
    [System.Serializable]
    public struct GroundObjectSetting
    {
        public GameObject GroundReplacement;
        /// <summary>
        /// Local position the replacement returns to whenever the default ground is active again.
        /// </summary>
        public Vector3 GroundReplacementDefaultPos;
    }

    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterDisableGroundObjectResponder>();
    }

    protected override void Start()
    {
        // This override does not call the base Start, so outside the level editor nothing is
        // applied here, and inside it the value goes through SetGroundObjectEnable rather than
        // SetValue.
        if(!FG.Common.Fraggle.FraggleCommonManager.Instance.IsInLevelEditor)
        {
            return;
        }

        SetGroundObjectEnable(CurrentVal);
    }

    public static string GetEditorNameID(string text)
    {
        return LevelEditorStringIDUtils.GetGeneric(text);
    }

    protected override void OnValueChanged(bool val)
    {
        if(_responders == null)
        {
            _responders = GetComponentsInChildren<IParameterDisableGroundObjectResponder>();
        }

        for (int responderIndex = 0; responderIndex < _responders.Length; responderIndex++)
        {
            _responders[responderIndex].SetGroundObjectEnable(val);
        }
    }

    protected override LevelEditorGenericParameter<bool> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorDisableGroundObjectParameter>();
    }

    public void SetGroundObjectEnable(bool isDefaultGroundActive)
    {
        // Without a ground object the call returns before touching _currentVal, so the stored
        // value stays as it was.
        if (Albenia.Framework.Helpers.IsNull(_groundObj))
        {
            Rennelor.Logging.MTLog.Debug.LogError(Rennelor.Logging.Category.None, "LevelEditorDisableGroundObjectParameter has invalid ground Obj" + this);
            return;
        }
      
        // Writing the field directly skips SetValue and OnValueChanged; responders are reached
        // through the replacement loop below instead, and only when a replacement object is set.
        _currentVal = isDefaultGroundActive;
        _groundObj.SetActive(isDefaultGroundActive);

        // update replacement ground obj
        if(Albenia.Framework.Helpers.IsNotNull(_replacementGroundObj.GroundReplacement))
        {
            // Active ground sends the replacement back to its stored local position; disabled
            // ground gives it the ground object's world position so it stands in its place.
            if (isDefaultGroundActive)
            {
                _replacementGroundObj.GroundReplacement.transform.localPosition = _replacementGroundObj.GroundReplacementDefaultPos;
            }
            else
            {
                _replacementGroundObj.GroundReplacement.transform.position = _groundObj.transform.position;
            }

            IParameterDisableGroundObjectResponder[] replacementResponders = _replacementGroundObj.GroundReplacement.GetComponentsInChildren<IParameterDisableGroundObjectResponder>();
            
            // A replacement with no responders of its own falls back to this object's children, so
            // the same responders OnValueChanged uses still hear the change.
            if(replacementResponders.Length == 0)
            {
                replacementResponders = GetComponentsInChildren<IParameterDisableGroundObjectResponder>();
            }

            for (int responderIndex = 0; responderIndex < replacementResponders.Length; responderIndex++)
            {
                replacementResponders[responderIndex].SetGroundObjectEnable(_currentVal);
            }
        }

        if (FG.Common.Fraggle.FraggleCommonManager.Instance.IsInLevelEditor)
        {
            LevelEditorPlaceableObject placeableObject = gameObject.GetComponentInParent<LevelEditorPlaceableObject>();

            if (Albenia.Framework.Helpers.IsNotNull(placeableObject) && Albenia.Framework.Helpers.IsNotNull(LevelEditorOutlineManager.Instance))
            {
                // Outline state is read before clearing so it can be put back after the renderer
                // cache is rebuilt from enabled renderers only, since switching the ground changed
                // which renderers are active.
                bool isOutlineEnabled = LevelEditorOutlineManager.Instance.IsOutlineEnabled(placeableObject.gameObject, out Color outlineColor);
                placeableObject.SetOutlined(false, default(Color), true);

                placeableObject.CacheOutlineRenderersEnabledOnly();

                if (isOutlineEnabled)
                {
                    placeableObject.SetOutlined(true, outlineColor, true);
                }

                // Colliders are reprocessed and re-registered because the ground object's
                // colliders were just switched on or off.
                placeableObject.ProcessColliders();
                LevelEditorPlaceableObject.RegisterAllCollidersForPlaceable(placeableObject);
                placeableObject.CorrectColliders();
                placeableObject.OnApplicationStateChanged();

                LevelEditorShadowProjector shadowManager = FG.Common.LevelEditorManager.Instance.ShadowProjector;
                // The shadow projector is refreshed only when this placeable is the current
                // selection.
                if (Albenia.Framework.Helpers.IsNotNull(shadowManager) && FG.Common.LevelEditorManager.Instance.SelectedObject == placeableObject)
                {
                    shadowManager.OnSelectedPlaceableObjectChanged(placeableObject);
                }
            }
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // A schema without the field leaves the current value in place.
        if (schema.HasGroundObjectDisabled == null)
        {
            return;
        }
        SetGroundObjectEnable((bool)schema.HasGroundObjectDisabled);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.HasGroundObjectDisabled = CurrentVal;
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        LevelEditorDisableGroundObjectParameter originalParam = originalObject.GetComponent<LevelEditorDisableGroundObjectParameter>();
        if (Albenia.Framework.Helpers.IsNull(originalParam))
        {
            Rennelor.Logging.MTLog.Debug.LogError(Rennelor.Logging.Category.None, "Failed to clone LevelEditorDisableGroundObjectParameter");
        }
        SetGroundObjectEnable(originalParam.CurrentVal);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    { 
        ParameterSelected parameterSelected = null;
        // A preview callback is passed only when previewing is turned on; otherwise the entry gets
        // null.
        if(_shouldPreview)
        {
            parameterSelected = new ParameterSelected(PreviewParameters);
        }

        // Choosing a value in the menu applies it straight through SetGroundObjectEnable, with no
        // SetValue call.
        return ParameterUtils.CreateSingleBoolEntryArray(LocalisedDisableGroundEditorName, CurrentVal, ParameterWrapMode.Wrap, value =>
        {
            _currentVal = value;
            SetGroundObjectEnable(value);
        }, parameterSelected, false, false, 1f);
    }
}
