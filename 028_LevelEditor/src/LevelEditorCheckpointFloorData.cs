/*
 * Lays out a scaled checkpoint floor in the level editor. Before the base scaling step it shows
 * one to three chevrons based on the floor's x scale, and on Awake or a reset it has the
 * checkpoint zone refresh its spawn locator directions.
 */
using UnityEngine;

public class LevelEditorCheckpointFloorData : LevelEditorScalingObjectData, ILevelEditorOnlyComponent
{
    [SerializeField] private Vector3 _defaultCamCollBarrierSize;
    [SerializeField] private Vector3 _defaultCamCollFloorSize;
    
    protected Vector3 _chevronDirection = Vector3.zero;
    
    [Header("Checkpoint Floor Data")] public GameObject _checkpoint;
    public LevelEditorCheckpointZone _checkpointZone;
    public System.Collections.Generic.List<GameObject> _chevrons;
    
    protected override void Awake()
    {
        base.Awake();
        ResetCheckpoint();
    }

    public override void UpdateObjectPositions(Vector3 scale, bool reset = false)
    {
        if (_chevrons.Count > 0)
        {
            UpdateChevron(scale);
        }
        
        base.UpdateObjectPositions(scale, reset);

        if(reset) ResetCheckpoint();
    }
    
    private void UpdateChevron(Vector3 scale)
    {
        _chevronDirection.y = 180;
        
        // Buckets scale.x: below 6 gives 1, 6 up to 12 gives 2, and 12 or more gives 3. For
        // example, x = 8 gives 2.
        int scaleValue = 0; // 0=small,1=medium,2=large -> default to small
        if (scale.x < 6) scaleValue = 1; // medium
        else if (scale.x >= 6 && scale.x < 12) scaleValue = 2; // large
        else if (scale.x >= 12) scaleValue = 3; // huge
               
        for (int i = 0; i < _chevrons.Count; i++)
        {
            // Chevron i is active only when i < scaleValue, so a value of 2 shows chevrons 0 and 1
            // and hides the rest.
            _chevrons[i].SetActive(scaleValue - 1 >= i);
        }
        
        // Two visible chevrons sit side by side at x = ±8.12. Otherwise chevron 0 is centred with
        // the others at ±18, so this branch needs at least three entries.
        if(scaleValue == 2)          
        {
            _chevrons[0].transform.localPosition = new Vector3(-8.12f, _chevrons[0].transform.localPosition.y, 5.82f);
            _chevrons[1].transform.localPosition = new Vector3(8.12f, _chevrons[1].transform.localPosition.y, 5.82f);
        }
        else
        {
            _chevrons[0].transform.localPosition = new Vector3(0, _chevrons[0].transform.localPosition.y, 5.82f);
            _chevrons[1].transform.localPosition = new Vector3(-18, _chevrons[1].transform.localPosition.y, 5.82f);
            _chevrons[2].transform.localPosition = new Vector3(18, _chevrons[2].transform.localPosition.y, 5.82f);
        }
    }
    
    private void ResetCheckpoint()
    {
        if (_checkpointZone != null)
        {
            _checkpointZone.RefreshSpawnLocatorDirections();
        }
    }
}
