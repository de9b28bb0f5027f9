/*
 * Drives a dispenser's display, showing the sprite for the dispenser's selected entry, the
 * remaining count with an optional prefix, and a background colour read from the dispenser. Start
 * draws both values once and then subscribes to the dispenser's dispensed, refilled and
 * selection-changed events, so the display follows later changes. OnDestroy removes the same three
 * handlers. Both steps run only when GameState.HasGameClient is true, so a process without a game
 * client neither draws nor subscribes.
 */
using FG.Common;
using MIVAREX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Levels.Obstacles
{
    using Common;

    public class COMMON_DispenserScreen : FGBehaviour
    {
        [SerializeField, Tooltip("The dispenser whose info is displayed on the screen.")]
        private COMMON_Dispenser _dispenser;

        [SerializeField, Tooltip("The UI background whose colour depends on the amount of items that remain in the dispenser.")]
        private Image _background;

        [SerializeField, Tooltip("The UI element that displays the image for the item that is currently selected.")]
        private Image _itemImage;

        [SerializeField, Tooltip("The UI element that displays the amount of items that remain in the dispenser.")] 
        private TMP_Text _remainingAmount;

        [SerializeField, Tooltip("The images of all the items in the dispenser. Important: They need to be defined in the same order as they appear in the prefab spawner.")]
        private SpriteList _itemSprites;

        [SerializeField, Tooltip("Enter a string that will be displayed in front of the remaining amount. e.g. 'x' will give 'x4' and leaving it empty will give '4'.")]
        private string _precedingAmountString;

        public void Start()
        {
            if (GameState.HasGameClient)
            {
                // Draws the current state first, because the events below report only changes made
                // after subscription.
                UpdateSelectedItem();
                UpdateRemainingAmount();

                // Dispense and refill share one handler, since both only change the count and the
                // capacity colour.
                _dispenser.OnItemDispensedEvent += UpdateRemainingAmount;
                _dispenser.OnItemRefilledEvent += UpdateRemainingAmount;
                _dispenser.OnItemSelectionChangedEvent += UpdateSelectedItem;
            }
        }

        public void OnDestroy()
        {
            // The null check skips unsubscribing once the dispenser reference is gone; Unity's
            // overloaded == also treats a destroyed dispenser as null.
            if (GameState.HasGameClient && _dispenser != null)
            {
                _dispenser.OnItemDispensedEvent -= UpdateRemainingAmount;
                _dispenser.OnItemRefilledEvent -= UpdateRemainingAmount;
                _dispenser.OnItemSelectionChangedEvent -= UpdateSelectedItem;
            }
        }
        
        private void UpdateSelectedItem()
        {
            int selectedEntry = _dispenser.SelectedEntryIndex;

            // A missing or empty sprite list, or any index the IsBetween check rejects, gives a
            // null sprite instead of indexing out of range.
            Sprite selectedItemSprite = _itemSprites != null && !_itemSprites.sprites.IsNullOrEmpty() &&
                                      selectedEntry.IsBetween(0, _itemSprites.sprites.Count - 1) ? _itemSprites.sprites[selectedEntry] : null;

            // A null sprite clears the image rather than keeping the previously shown item.
            _itemImage.sprite = selectedItemSprite;
        }

        private void UpdateRemainingAmount()
        {
            _background.color = _dispenser.CapacityStateColour;
            // Both the colour and the count are read from the dispenser at call time, so nothing
            // is cached between events.
            _remainingAmount.text = $"{_precedingAmountString}{_dispenser.RemainingAmount}".Format();            
        }
    }
}
