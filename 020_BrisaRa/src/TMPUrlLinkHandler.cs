/*
 * Opens the link ID of the TextMeshPro link under a click as a URL. Clicks that hit no link, or a
 * link with an empty ID, are ignored.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class TMPUrlLinkHandler : MonoBehaviour, IPointerClickHandler
{
#region Exposed Fields

    [SerializeField] 
    private TMP_Text _clickableMessage;

#endregion


#region Methods

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        if (_clickableMessage == null )
            return;
        
        // A result of -1 means the click position hit no link.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(_clickableMessage, pointerEventData.position, pointerEventData.pressEventCamera);
        
        if (linkIndex == -1) 
        {
            return;
        }
        
        TMP_LinkInfo linkInfo = _clickableMessage.textInfo.linkInfo[linkIndex];
        
        string id = linkInfo.GetLinkID();

        if (!string.IsNullOrEmpty(id))
        {
            Application.OpenURL(id);
        }
    }

#endregion
}
