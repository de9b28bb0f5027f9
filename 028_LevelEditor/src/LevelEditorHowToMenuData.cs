/*
 * Holds the pages of a how-to menu as an asset, and fills each page's title, body and button texts
 * from the localised strings for that page's keys.
 */
using UnityEngine;
using Albenia.Framework;

[CreateAssetMenu(fileName = "HowToMenuData", menuName = "Albenia/Scriptable Objects/MVVM/How To Menu Data")]
public class LevelEditorHowToMenuData : ScriptableObject
{

    public UI_HowToPage[] PageData;

    public void LocaliseData()
    {
        LocalisedStrings localisedStrings = FG.Common.LevelEditorManagerProxy.Instance.LocalisedStrings;
        for(int i =0; i < PageData.Length; i++)
        {
            var page = PageData[i];
            
            // The text fields are set to the localised strings of their key fields.
            page.PageTitle = localisedStrings.GetString(page.PageTitleLocKey);
            page.PageText = localisedStrings.GetString(page.LocKey);
            page.ButtonKeyText = localisedStrings.GetString(page.ButtonLocKey);

           
            // Writing the page back keeps the change even when the element type is a value type.
            PageData[i] = page;
        }
        
    }
}
