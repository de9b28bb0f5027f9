using UnityEngine;
using UnityEngine.Networking;

public static class NetworkSerialisationUtils
{
    /// <summary>
    /// Write a Unity AnimationCurve onto the Network where they can be reconstructed as an AnimationCurve by
    /// using the corrosponding ReadAnimationCurve function written for the NetworkReader. Useful for syncing
    /// continuous values that are controlled by AnimationCurves such as player slope information.
    /// </summary>
    public static void Write(this NetworkWriter writer, AnimationCurve animationCurve)
    {
        // A null curve is written as zero keys, so the reader gets back an empty curve rather than
        // null.
        int keysCount = animationCurve?.keys.Length ?? 0;
        writer.Write(keysCount);
        if (keysCount == 0) return;

        // The order of fields here must match ReadAnimationCurve exactly; each key takes six
        // floats and one int.
        foreach (var key in animationCurve.keys)
        {
            writer.Write(key.time);
            writer.Write(key.value);
            writer.Write(key.inTangent);
            writer.Write(key.outTangent);
            writer.Write(key.inWeight);
            writer.Write(key.outWeight);

            writer.Write((int)key.weightedMode);
        }
    }

    /// <summary>
    /// Read an AnimationCurve that has been serialised by using the Write function written for the NetworkWriter that
    /// supports writing AnimationCurves.
    /// </summary>
    public static AnimationCurve ReadAnimationCurve(this NetworkReader reader)
    {
        int keyCount = reader.ReadInt32();

        AnimationCurve animationCurve = new AnimationCurve();
        for (int i = 0; i < keyCount; ++i)
        {
            float time = reader.ReadSingle();
            float value = reader.ReadSingle();
            float inTangent = reader.ReadSingle();
            float outTangent = reader.ReadSingle();
            float inWeight = reader.ReadSingle();
            float outWeight = reader.ReadSingle();
            // The mode is read as an int to mirror the writer's cast.
            WeightedMode weightedMode = (WeightedMode)reader.ReadInt32();

            Keyframe keyframe = new Keyframe(time, value, inTangent, outTangent, inWeight, outWeight);
            keyframe.weightedMode = weightedMode;
            // AddKey sorts by time, and a key whose time already exists is not added.
            animationCurve.AddKey(keyframe);
        }

        return animationCurve;
    }
}
