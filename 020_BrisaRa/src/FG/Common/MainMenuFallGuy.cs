/*
 * Shows or hides a main-menu character together with its plinth, either at once or by tweening the
 * plinth up from, or down to, 5 units below its resting local position. The resting position is
 * captured once, on Awake or on the first SetFallGuyActive call, whichever runs first. The party
 * name tag is only ever shown while the local player is in a party with others. Setting
 * CustomisationSelection applies the customisation to this object right away.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using DG.Tweening;
using JetBrains.Annotations;
using MIVAREX.Utility;
using BrisaRa.UI;
using BrisaRa;
using UnityEngine;

namespace FG.Common
{
public class MainMenuFallGuy : MonoBehaviour
{
	[NonSerialized]
	public PartyNameTag partyNameTag;

	[UnityEngine.SerializeField]
	private float _animationDuration = 0.7f;
	[SerializeField]
	private GameObject _plinthGameObject;

	[CanBeNull]
	[UnityEngine.SerializeField]
	private FallGuyPreviewEmoteHandler _previewEmoteHandler;

	private CustomisationSelections customisationSelection;

	private Vector3 _restingPlinthLocalPos;
	private Vector3 _offsetLocalPos;
	private const float TweenOffset = 5f;

	private Tweener _currentMoveTween;

	public long LastPlayedEmoteServerTimestamp { get; set; }

	[CanBeNull]
	public FallGuyPreviewEmoteHandler PreviewEmoteHandler => _previewEmoteHandler;

	public CustomisationSelections CustomisationSelection
    {
        get => customisationSelection;
        // Every assignment reapplies the customisations through CustomisationManager, even if the
        // same value is set again.
        set
        {
			customisationSelection = value;
            Singleton<CustomisationManager>.Instance.ApplyCustomisationsToFallGuy(gameObject, customisationSelection);
        }
    }

	protected void Awake()
	{
		TryStoreInitialState();
	}

    private void OnDestroy()
    {
        _currentMoveTween?.Kill();
	}

	/// <summary>
	/// Guarded by _initialStateWasStored so the rest position is read only once. Example: a resting
	/// local y of 0 gives an offset y of -5.
	/// </summary>
	private void TryStoreInitialState()
	{
		if (_initialStateWasStored)
		{
			return;
		}

		_initialStateWasStored = true;

		_restingPlinthLocalPos = _plinthGameObject.transform.localPosition;
		_offsetLocalPos = _restingPlinthLocalPos;
		_offsetLocalPos.y -= TweenOffset;
	}

	public void ShowNameTag(bool active)
	{
		// Requests to show the tag are ignored outside a party with others, but hiding always goes
		// through.
		if (active && !PartyStateManager.Instance.IsInPartyWithOthers())
		{
			return;
		}

		if (partyNameTag != null)
		{
			partyNameTag.gameObject.SetActive(active);
		}
	}

	public void SetFallGuyActive(bool active, bool animated = false)
	{
		TryStoreInitialState();

		if (_plinthGameObject == null)
		{
			return;
		}

		if (animated)
		{
			// Any running tween is completed before a new one starts, so two tweens never move the
			// plinth at once.
			_currentMoveTween?.Complete();
			_currentMoveTween = null;
			if (active)
			{
				if (!_plinthGameObject.activeSelf)
				{
					_plinthGameObject.SetActive(true);
				}
				if (!gameObject.activeSelf)
				{
					gameObject.SetActive(true);
				}

				// The plinth snaps down to the offset and then tweens up to rest. The name tag
				// appears only when the tween completes.
				_plinthGameObject.transform.localPosition = _offsetLocalPos;
				_currentMoveTween = _plinthGameObject.transform
					.DOLocalMove(_restingPlinthLocalPos, _animationDuration)
					.OnComplete(OnAnimatedInComplete);
			}
			else
			{
				// The tag is hidden first. The objects stay active until OnAnimatedOutComplete
				// deactivates them after the tween ends.
				ShowNameTag(false);
				_currentMoveTween = _plinthGameObject.transform
					.DOLocalMove(_offsetLocalPos, _animationDuration)
					.OnComplete(OnAnimatedOutComplete);
			}
		}
        else
		{
			_currentMoveTween?.Complete();
			_currentMoveTween = null;
			ShowNameTag(active);

			if (active)
			{
					// The plinth is only reset to rest when it was inactive, so a visible plinth
					// is not moved.
					if (!_plinthGameObject.activeSelf)
					{
						_plinthGameObject.transform.localPosition = _restingPlinthLocalPos;
					}
			}

			if (_plinthGameObject.activeSelf != active)
			{
				_plinthGameObject.SetActive(active);
			}
			if (gameObject.activeSelf != active)
			{
				gameObject.SetActive(active);
			}
		}
	}

	private void OnAnimatedInComplete()
	{
		// The tag is shown only if the character is still active when the tween ends.
		if (gameObject.activeSelf)
		{
			ShowNameTag(true);
		}
    }

	private void OnAnimatedOutComplete()
	{
            _plinthGameObject.SetActive(false);
            gameObject.SetActive(false);
	}

	private bool _initialStateWasStored = false;
    private bool _isVisible;

    [HideInInspector]
    public bool waitingForPlayerInfo = false;
}
}
