/*
 * Backs a debug panel for character performance settings held by the PerformanceManager singleton.
 * A timer refreshes a label that counts characters per detail level, first 0.1 seconds after start
 * and then every _updateTime seconds. Button handlers flip or adjust a manager setting and then
 * call UpdateUI. UpdateUI mirrors every setting on the panel and has the manager apply them, so a
 * change takes effect only through that call.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVAREX.Utility;

public class PerformanceTool : MonoBehaviour
{
    [SerializeField] Text _numCharacters;
    [SerializeField] Text _collisionsOnOff;
    [SerializeField] Text _characterIKOnOff;
    [SerializeField] Text _upperBodiesOnOff;
    [SerializeField] Text _costumeShadowsOnOff;
    [SerializeField] Text _characterAnimsOnOff;
    [SerializeField] Text _forceSolverIterations;
    [SerializeField] Text _numSolverIterations;
    [SerializeField] Text _forceGFXLods;
    [SerializeField] Text _forcedLodNum;
    [SerializeField] float _updateTime = 0.5f;
    float _statsTimer = 0.1f;
    PerformanceManager _perfMan;

    // Start is called before the first frame update
    void Start()
    {
        _perfMan = Singleton<PerformanceManager>.Instance;
        if (null == _perfMan) Debug.LogError("Performance manager instance does not exist");
        UpdateStats();
        UpdateUI();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer runs only while it is positive, so an _updateTime of zero or less stops
        // refreshing after the first refresh.
        if (_statsTimer > 0.0f)
        {
            _statsTimer -= Time.deltaTime;
            if (_statsTimer <= 0.0f)
            {
                if (null != _perfMan) UpdateStats();
                _statsTimer = _updateTime;
            }
        }
    }

    void UpdateStats()
    {
        int numOff = 0;
        int numLow = 0;
        int numMed = 0;
        int numHigh = 0;

        // Each character is put in a bucket by its controller's read-only detail level; levels not
        // listed are counted in no bucket.
        foreach (var character in _perfMan.GetCharacters())
        {
            switch (character._characterController.Lod_ReadOnly)
            {
                case FG.Common.LODs.LodLevel.Disabled:
                case FG.Common.LODs.LodLevel.Off:
                    numOff++;
                    break;
                case FG.Common.LODs.LodLevel.Low:
                    numLow++;
                    break;
                case FG.Common.LODs.LodLevel.Medium:
                    numMed++;
                    break;
                case FG.Common.LODs.LodLevel.High:
                // A forced full level counts as high detail, together with High.
                case FG.Common.LODs.LodLevel.Default:
                    numHigh++;
                    break;
                default:
                    break;
            }
        }
        
        // The leading figure is the manager's own count, followed by the buckets, for example "12
        // -  H:5 M:4 L:2 Off:1".
        string outText = _perfMan.GetNumCharacters().ToString();
        outText += " -  H:" + numHigh.ToString() + " M:" + numMed.ToString() + " L:" + numLow.ToString() + " Off:" + numOff.ToString();
        _numCharacters.text = outText;
    }

    public void OnToggleCharacterCollisions()
    {
        // Each toggle handler inverts one manager flag, and the panel then refreshes and reapplies
        // all settings.
        _perfMan.DisableAllCharacterCollision = !_perfMan.DisableAllCharacterCollision;
        UpdateUI();
    }

    public void OnToggleCharacterIK()
    {
        _perfMan.DisableAllCharacterIK = !_perfMan.DisableAllCharacterIK;
        UpdateUI();
    }

    public void OnToggleCharacterUpperBodies()
    {
        _perfMan.DisableAllUpperBodies = !_perfMan.DisableAllUpperBodies;
        UpdateUI();
    }

    public void OnToggleCostumeShadows()
    {
        _perfMan.DisableCostumeShadows = !_perfMan.DisableCostumeShadows;
        UpdateUI();
    }

    public void OnToggleCharacterAnims()
    {
        _perfMan.DisableAllCharacterAnims = !_perfMan.DisableAllCharacterAnims;
        UpdateUI();
    }

    public void OnToggleSolverIterations()
    {
        _perfMan.ForceSolverIterations = !_perfMan.ForceSolverIterations;
        UpdateUI();
    }

    public void OnUpdateSolverIterations(int amount)
    {
        // The amount is signed, so a button can pass -1 or +1 to step the count.
        _perfMan.NumSolverIterations += amount;
        UpdateUI();
    }

    public void OnToggleGFXLod()
    {
        _perfMan.ForceCharacterGFXLod = !_perfMan.ForceCharacterGFXLod;
        UpdateUI();
    }

    public void OnUpdateGFXLod(int amount)
    {
        _perfMan.CharacterGFXLod += amount;
        UpdateUI();
    }

    void UpdateUI()
    {
        // The disable flags are inverted, so an indicator shows when its feature is active.
        SetOnOffButton(!_perfMan.DisableAllCharacterCollision, _collisionsOnOff);
        SetOnOffButton(!_perfMan.DisableAllCharacterIK, _characterIKOnOff);
        SetOnOffButton(!_perfMan.DisableAllUpperBodies, _upperBodiesOnOff);
        SetOnOffButton(!_perfMan.DisableCostumeShadows, _costumeShadowsOnOff);
        SetOnOffButton(!_perfMan.DisableAllCharacterAnims, _characterAnimsOnOff);
        
        // The forcing flags are shown as they are, next to their current counts.
        SetOnOffButton(_perfMan.ForceSolverIterations, _forceSolverIterations);
        SetCounter(_perfMan.NumSolverIterations, _numSolverIterations);
        SetOnOffButton(_perfMan.ForceCharacterGFXLod, _forceGFXLods);
        SetCounter(_perfMan.CharacterGFXLod, _forcedLodNum);

        // Called last so the manager acts on the values the handler has just changed.
        _perfMan.ApplyControls();
    }

    void SetOnOffButton(bool onOff, Text textItem)
    {
        // Shows or hides the indicator object rather than changing its text.
        textItem.gameObject.SetActive(onOff);
    }

    void SetCounter(int value, Text textItem)
    {
        textItem.text = value.ToString();
    }
}
