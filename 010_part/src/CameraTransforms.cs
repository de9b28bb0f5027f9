/*
 * Stores, as an editor-creatable asset, lists of camera positions and rotations grouped by level
 * name. A level entry is first registered with AddOpenSceneToTestData, and SaveCurrentCamData then
 * appends poses to it. IsSceneInTestData lets callers check for an entry first, because adding one
 * never checks for duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "QuickPlay Profiling/LevelCam Data")]
public class CameraTransforms : ScriptableObject
{
    [System.Serializable]
    public class CameraData
    {
        [SerializeField] Vector3 _pos;
        [SerializeField] Quaternion _rot;

        public Vector3 GetPos()
        {
            return _pos;
        }

        public Quaternion GetRot()
        {
            return _rot;
        }

        public CameraData(Vector3 pos, Quaternion rot)
        {
            _pos = pos;
            _rot = rot;
        }
    }

    [System.Serializable]
    public class LevelTransformsData
    {
        [SerializeField]
        string _levelName;
        public List<CameraData> _transforms = new List<CameraData>();

        public LevelTransformsData(string levelName)
        {
            _levelName = levelName;
            _transforms = new List<CameraData>();
        }

        public string GetLevelName()
        {
            return _levelName;
        }
    }

    public List<LevelTransformsData> _levelCamData = new List<LevelTransformsData>();

    /// <summary>
    /// Appends a new, empty entry even when an entry with the same name already exists.
    /// </summary>
    public void AddOpenSceneToTestData(string sceneName)
    {
        _levelCamData.Add(new LevelTransformsData(sceneName));
    }

    /// <summary>
    /// Keeps every level entry but empties its pose list.
    /// </summary>
    public void ClearAllCamData()
    {
        foreach(LevelTransformsData data in _levelCamData)
        {
            data._transforms.Clear();
        }
    }

    /// <summary>
    /// The name match is exact and case sensitive. Only the first matching entry receives the pose,
    /// and with no match the pose is dropped without any signal.
    /// </summary>
    public void SaveCurrentCamData(Vector3 pos, Quaternion rot, string levelName)
    {
        foreach (LevelTransformsData data in _levelCamData)
        {
            if (data.GetLevelName() == levelName)
            {
                data._transforms.Add(new CameraData(pos, rot));
                break;
            }
        }
    }

    public bool IsSceneInTestData(string name)
    {
        foreach (LevelTransformsData data in _levelCamData)
        {
            if (data.GetLevelName() == name)
            {
                return true;
            }
        }
        return false;
    }
}
