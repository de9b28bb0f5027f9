/*
 * Tells whether a pointer event came from the left mouse button.
 */
using UnityEngine.EventSystems;

public static class PointerEventExtensions
{
   public static bool IsLeftMouseButton(this PointerEventData pointerEventData)
   {
      return pointerEventData.button == PointerEventData.InputButton.Left;
   }
}
