/*
 * Fills a preview tile with the current level's name and thumbnail from LevelEditorManager each
 * time the tile is enabled. The tile creates and owns a sprite made from the thumbnail, replaces
 * it on each setup and destroys it when the tile is destroyed.
 */
using FG.Common;
using Albenia.Framework;
using UnityEngine;
using TMPro;
using MIVAREX.Utility;
using UnityEngine.UI; 

public class LevelEditor_PreviewTileController : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI LevelName;

	[SerializeField] private Image LevelImage;
	[SerializeField] private GameObject LevelImageHolder;
	private Sprite _sprite;

	private void OnEnable()
	{
		Setup();
	}

	private void OnDestroy()
	{
		DisposeSprite();
	}
	
	private void DisposeSprite()
	{
		if (_sprite != null)
		{
			// Only the sprite is destroyed; the thumbnail texture belongs to the manager's IO and
			// is left alone.
			Destroy(_sprite);
			_sprite = null;
		}
	}

	private void Setup()
	{
		// With no manager instance, the name and image keep their previous contents.
		if (LevelEditorManager.Instance.IsNotNull())
		{
			// update level name:
			UpdateName();
			
			var tex = LevelEditorManager.Instance.IO.LevelThumbnail;
		
			if (tex)
			{
				// Destroying the old sprite first means the tile owns at most one sprite. The new
				// sprite covers the whole texture with a centred pivot.
				DisposeSprite();
				//Create sprite
				_sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				LevelImage.sprite = _sprite;
			
				if (LevelImageHolder)
				{
					LevelImageHolder.SetActive(true);
				}
				else
				{
					GDbg.DebugLogError("Level Image Holder is NULL", this);
				}
			}
			else
			{
				if (LevelImageHolder)
				{
					LevelImageHolder.SetActive(false);
				}
				else
				{
					GDbg.DebugLogError("Level Image Holder is NULL", this);
				}
			}
		}
	}

	public void UpdateName()
	{
		// This method is public and reads LevelEditorManager.Instance without the check that Setup
		// performs.
		LevelName.text = LevelEditorManager.Instance.LevelName;
	}
}
