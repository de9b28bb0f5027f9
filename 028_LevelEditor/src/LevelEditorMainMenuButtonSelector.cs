/*
 * Selects the first carousel entry through the assigned handler each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelEditorMainMenuButtonSelector : MonoBehaviour
{
    [SerializeField]
    public SimpleCarrouselInputHandler CarrouselHandler;

    public void OnEnable()
    {
        CarrouselHandler.SelectByIndex(0);
    }

}
