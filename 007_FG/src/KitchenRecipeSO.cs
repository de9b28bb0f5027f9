/*
 * Recipe asset listing its ingredient foods, the score it awards and an icon; ToString gives a
 * one-line summary with the asset name and score.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KitchenRecipeSO", menuName = "Scriptable Objects/Levels/Kitchen/Recipe")]
public class KitchenRecipeSO : ScriptableObject
{
    public KitchenFoodSO[] Ingredients;
    public int Score;
    public Sprite Icon;

    public override string ToString()
    {
        return string.Format(" - Recipe: {0}, Score: {1}", name, Score);
    }
}
