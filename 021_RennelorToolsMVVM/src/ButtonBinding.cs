/*
 * Forwards each click of the Button on this GameObject to a view-model method, invoked with no
 * arguments on the source view model.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    public class ButtonBinding : MethodBinding
    {
        private ToBindData _toBindData;

        protected override void BindTo(ToBindData toBindData)
        {
            var button = GetComponent<Button>();

            // With no Button here, nothing is stored or registered, so clicks never reach the
            // method.
            if(button == null)
            {
                return;
            }

            _toBindData = toBindData;
            button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if(_toBindData != null && _toBindData.methodInfo != null)
            {
                _toBindData.methodInfo.Invoke(_toBindData.sourceViewModel, null);
            }
        }
    }
}
