using UnityEngine;
using Albenia.Framework;

[CreateAssetMenu(fileName = "HowToMenuData", menuName = "Albenia/Scriptable Objects/MVVM/How To Menu Data")]
public class LevelEditorHowToMenuData : ScriptableObject
{

    /// <summary>
    /// Entries are structs, so each is copied, edited and written back.
    /// </summary>
    public UI_HowToPage[] PageData;

    public void LocaliseData()
    {
        for(int i =0; i < PageData.Length; i++)
        {
            var page = PageData[i];
            
            // The text fields are set straight from their key fields.
            page.PageTitle = page.PageTitleLocKey;
            page.PageText = page.LocKey;
            page.ButtonKeyText = page.ButtonLocKey;

           
            PageData[i] = page;
        }
        
    }
}
