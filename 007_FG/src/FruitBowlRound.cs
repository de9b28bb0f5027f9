/*
 * Holds one Fruit Bowl round's settings as an asset: the number of fruit variants, the fruit and
 * dud count ranges, the dud chance, and how long each sub-round phase lasts.
 * CreateSubRoundDurationsDict maps each sub-round to its configured duration. In the editor,
 * OnValidate clamps inconsistent values and logs an error for each one it corrects.
 */
using System;
using System.Collections.Generic;
using Levels.FruitBowl;
using UnityEngine;

[CreateAssetMenu(fileName = "FruitBowlRoundConfig", menuName = "Scriptable Objects/Levels/Fruit Bowl/Round Config")]
public class FruitBowlRound : ScriptableObject
{
    /// <summary>
    /// The number of fruit types available to choose from; NumFruitVariants is capped to this
    /// value.
    /// </summary>
    const int NUM_AVAILABLE_FRUIT_TYPES = 6;

    public int NumFruitVariants;
    public int MinFruitCount;
    public int MaxFruitCount;
    [Range(0f, 1f)] public float DudFruitChance;
    public int MinDudCount;
    public int MaxDudCount;
    public bool IncludeZeroCountFruit;
    
    [Header("Timings")]
    public float IntermissionDuration;
    public float CountFruitDuration;
    public float ClimbToTilesDuration;
    public float RaiseSlimeDuration;
    public float QuizPlayersDuration;
    public float VanishIncorrectTilesDuration;
    public float LowerSlimeDuration;

    public Dictionary<FruitBowlSubRound, float> CreateSubRoundDurationsDict()
    {
        // A new dictionary is built on each call, so callers can change it without touching the
        // asset; note that SpawnFruit takes its time from CountFruitDuration.
        return new Dictionary<FruitBowlSubRound, float>
        {
            {FruitBowlSubRound.RoundIntermission, IntermissionDuration},
            {FruitBowlSubRound.SpawnFruit,        CountFruitDuration},
            {FruitBowlSubRound.ClimbToTiles,      ClimbToTilesDuration},
            {FruitBowlSubRound.RaiseSlime,        RaiseSlimeDuration},
            {FruitBowlSubRound.QuizPlayers,       QuizPlayersDuration},
            {FruitBowlSubRound.VanishIncorrectTiles, VanishIncorrectTilesDuration},
            {FruitBowlSubRound.LowerSlime,        LowerSlimeDuration}
        };
    }

    void OnValidate()
    {
        // The checks run in order, so the fruit range is corrected before it limits
        // NumFruitVariants at the end.
        if (MinFruitCount > MaxFruitCount)
        {
            MinFruitCount = MaxFruitCount;
            Debug.LogError("Min fruit count cannot be greater than max fruit count.");
        }

        if (MinDudCount > MaxDudCount)
        {
            MinDudCount = MaxDudCount;
            Debug.LogError("Min dud count cannot be greater than max dud count.");
        }

        if (NumFruitVariants > NUM_AVAILABLE_FRUIT_TYPES)
        {
            Debug.LogError($"Can't spawn {NumFruitVariants} different fruits as there are only {NUM_AVAILABLE_FRUIT_TYPES} to choose from.");
            NumFruitVariants = NUM_AVAILABLE_FRUIT_TYPES;
        }

        // A zero-count fruit needs a fruit type left unused, which is impossible when every type
        // is already a variant.
        if (IncludeZeroCountFruit && NumFruitVariants == NUM_AVAILABLE_FRUIT_TYPES)
        {
            IncludeZeroCountFruit = false;
            Debug.LogError("Can't include zero count fruit if the number of fruit variants is equal to the number of available fruit types.");
        }

        // Each variant needs a distinct allowed count, e.g. counts 3 to 5 give three quantities
        // and so allow at most three variants.
        int fruitCountQuantities = MaxFruitCount - MinFruitCount + 1;
        if (fruitCountQuantities < NumFruitVariants)
        {
            Debug.LogError($"Cannot spawn {NumFruitVariants} fruit with only {fruitCountQuantities} allowed quantities. NumFruitVariants has been reduced to {fruitCountQuantities}. Please check round config values.");
            // The earlier Min/Max clamp keeps fruitCountQuantities at least 1, so this step never
            // lowers NumFruitVariants below 1.
            NumFruitVariants = fruitCountQuantities;
        }
    }
}
