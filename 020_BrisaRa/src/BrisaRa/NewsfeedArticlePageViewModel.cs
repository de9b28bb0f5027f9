/*
 * Presents one newsfeed article page inside the newsfeed popup and exposes its text, image, dates
 * and button visibility as bindable properties. SetData stores the article, builds its start and
 * end date strings, and raises the change notifications the view binds to. The page becomes
 * visible when the parent popup's CurrentPageIndex equals this object's sibling index. Previous,
 * next and close clicks are forwarded to the parent. A deeplink click hides the popup and raises
 * the deeplink. The _isOpeningPopup and _isFadingOut flags block repeated deeplink clicks until
 * the next SetData.
 */
using System;
using DG.Tweening;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Deeplink;
using FG.Common.UI;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class NewsfeedArticlePageViewModel : FocusableViewModel
    {
        public bool IsVisible { get; private set; } = false;
        public string DateText { get; private set; } = null;
        public string StartDateText { get; private set; } = null;
        public string EndDateText { get; private set; } = null;
        public bool HasDateText => !DateText.IsNullOrEmpty();
        /// <summary>
        /// The text passes through UIUtils.PrepareTextForUI and is empty when there is no data or
        /// the field is missing.
        /// </summary>
        public string Header => _data?.Header != null ? UIUtils.PrepareTextForUI(_data.Header.Text) : string.Empty;
        public string Title => _data?.Title != null ? UIUtils.PrepareTextForUI(_data.Title.Text) : string.Empty;
        public string Message => _data?.Message != null ? UIUtils.PrepareTextForUI(_data.Message.Text) : string.Empty;
        public string ImageId => _data?.Image != null ? _data.Image : string.Empty;
        public bool HasDates => HasStartDate || HasEndDate;
        public bool HasStartDate => _data?.StartsAt != null;
        public bool HasEndDate => _data?.EndsAt != null;
        public bool IsExploreVisible => _data?.Deeplink != null;
        /// <summary>
        /// Without a parent both navigation buttons are hidden. With a parent, either an adjacent
        /// article or an adjacent page shows the button.
        /// </summary>
        public bool IsPreviousButtonVisible => _parentViewModel != null ? _parentViewModel.HasPreviousArticle || _parentViewModel.HasPreviousPage : false;
        public bool IsNextButtonVisible => _parentViewModel != null ? _parentViewModel.HasNextArticle || _parentViewModel.HasNextPage : false;
        /// <summary>
        /// Looks up the transform once and reuses the cached value after that.
        /// </summary>
        public Transform CachedTransform => _transform ?? (_transform = transform);

        /// <summary>
        /// Supplies the "newsfeed_starts" and "newsfeed_ends" labels that SetDateText uses.
        /// </summary>
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField] private LocalisedStrings _localisedStrings;

        private NewsfeedArticlePage _data = null;
        private NewsfeedPopupViewModel _parentViewModel = null;
        private Transform _transform;
        /// <summary>
        /// Set once a deeplink has been raised, so further explore clicks are ignored.
        /// </summary>
        private bool _isOpeningPopup = false;
        /// <summary>
        /// Set by the close button, so the explore button does nothing while the popup is closing.
        /// </summary>
        private bool _isFadingOut;

        protected override void Awake()
        {
            base.Awake();

            //All article pages are within the Newsfeed Page so we can safely get parent viewModel at run time
            _parentViewModel = GetComponentInParent<NewsfeedPopupViewModel>();

            if (_parentViewModel != null)
            {
                _parentViewModel.RegisterPropertyListener(
                    nameof(NewsfeedPopupViewModel.CurrentPageIndex),
                    typeof(NewsfeedPopupViewModel).GetProperty(nameof(NewsfeedPopupViewModel.CurrentPageIndex)),
                    OnCurrentPageIndexChanged,
                    null);
            }

            // Focus is taken at creation, and the opening flag is cleared after it.
            OnGainFocus();
            _isOpeningPopup = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void SetData(object data)
        {
            // Incoming data resets the fade and opening flags so the explore button responds again.
            _isFadingOut = false;
            _isOpeningPopup = false;
            // Anything that is not an article page leaves _data null and only logs. No change
            // notifications are raised in that case.
            _data = data as NewsfeedArticlePage;

            if (_data != null)
            {
                RaisePropertyChanged(nameof(Header));
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(Message));
                RaisePropertyChanged(nameof(ImageId));
                RaisePropertyChanged(nameof(HasDates));
                RaisePropertyChanged(nameof(HasStartDate));
                RaisePropertyChanged(nameof(HasEndDate));

                // Both date strings must exist before SetDateText runs, because SetDateText
                // concatenates them.
                StartDateText = SetDescription(_data.StartsAt, _data.StartsAtDescription);
                EndDateText = SetDescription(_data.EndsAt, _data.EndsAtDescription);

                DateText = SetDateText();
                RaisePropertyChanged(nameof(StartDateText));
                RaisePropertyChanged(nameof(EndDateText));
                RaisePropertyChanged(nameof(DateText));

                RaisePropertyChanged(nameof(HasDateText));
                RaisePropertyChanged(nameof(IsExploreVisible));
            }
            else
            {
                GDbg.DebugLogWarning("NewsfeedArticlePageViewModel.SetData: data cannot be null");
            }
        }

        /// <summary>
        /// Joins the labelled start and end texts. With both dates the result is "&lt;starts&gt;
        /// &lt;start&gt; - &lt;ends&gt; &lt;end&gt;", with one date only that part appears, and
        /// with neither the result is an empty string.
        /// </summary>
        private string SetDateText()
        {
            System.Text.StringBuilder dateTextBuilder = new System.Text.StringBuilder();
            if (HasStartDate || HasEndDate)
            {
                var startText = _localisedStrings.GetString("newsfeed_starts") + " " + StartDateText;
                var endText = _localisedStrings.GetString("newsfeed_ends") + " " + EndDateText;

                if (HasStartDate && HasEndDate)
                {
                    dateTextBuilder.Append(startText).Append(" - ").Append(endText);
                }
                else if (HasStartDate)
                {
                    dateTextBuilder.Append(startText);
                }
                else
                {
                    dateTextBuilder.Append(endText);
                }
            }
            return dateTextBuilder.ToString();
        }

        /// <summary>
        /// A null string gives an empty result, and null parameters give the raw text. Otherwise
        /// each parameter is converted and passed to string.Format. For example, "{0} days" with a
        /// numeric 3 becomes "3 days". If formatting throws, such as for "{1}" with only one
        /// parameter, the raw text is returned and an error is logged.
        /// </summary>
        private string SetDescription(LocalisedString str, DescriptionParameter[] descParameters)
        {
            if (str == null)
            {
                return string.Empty;
            }

            string descriptionResult = string.Empty;
            if (descParameters != null)
            {
                var formattedParameters = new string[descParameters.Length];
                for (var paramIndex = 0; paramIndex < descParameters.Length; paramIndex++)
                {
                    formattedParameters[paramIndex] = GetDescriptionParameterValue(descParameters[paramIndex]);
                }

                try
                {
                    descriptionResult = string.Format(str.Text, formattedParameters);
                }
                catch (Exception e)
                {
                    if (str == null)
                    {
                        descriptionResult = string.Empty;
                        GDbg.DebugLogError(
                            $"[{nameof(NewsfeedArticlePageViewModel)}] Error formatting news feed date description (Title: {Title}). The description is empty.");
                    }
                    else
                    {
                        descriptionResult = str.Text;
                        GDbg.DebugLogError(
                            $"[{nameof(NewsfeedArticlePageViewModel)}] Error formatting news feed date description (Title: {Title}). Error message:{e.Message}");
                    }
                }
            }
            else
            {
                descriptionResult = str.Text;
            }

            return descriptionResult;
        }

        /// <summary>
        /// Localised parameters give their text and numeric parameters use ToString. Any other type
        /// logs an error and returns an empty string so formatting still proceeds.
        /// </summary>
        private string GetDescriptionParameterValue(DescriptionParameter descParameter)
        {
            DescriptionParameter.ParameterType descParameterType = descParameter.DescriptionParameterType;

            switch (descParameterType)
            {
                case DescriptionParameter.ParameterType.Localised:
                    return descParameter.LocalisedString.Text;
                case DescriptionParameter.ParameterType.Numeric:
                    return descParameter.NumericValue.ToString();
                default:
                    GDbg.DebugLogError($"Description parameter type not supported: {descParameterType}");
                    break;
            }

            return string.Empty;
        }

        public void OnPreviousButtonClicked()
        {
            if (_parentViewModel != null)
            {
                _parentViewModel.OnPreviousButtonClicked();
            }
        }

        public void OnNextButtonClicked()
        {
            if (_parentViewModel != null)
            {
                _parentViewModel.OnNextButtonClicked();
            }
        }

        public void OnCloseButtonClicked()
        {
            if (_parentViewModel != null)
            {
                // The flag is set before forwarding, so an explore click during the close is
                // ignored.
                _isFadingOut = true;
                _parentViewModel.OnCloseButtonClicked();
            }
        }

        public void OnDeeplinkButtonClicked()
        {
            // Returns early while a deeplink is opening or the popup is closing.
            if (_isOpeningPopup || _isFadingOut)
            {
                return;
            }

            if (_data != null)
            {
                if (_parentViewModel != null)
                {
                    _parentViewModel.SendNewsfeedAnalyticsEvent(true);
                }

                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);
                UIManager.Instance.HideScreen<NewsfeedPopupViewModel>(ScreenStackType.Popup);
                DeeplinkUtils.Raise(_data.Deeplink);
                // The flag stays set until SetData resets it, so only the first click raises the
                // deeplink.
                _isOpeningPopup = true;
            }
        }

        /// <summary>
        /// Page order in the hierarchy must match the parent's page indices. For example, the child
        /// at sibling index 2 shows when CurrentPageIndex is 2. Navigation buttons and the image
        /// are refreshed only on the visible page.
        /// </summary>
        private void OnCurrentPageIndexChanged(object newPageIndex)
        {
            IsVisible = CachedTransform.GetSiblingIndex() == (int) newPageIndex;
            RaisePropertyChanged(nameof(IsVisible));
            if (IsVisible)
            {
                RaisePropertyChanged(nameof(IsPreviousButtonVisible));
                RaisePropertyChanged(nameof(IsNextButtonVisible));
                RaisePropertyChanged(nameof(ImageId));
            }
        }

        /// <summary>
        /// Moves the page to (xOffset, 0, 0) in local space while scaling Y, with both tweens
        /// running together over the same duration.
        /// </summary>
        public Tween AnimatePositionAndScale(float xOffset, float scale, float time)
        {
            Vector3 offset = new Vector3(xOffset, 0, 0);
            return DOTween.Sequence()
                    .Append(CachedTransform.DOLocalMove(offset, time))
                    .Join(CachedTransform.DOScaleY(scale, time))
                ;
        }
    }
}
