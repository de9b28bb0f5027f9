/*
 * Pooled grid slot that shows the option at one index of its parent customiser section. SetData
 * receives PooledGridData and binds the index, and Cleanup unbinds the slot with -1, which clears
 * the item view. The slot re-reads its item whenever the section's Options property changes, as
 * long as it is bound and active.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Rennelor.Tools.MVVM;

namespace BrisaRa.Customiser
{
  public class CustomiserIndexedSlot : ViewModel
  {
    // properties

    private static readonly PropertyInfo OptionsPropertyInfo = typeof(CustomiserSectionBase<,>).GetProperty("Options");

    public int Index { get; private set; }

    // references

    [Header("References")]
    private ItemDefinitionViewModel _itemViewModel = default;
    private CustomiserGridOption _gridOption = default;
    private CustomiserSectionBase _section = default;

    // internal

    private bool _isInitialized = false;
    private int _currentIndex = -1;

    // unity

    private void Awake()
    {
      TryInit();
      _section.RegisterPropertyListener("Options", OptionsPropertyInfo, (object _) => ForceRefreshSlot(), null);
    }

    // module

    public void ForceRefreshSlot()
    {
      // Skips unbound slots (-1) and inactive or disabled ones; they are refreshed when they are
      // next bound.
      if (!(_currentIndex != -1 && gameObject.activeInHierarchy && enabled))
        return;
      RefreshItem(_currentIndex);
    }

    private void TryInit()
    {
      // Runs only once, and is called from both Awake and SetData so the components are cached
      // whichever of the two runs first.
      if (_isInitialized)
        return;
      _isInitialized = true;
      _itemViewModel = GetComponent<ItemDefinitionViewModel>();
      _gridOption = GetComponent<CustomiserGridOption>();
      _section = GetComponentInParent<CustomiserSectionBase>();
    }

    public override void SetData(object data)
    {
      TryInit();

      if (!(data is PooledGridData pooledGridData))
        return;
      SetIndex(pooledGridData.index);
    }

    private void SetIndex(int index)
    {
      _currentIndex = index;

      if (index >= 0)
      {
        _gridOption.SetIndexOverride(index);
        RefreshItem(index);
      }
      else
      {
        _gridOption.SetIndexOverride(-1);
        RefreshItem();
      }
    }

    /// <summary>
    /// A negative index clears both views with null data. If the grid's highlighted index matches,
    /// the favourite state is broadcast again; an unbound slot (-1) matches a highlighted index of
    /// -1 as well.
    /// </summary>
    public void RefreshItem(int index = -1)
    {
      object data = null;
      if (index >= 0)
        data = _section.GetItemByIndex(index);
      _itemViewModel.SetData(data);
      _gridOption.GetFavouriteViewModel?.SetData(data);

      if (_gridOption.GetCustomiserGridSelection?.GetHighlightedIndex == index)
        _gridOption.GetFavouriteViewModel?.FavouriteBroadcast();
    }

    public override void Cleanup() => SetIndex(-1);
  }
}
