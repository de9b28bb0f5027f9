/*
 * Base for every audio settings row. Awake finds the AudioOptionsViewModel among its parents and
 * hands that screen's input handler to the setting configuration view, so each row needs such a
 * parent.
 */
using UnityEngine;

namespace BrisaRa
{
    public abstract class AudioOptionViewModel : OptionViewModel
    {
        protected AudioOptionsViewModel _viewModel;

        public override string TrackingCategory => "Audio settings";

        protected virtual void Awake()
        {
            _viewModel = GetComponentInParent<AudioOptionsViewModel>();
            _screenInputHandler = _viewModel.ScreenInputHandler;
            _settingConfigurationViewModel.SetInputHandler(_screenInputHandler);
        }
    }
}
