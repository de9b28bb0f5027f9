/*
 * Adapts a placed powerup pickup to the level editor. The editor's parameter setters pass
 * cooldown, powerup pool, spawn quantity, uses and duration straight to the COMMON_PowerupPickup.
 * The active-object lifecycle resets the pickup when play starts on the server, when it ends, and
 * when it is reset. Changing the powerup pool also redoes the placeable object's layers, outline
 * and shadow-projector selection.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.Character;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorPowerupPickupResponder : LevelEditorActiveObjectBase, IParameterCooldownResponder, IParameterPowerupTypeResponder, IParameterPowerupSpawnQuantityResponder, IParameterPowerupUsesResponder, IParameterPowerupDurationResponder
{
	[SerializeField]
	private COMMON_PowerupPickup _powerupPickup;

	public COMMON_PowerupPickup PowerupPickup => _powerupPickup;

	protected override void Awake()
	{
		base.Awake();
		// A serialized reference takes priority; otherwise the first pickup found on this object
		// or its children is used, and the assert reports when neither exists.
		if (_powerupPickup == null)
		{
			_powerupPickup = GetComponentInChildren<COMMON_PowerupPickup>();
		}
		GDbg.assert(_powerupPickup != null, "[LevelEditorPowerupPickupResponder] _powerupPickup is null, the pickup won't work in the Editor", null);
	}

	public override void StartActiveObject(bool newState)
	{
		base.StartActiveObject(newState);
		// Only the game server resets on start, while EndActiveObject and ResetActiveObject reset
		// the pickup whatever the role.
		if (base.GameState.IsGameServer)
		{
			_powerupPickup.ResetPowerupPickup();
		}
	}

	public override void EndActiveObject()
	{
		base.EndActiveObject();
		ResetPowerupPickup();
	}

	public override void ResetActiveObject()
	{
		base.ResetActiveObject();
		ResetPowerupPickup();
	}

	private void ResetPowerupPickup()
	{
		_powerupPickup.ResetPowerupPickup();
	}

	private void RefreshObject()
	{
		// Nothing is refreshed without a placeable object or while a UGC scene is active.
		if (!_placeableObject.IsNull() && !Singleton<FraggleCommonManager>.Instance.IsUGCSceneActive())
		{
			RefreshLayers();
			RefreshOutline();
			RefreshSelection();
		}
	}

	private void RefreshLayers()
	{
		// The default layers are recorded again first, then the whole hierarchy is moved to the
		// selection layer.
		_placeableObject.FindDefaultLayers();
		_placeableObject.SetLayerForThisAndChildren(LevelEditorPlaceableObject.SelectionLayer);
	}

	private void RefreshOutline()
	{
		Color outlineColor;
		// The outline state is read before it is cleared. The renderer cache is then rebuilt from
		// enabled renderers only, and the outline is re-applied with the same colour if it was on.
		bool isOutlineEnabled = LevelEditorOutlineManager.Instance.IsOutlineEnabled(_placeableObject.gameObject, out outlineColor);
		_placeableObject.SetOutlined(false, default(Color), true, true);
		_placeableObject.CacheOutlineRenderersEnabledOnly();
		if (isOutlineEnabled)
		{
			_placeableObject.SetOutlined(true, outlineColor, true, true);
		}
	}

	private void RefreshSelection()
	{
		if (LevelEditorManager.Instance.IsNotNull())
		{
			LevelEditorShadowProjector shadowProjector = LevelEditorManager.Instance.ShadowProjector;
			if (shadowProjector.IsNotNull())
			{
				shadowProjector.OnSelectedPlaceableObjectChanged(_placeableObject);
			}
		}
	}

	public void SetCooldown(float cooldown)
	{
		_powerupPickup.UpdateCooldownBetweenPowerups(cooldown);
	}

	public void SetRandomCooldown(float minCooldown, float maxCooldown)
	{
		_powerupPickup.UpdateRandomCooldownBetweenPowerups(minCooldown, maxCooldown);
	}

	public void SetPowerupType(List<PowerupSO> powerupSOs, bool isRandomPowerup)
	{
		if (_placeableObject.IsNotNull())
		{
			// Layers are restored before the pool changes; RefreshObject afterwards records them
			// again and puts the hierarchy back on the selection layer.
			_placeableObject.ResetLayerForThisAndChildren();
		}
		_powerupPickup.UpdatePowerupPool(powerupSOs, isRandomPowerup);
		RefreshObject();
	}

	public void SetPowerupSpawnQuantity(int spawnQuantity)
	{
		_powerupPickup.UpdateMaxPowerupsToSpawn(spawnQuantity);
	}

	public void SetPowerupUses(int uses)
	{
		_powerupPickup.UpdatePowerupStack(uses);
	}

	public void SetPowerupDuration(float duration)
	{
		_powerupPickup.UpdatePowerupDurationParam(duration);
	}
}
