/*
 * Holds a private-lobby tab's name, favourite flag and IsFraggle flag for binding, filled from a
 * PrivateLobbyShowTabData passed to SetData. Each property setter stores its value and raises a
 * deferred change notification.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa.UI.PrivateLobby
{
    public class PrivateLobbyShowTabViewModel : ViewModel
    {
        private string _name = null;
        private bool _isFavourite = false;
        private bool _isFraggle = false;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                // Notifies on every assignment, even if the value is unchanged, because no
                // equality check is made.
                RaisePropertyChangedDeferred(nameof(Name));
            }
        }
        
        public bool IsFavourite
        {
            get => _isFavourite;
            set
            {
                _isFavourite = value;
                RaisePropertyChangedDeferred(nameof(IsFavourite));
            }
        }
        
        public bool IsFraggle
        {
            get => _isFraggle;
            set
            {
                _isFraggle = value;
                RaisePropertyChangedDeferred(nameof(IsFraggle));
            }
        }
        
        public override void SetData(object data)
        {
            // The base call runs before the type check, so it sees any data, null included.
            base.SetData(data);

            if (data is PrivateLobbyShowTabData newData)
            {
                Name = newData.Name;
                IsFavourite = newData.IsFavourite;
                IsFraggle = newData.IsFraggle;
            }
            else
            {
                // Other data, null included, is only logged, and the properties keep their
                // previous values.
                Debug.LogError($"[{nameof(PrivateLobbyShowTabViewModel)}.{nameof(SetData)}] ERROR. Data is not {nameof(PrivateLobbyShowTabData)} as expected");
            }
        }
    }
}
