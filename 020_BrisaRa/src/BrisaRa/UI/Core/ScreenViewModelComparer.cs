/*
 * Comparers that order screen view models by ordinal string comparison, one by the object's name
 * and one by its runtime type name; a null screen is compared as an empty string, so it sorts
 * ahead of any named screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.UI.Core
{
    public class ScreenViewModelPrefabComparer: IComparer<ScreenViewModel>
    {
        public int Compare(ScreenViewModel s1, ScreenViewModel s2)
        {
            var s1Name = s1 != null ? s1.name : "";
            var s2Name = s2 != null ? s2.name : "";
            return string.Compare(s1Name, s2Name, StringComparison.Ordinal);
        }
    }

    public class ScreenViewModelViewModelComparer : IComparer<ScreenViewModel>
    {
        public int Compare(ScreenViewModel s1, ScreenViewModel s2)
        {
            // Sorting by GetType().Name groups instances of the same view-model class together,
            // whatever their object names are.
            var s1Name = s1 != null ? s1.GetType().Name : "";
            var s2Name = s2 != null ? s2.GetType().Name : "";
            return string.Compare(s1Name, s2Name, StringComparison.Ordinal);
        }
    }
}
