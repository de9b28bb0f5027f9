/*
 * Shows a paged tutorial prompt by toggling canvas groups and skeleton animations. Awake records
 * whether any page has an animation and hides every page. SetActive(true) opens the root group and
 * the first page, OpenNextPage moves forward one page at a time, and SetActive(false) hides
 * everything and rewinds to the first page. CloseCurrentPage hides the root group and the current
 * page without rewinding, and IsActive reflects whichever of these ran last.
 */
using System;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using Spine.Unity;
using TMPro;
using UnityEngine;

namespace BrisaRa.Tutorial
{
	[RequireComponent(typeof(TutorialStepId))]
	public class TutorialPromptViewModel : ViewModel
	{
		[Serializable]
		public class Page
		{
			[SerializeField]
			private CanvasGroup _canvasGroup;
			
			[SerializeField]
			private TextMeshProUGUI _message;
		
			[SerializeField]
			private SkeletonGraphic _skeletonGraphic;
		
			[SerializeField]
			private CanvasGroup _background;

			public CanvasGroup Background
			{
				get => _background;
			}
		
			public CanvasGroup CanvasGroup
			{
				get => _canvasGroup;
			}

			public TextMeshProUGUI Message
			{
				get => _message;
			}
			public SkeletonGraphic SkeletonGraphic
			{
				get => _skeletonGraphic;
			}
		}
		
		[SerializeField]
		private CanvasGroup _canvasGroup;

		[SerializeField]
		private Page[] _pages;

		public bool HasAnimation { get; private set; }
		
		public String Id
		{
			get
			{
				if (!_stepId)
				{
					_stepId = GetComponent<TutorialStepId>();
				}

				return _stepId.Id;
			}
		}

		public Page[] Pages
		{
			get => _pages;
		}

		public bool IsActive { get; private set; }

		private int _currentPage = 0;
		
		private TutorialStepId _stepId;

		private void Awake()
		{
			// FindIndex returns -1 when no page matches, so HasAnimation is true only if some
			// non-null page has a skeleton graphic.
			HasAnimation = Array.FindIndex(_pages, x => x != null && x.SkeletonGraphic) >= 0;
			HidePages();
		}

		public void SetActive(bool enabled)
		{
			if (enabled)
			{
				SetCanvasGroup(_canvasGroup, enabled);
				// Opening indexes page 0 directly, so it requires at least one page.
				SetCanvasGroup(_pages[0].CanvasGroup, enabled);
				SetCanvasGroup(_pages[0].Background, enabled);
				StartAnimation(_pages[0].SkeletonGraphic);
			}
			else
			{
				SetCanvasGroup(_canvasGroup, enabled);
				HidePages();
				// Rewinding here makes the next SetActive(true) start again from the first page.
				_currentPage = 0;
			}

			IsActive = enabled;
		}

		public void CloseCurrentPage()
		{
			SetCanvasGroup(_canvasGroup, false);
			SetCanvasGroup(_pages[_currentPage].Background, false);
			SetCanvasGroup(_pages[_currentPage].CanvasGroup, false);
			IsActive = false;
		}
		
		public void OpenNextPage()
		{
			// Paging only moves forward; on the last page this logs an error and leaves the
			// visible page and IsActive unchanged.
			var next = _currentPage + 1;
			if (next < _pages.Length)
			{
				SetCanvasGroup(_canvasGroup, true);
				SetCanvasGroup(_pages[_currentPage].Background, false);
				SetCanvasGroup(_pages[_currentPage].CanvasGroup, false);
				
				StopAnimation(_pages[_currentPage].SkeletonGraphic);
				SetCanvasGroup(_pages[next].CanvasGroup, true);
				SetCanvasGroup(_pages[next].Background, true);
				StartAnimation(_pages[next].SkeletonGraphic);

				_currentPage = next;
				IsActive = true;
			}
			else
			{
				Debug.LogError($"{name} can't open {next}");
			}
		}

		private void HidePages()
		{
			for (var i = 0; i < _pages.Length; i++)
			{
				SetCanvasGroup(_pages[i].CanvasGroup, false);
				SetCanvasGroup(_pages[i].Background, false);
				StopAnimation(_pages[i].SkeletonGraphic);
			}
		}

		/// <summary>
		/// Null groups are ignored, so a page may leave its background or canvas group empty.
		/// Alpha, raycast blocking and interactivity always change together.
		/// </summary>
		private void SetCanvasGroup(CanvasGroup canvasGroup, bool enabled)
		{
			if (canvasGroup)
			{
				canvasGroup.alpha = enabled ? 1 : 0;
				canvasGroup.blocksRaycasts = enabled;
				canvasGroup.interactable = enabled;
			}
		}

		private void StartAnimation(SkeletonGraphic skeletonGraphic)
		{
			if (skeletonGraphic)
			{
				if (skeletonGraphic.AnimationState != null)
				{
					// Clearing track 0 and returning to the setup pose restarts the animation from
					// its beginning, and Update(0) applies its first frame before it is shown.
					skeletonGraphic.AnimationState.ClearTrack(0);
					skeletonGraphic.Skeleton.SetToSetupPose();

					if (!string.IsNullOrEmpty(skeletonGraphic.startingAnimation))
					{
						skeletonGraphic.AnimationState.SetAnimation(0, skeletonGraphic.startingAnimation, skeletonGraphic.startingLoop);
						skeletonGraphic.Update(0);
					}
				}

				skeletonGraphic.freeze = false;
			}
		}

		private void StopAnimation(SkeletonGraphic skeletonGraphic)
		{
			if (skeletonGraphic)
			{
				// Freezing stops the skeleton from updating, and the pose is reset so a stopped
				// page holds its setup pose.
				skeletonGraphic.freeze = true;
				if (skeletonGraphic.AnimationState != null)
				{
					skeletonGraphic.AnimationState.ClearTrack(0);
					skeletonGraphic.Skeleton.SetToSetupPose();
				}
			}
		}
	}
}
