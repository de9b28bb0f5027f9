/*
 * On every enable, reselects the stored index before the base handler's own enable logic runs.
 */
using FG.Common;
using UnityEngine;

public class FolderCarrouselInputHandler : SimpleCarrouselInputHandler
{
    private int _selectedIndex = 0;
    public int SelectedIndex { get => _selectedIndex; set { _selectedIndex = value; } }

    protected override void OnEnable()
    {
        base.SelectByIndex(_selectedIndex);
        base.OnEnable();
    }
}
