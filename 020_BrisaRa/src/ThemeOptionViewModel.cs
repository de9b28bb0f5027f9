using UnityEngine;
using Rennelor.Tools.MVVM;

public class ThemeOptionViewModel : ViewModel
{
    // Empty for now as there currently aren't any properties being displayed on the canvas
}
