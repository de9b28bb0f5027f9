/*
 * View model for a progress value between an integer minimum and maximum, for example a bar that
 * fills from one level threshold to the next. Setters store the new values and raise deferred
 * property-change notices for each derived property that depends on them, such as normalised
 * fractions, completion state and localised "current/max" strings. SetCurrentProgressAnimated runs
 * a DOTween float from the current value to a target and feeds each frame back through
 * SetCurrentProgress. An event also fires each time the integer part of the value crosses a whole
 * number.
 */
using DG.Tweening;
using Localisation;
using Rennelor.Tools.MVVM;
using System;
using UnityEngine;

namespace BrisaRa
{
    public class ProgressViewModel : ViewModel
    {
        /// <summary>
        /// Changes smaller than this are treated as no change by SetCurrentProgress unless it is
        /// forced, so tiny float differences raise no notices.
        /// </summary>
        const float ProgressSmallEpsilonToCompare = 0.00001f;

        public float CurrentProgress { get; private set; }
        public float CurrentRelativeProgress { get; private set; }
        public int CurrentProgressInt { get => (int)CurrentProgress; }
        public int CurrentRelativeProgressInt { get => (int)CurrentRelativeProgress; }
        public int MinProgress { get; private set; }
        public int MaxProgress { get; private set; }
        public int Offset { get => MaxProgress - MinProgress; }

        /// <summary>
        /// Example: min 100, max 200, current 150 gives 0.5. Values outside the range are clamped,
        /// so current 250 gives 1.
        /// </summary>
        public float NormalizedProgress { get => Mathf.Clamp01(Mathf.InverseLerp(MinProgress, MaxProgress, CurrentProgress)); }
        /// <summary>
        /// Same fraction measured from 0 to Offset, using the progress relative to the minimum.
        /// </summary>
        public float NormalizedRelativeProgress { get => Mathf.Clamp01(Mathf.InverseLerp(0f, Offset, CurrentRelativeProgress)); }
        public string CurrentProgressString { get => GetProgressString(); }
        public string CurrentRelativeProgressString { get => GetRelativeProgressString(); }
        public bool IsProgressCompleted { get => CurrentProgress >= MaxProgress; }
        public bool IsProgressInRange { get => CurrentProgress >= MinProgress && CurrentProgress < MaxProgress; }
        /// <summary>
        /// Only true while the last tween started by SetCurrentProgressAnimated is playing.
        /// </summary>
        public bool IsBeingAnimated { get => _currentTween?.IsPlaying() ?? false; }

        /// <summary>
        /// Raised by tween steps only, and only when the truncated integer value changes.
        /// </summary>
        public event Action<int> tween_onCurrentIntValueChanged;
        private Tweener _currentTween;

        public void SetProgress(int currentProgress, int minProgress, int maxProgress)
        {
            // Read before SetProgressLimits updates MinProgress. If the minimum changed, the
            // current value is forced through so CurrentRelativeProgress is recomputed. Example:
            // min 0 to 100, max 200, current 150 unchanged: relative goes from 150 to 50.
            var minChanged = MinProgress != minProgress;
            SetProgressLimits(minProgress, maxProgress);
            SetCurrentProgress(currentProgress, minChanged);
        }

        public void SetProgressLimits(int minProgress, int maxProgress)
        {
            var data_changed = false;

            if (MinProgress != minProgress)
            {
                MinProgress = minProgress;
                RaisePropertyChangedDeferred(nameof(MinProgress));
                data_changed = true;
            }

            if (MaxProgress != maxProgress)
            {
                MaxProgress = maxProgress;
                RaisePropertyChangedDeferred(nameof(MaxProgress));
                data_changed = true;
            }

            // When neither limit changed, the dependent properties are left unnotified.
            if (data_changed == false)
                return;

            // Limits feed these derived values, but CurrentRelativeProgress is not recomputed
            // here; SetProgress handles that by forcing SetCurrentProgress.
            RaisePropertyChangedDeferred(nameof(CurrentProgressString));
            RaisePropertyChangedDeferred(nameof(CurrentRelativeProgressString));
            RaisePropertyChangedDeferred(nameof(NormalizedProgress));
            RaisePropertyChangedDeferred(nameof(NormalizedRelativeProgress));
            RaisePropertyChangedDeferred(nameof(IsProgressCompleted));
        }

        public void SetCurrentProgress(float currentProgress, bool force = false)
        {
            if (force == false && Mathf.Abs(CurrentProgress - currentProgress) < ProgressSmallEpsilonToCompare)
                return;

            CurrentProgress = currentProgress;
            // Relative progress is fixed at the moment of setting, based on the MinProgress in
            // force then.
            CurrentRelativeProgress = currentProgress - MinProgress;

            RaisePropertyChangedDeferred(nameof(CurrentProgress));
            RaisePropertyChangedDeferred(nameof(CurrentProgressInt));
            RaisePropertyChangedDeferred(nameof(CurrentProgressString));
            RaisePropertyChangedDeferred(nameof(CurrentRelativeProgressString));
            RaisePropertyChangedDeferred(nameof(NormalizedProgress));
            RaisePropertyChangedDeferred(nameof(NormalizedRelativeProgress));
            RaisePropertyChangedDeferred(nameof(IsProgressCompleted));
        }

        private void SetCurrentProgress_Tween(float currentProgress)
        {
            // Captured before the update, because SetCurrentProgress changes CurrentProgress.
            // Example: 4.9 to 5.1 gives old 4 and new 5, so the event fires with 5.
            var oldCurrentProgressInt = CurrentProgressInt;
            var newCurrentProgressInt = (int)currentProgress;

            // Forced, so every tween frame is applied even if the step is below the epsilon.
            SetCurrentProgress(currentProgress, true);

            // Progress int has changed
            if (oldCurrentProgressInt != newCurrentProgressInt)
                tween_onCurrentIntValueChanged?.Invoke(newCurrentProgressInt);
        }

        public Tweener SetCurrentProgressAnimated(int targetProgress, float duration, Ease tweenEase = Ease.InOutSine)
        {
            // Kills any running tween first, so only one tween at a time writes the progress.
            _currentTween?.Kill();
            // Starts from the current value, which may be part-way through a killed tween. The
            // tween is returned so callers can chain callbacks or await it.
            _currentTween = DOVirtual.Float(CurrentProgress, targetProgress, duration, SetCurrentProgress_Tween).SetEase(tweenEase);

            return _currentTween;
        }

        protected virtual string GetProgressString()
        {
            // Once complete, only the current value is shown; otherwise it reads as, for example,
            // "40/100" for 40 of 100. Numbers use localised culture formatting.
            return IsProgressCompleted ?
                CurrentProgressInt.ToLocalizedCultureString() :
                $"{CurrentProgressInt.ToLocalizedCultureString()}/{MaxProgress.ToLocalizedCultureString()}";
        }

        protected virtual string GetRelativeProgressString()
        {
            // Example: min 100, max 200, current 150 gives "50/100".
            return $"{CurrentRelativeProgressInt.ToLocalizedCultureString()}/{Offset.ToLocalizedCultureString()}";
        }
    }
}
