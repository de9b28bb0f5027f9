/*
 * A pooled grid item that lists one round's variants in a dropdown and reports the chosen variant,
 * with the item's key, back to the dev menu delegate. It takes its data as an index into the
 * parent grid's collection.
 */
using BrisaRa.UI;
using Rennelor.Tools.MVVM;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace BrisaRa
{
    public class RoundVariantSelector : ViewModel
    {
        [SerializeField] TMP_Text _variantTitle;
        [SerializeField] TMP_Dropdown _variantDropdown;

        VariationViewModelData _variantData;
        PooledGridLayout _gridLayout;

        public override void SetData(object data)
        {
            base.SetData(data);

            // Looks the grid up again if it is still missing when data arrives.
            if (!_gridLayout)
            {
                _gridLayout = GetComponentInParent<PooledGridLayout>();
            }

            // Non-int data leaves the previous _variantData in place. An entry that is not
            // VariationViewModelData sets it to null, and the dropdown is then left unchanged.
            if (data is int index)
            {
                _variantData = _gridLayout.CollectionData[index] as VariationViewModelData;
            }

            RaiseAllPropertiesChanged();
            UpdateDropdownValues();
        }

        public void OnDropdownVariantOptionSelected()
        {
            if (_variantData == null)
                return;

            // The option text is sent, not its index, so the delegate receives the variant string
            // the user saw.
            string variant = _variantDropdown.options[_variantDropdown.value].text;
            _variantData.PrefabDevMenuDelegate.OnSelectedVariant(_variantData.Key, variant);
        }

        void Awake()
        {
            _gridLayout = GetComponentInParent<PooledGridLayout>();
        }

        void UpdateDropdownValues()
        {
            if(_variantData != null)
            {
                _variantDropdown.ClearOptions();
                _variantDropdown.AddOptions(new List<string>(_variantData.VariantValues));
            }
        }

        /// <summary>
        /// Empty string when no variant data is set.
        /// </summary>
        public string VariantKeyName => _variantData?.Key ?? "";
    }
}
