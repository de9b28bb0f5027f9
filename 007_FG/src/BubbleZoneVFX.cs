/*
 * Turns a zone's state indicators on or off together. SetStateIndicators passes one flag both to
 * the indicator object's active state and to the emission controller, and skips whichever of the
 * two is left unassigned.
 */
using UnityEngine;

public class BubbleZoneVFX : MonoBehaviour
{
    [SerializeField] private Vfx_KingOfTheHill_EmissiveControl _emissionController;
    [SerializeField] protected GameObject _stateIndicatorObject;

    public void SetStateIndicators(bool active) {
        ToggleGlowingCylinder(active);
        ToggleEmission(active);
    }

    void ToggleGlowingCylinder(bool active) {
        if (_stateIndicatorObject == null) return;
        _stateIndicatorObject.SetActive(active);
    }

    void ToggleEmission(bool active) {
        if (_emissionController == null) return;
        _emissionController.ToggleKingOfTheHillEmissive(active);
    }
}
