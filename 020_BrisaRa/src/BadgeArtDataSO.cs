/*
 * Asset mapping level and badge names to doodle sprites, backing sprites and shadow colours.
 * Doodles are matched by substring of the sprite asset's name and fall back to the first list
 * element. Backings are matched by substring of a stored id after the query is lowercased, and
 * fall back to a configured slot. The lists are filled in the inspector, and no code in the class
 * changes them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu]
public class BadgeArtDataSO : ScriptableObject
{
    [System.Serializable]
    public struct BackingSlot
    {
        public string id;
        public Sprite sprite;
        public Color shadowColor;
    }

	/// <summary>
	/// FormerlySerializedAs lets assets saved under the old field name still load their values into
	/// this field.
	/// </summary>
	[FormerlySerializedAs("_levelDoodles")]
	[SerializeField] private List<Sprite> LevelDoodles = new List<Sprite>();
	[FormerlySerializedAs("TeamSpecificLevelDoodles")]
	[SerializeField] private List<Sprite> InGameUIDoodles = new List<Sprite>();

	[Header("Badge Backing")]
	[SerializeField] private List<BackingSlot> _badgeBacking = new List<BackingSlot>();
	[SerializeField] BackingSlot _fallbackBadgeBacking = default;

	/// <summary>
	/// Returns the level doodle corresponding to the requested episode name
	/// </summary>
	/// <param name="levelBadgeName"></param>
	/// <returns></returns>
	public Sprite GetLevelIconSprite(string levelBadgeName)
	{
		// The first doodle is the default, so a name with no match still returns a sprite.
		Sprite targetSprite = LevelDoodles[0];

		for (int i = 0; i < LevelDoodles.Count; i++)
		{
			if (LevelDoodles[i].name.Contains(levelBadgeName))
			{
				targetSprite = LevelDoodles[i];
				break;
			}
		}

		return targetSprite;
	}
	/// <summary>
	/// Returns the team-specific level doodle corresponding to the requested episode name
	/// </summary>
	/// <param name="levelBadgeName"></param>
	/// <param name="teamID"></param>
	/// <returns></returns>
	public Sprite GetInGameIconSprite(string levelBadgeName, int teamID = 0)
    {
		// The first list element is the default when there are fewer matches than teamID + 1.
		Sprite targetSprite = InGameUIDoodles[0];
		int teamCount = 0;

		for (int i = 0; i < InGameUIDoodles.Count; i++)
		{
			if (InGameUIDoodles[i].name.Contains(levelBadgeName))
			{
				teamCount++;

				// teamID picks the (teamID + 1)th matching sprite in list order. For example,
				// teamID 1 returns the second sprite whose name contains the query.
				if (teamCount == (teamID + 1))
				{
					targetSprite = InGameUIDoodles[i];
					break;
				}
			}
		}

		return targetSprite;
	}

	/// <summary>
	/// Gets the background associated with a badgeId
	/// </summary>
	/// <param name="badgeId">BadgeId to get the backing for</param>
	/// <returns></returns>
	public Sprite GetBackingSprite(string badgeId)
	{
		Sprite targetSprite = _fallbackBadgeBacking.sprite;

		if (!string.IsNullOrEmpty(badgeId))
		{
			// Only the query is lowercased, and Contains is case-sensitive, so stored ids must be
			// lowercase to match.
			badgeId = badgeId.ToLowerInvariant();

			foreach (BackingSlot badgeBacking in _badgeBacking)
			{
				if (badgeBacking.id.Contains(badgeId))
				{
					targetSprite = badgeBacking.sprite;
					break;
				}
			}
		}

		return targetSprite;
	}

	public Color GetIconShadowColor(string badgeId)
	{
		// Uses the same lookup as GetBackingSprite but returns the slot's shadow colour, with the
		// fallback slot's colour as the default.
		Color shadowColor = _fallbackBadgeBacking.shadowColor;

		if (!string.IsNullOrEmpty(badgeId))
		{
			badgeId = badgeId.ToLowerInvariant();

			foreach (BackingSlot badgeBacking in _badgeBacking)
			{
				if (badgeBacking.id.Contains(badgeId))
				{
					shadowColor = badgeBacking.shadowColor;
					break;
				}
			}
		}

		return shadowColor;
	}
}
