using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

using Helpers = Albenia.Framework.Helpers;
/// <summary>
/// Specialized input handler for the level editor UI where selecting (normally pressing Enter / L3) with a simple carousel
/// should trigger the "onSubmit" event of the currently selected option, instead of the carousel behaviour
/// </summary>
public class LevelEditor_SimpleCarouselInputHandler : SimpleCarrouselInputHandler
{
    protected override void OnEnable()
    {
        // Subscribes before the base handler, so this runs first on select.
        onSelect -= OnSelect;
        onSelect += OnSelect;
        base.OnEnable();
    }

    protected virtual void OnSelect()
    {
        var currentOption = EventSystem.current.currentSelectedGameObject;
        var currentSystem = EventSystem.current;
        // Sends a submit to the selected option, as if it had been clicked. With nothing selected,
        // it does nothing.
        if (Helpers.IsNotNull(currentOption))
            ExecuteEvents.Execute(currentSystem.currentSelectedGameObject, null, ExecuteEvents.submitHandler);
    }
}
