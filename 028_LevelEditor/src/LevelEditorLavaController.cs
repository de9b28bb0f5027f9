/*
 * Drives a rising slime volume in the level editor. Start caches the options singleton, starts an
 * upward velocity when slime movement is on, and raises the object if the kill zone's top sits
 * below a fixed height. FixedUpdate then reads the manager's game mode on each physics step: it
 * consumes a one-shot reset flag, keeps the slime rising until a height cap, or freezes it through
 * StopGoop.
 */
using Albenia.Framework;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public class LevelEditorLavaController : LevelEditorActiveObjectBase
{
    [Header("Transforms")]
    public Transform lavaVisuals;
    public Transform lavaKillZone;
    public Vector3 startingPosition;
	
	[Header("Rigidbody")]
	public Rigidbody goopRigidbody;

    private LevelEditorOptionsSingleton _levelOptions;

    protected override void Start()
    {
	    base.Start();
	    if(Helpers.IsNull(_levelOptions))
	    {
		    _levelOptions = Singleton<LevelEditorOptionsSingleton>.Instance;
	    }

	    if(_levelOptions.SlimeMovement)
	    {
		    goopRigidbody.velocity = Vector3.up * _levelOptions.CurrentSlimeSpeedValue;
	    }
		
	    BoxCollider bc = lavaKillZone.GetComponent<BoxCollider>();
	    if(Helpers.IsNotNull(bc))
	    {
		    // Top of the kill-zone box: e.g. a top at -80 gives offset 5.1, so the object moves up
		    // 5.1; a top above -74.9 leaves it unchanged.
		    Vector3 pos = bc.transform.position + bc.center;
		    pos.y += bc.size.y*0.5f;
			
		    float GoopDeathHeight = -74.9f;
		    float offset = GoopDeathHeight - pos.y;
			
		    if(offset > 0f)
		    {
			    Vector3 p = transform.position;
			    p.y += offset;
			    transform.position = p;
		    }
	    }
    }

    protected virtual void FixedUpdate()
    {
	    LevelEditorManager editorMgr = LevelEditorManager.Instance;
		
	    if(editorMgr.GameMode.SlimeReset)
	    {
		    ResetHeightAndVelocity();
		    // Clearing the flag makes the reset run once per request instead of every step.
		    editorMgr.GameMode.SlimeReset = false;
	    }
	    else if(editorMgr.GameMode.SlimeMovement)
	    {
		    if (_levelOptions.SlimeMovement)
		    {
			    goopRigidbody.velocity = Vector3.up * _levelOptions.CurrentSlimeSpeedValue;
				
				// The cap is SlimeHeightMAX times the percentage, e.g. 100 * 0.5 = 50. StopGoop
				// overrides the velocity set just above.
				if (lavaVisuals.localPosition.y > (LevelEditorOptionsSingleton.Instance.SlimeHeightMAX * LevelEditorOptionsSingleton.Instance.CurrentSlimeHeightPercentage))
				{
					StopGoop();
				}
				else if (goopRigidbody.isKinematic)
				{
					goopRigidbody.isKinematic = false;
				}
			}
		}
		else
		{
			StopGoop();
		}
    }

    public void StopGoop()
    {
	    goopRigidbody.velocity = Vector3.zero;
	    goopRigidbody.isKinematic = true;
    }

    public void ResetHeightAndVelocity()
    { 
	    // Only y is reset to the minimum; x and z are kept, and rising restarts even if slime
	    // movement is off.
	    if (lavaVisuals.localPosition.y != _levelOptions.SlimeHeightMIN)
	    {
		    lavaVisuals.localPosition = new Vector3(lavaVisuals.localPosition.x, (float)_levelOptions.SlimeHeightMIN, lavaVisuals.localPosition.z);
	    }

	    goopRigidbody.velocity = Vector3.up * _levelOptions.CurrentSlimeSpeedValue;
    }

    public void ResetHeight()
    {
	    if (lavaVisuals.localPosition.y != _levelOptions.SlimeHeightMIN)
	    {
		    lavaVisuals.localPosition = new Vector3(lavaVisuals.localPosition.x, (float)_levelOptions.SlimeHeightMIN, lavaVisuals.localPosition.z);
	    }
	}
}
