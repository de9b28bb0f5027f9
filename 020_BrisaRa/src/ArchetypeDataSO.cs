/*
 * Asset holding id-to-sprite pairs, looked up by name to return either the full-size or the small
 * sprite. Both lookups scan the array in order and take the first entry whose id contains the
 * query. A null or empty query returns null, and so does a query that matches no entry.
 */
using UnityEngine;

[CreateAssetMenu]
public class ArchetypeDataSO : ScriptableObject
{
    [System.Serializable]
    public struct ArchetypeData
    {
        public string id;
        public Sprite sprite;
        public Sprite spriteSmall;
    }

    [SerializeField] private ArchetypeData[] _iconsData = default;

    /// <summary>
    /// Returns the stored sprite collectible corresponding to ID
    /// </summary>
    /// <param name="archetypeName"></param>
    /// <returns></returns>
    public Sprite GetIcon(string archetypeName)
    {
        Sprite targetSprite = null;

        if (string.IsNullOrEmpty(archetypeName))
        {
            return targetSprite;
        }

        foreach (ArchetypeData archetype in _iconsData)
        {
            // This is a case-sensitive substring test, so a short query can match several ids, and
            // the earlier array entry wins.
            if (archetype.id.Contains(archetypeName))
            {
                targetSprite = archetype.sprite;
                break;
            }
        }

        return targetSprite;
    }
    public Sprite GetIconSmall(string archetypeName)
    {
        Sprite targetSprite = null;

        if (string.IsNullOrEmpty(archetypeName))
        {
            return targetSprite;
        }

        foreach (ArchetypeData archetype in _iconsData)
        {
            if (archetype.id.Contains(archetypeName))
            {
                targetSprite = archetype.spriteSmall;
                break;
            }
        }

        return targetSprite;
    }
}
