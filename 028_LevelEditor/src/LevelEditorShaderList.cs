/*
 * A serialized list of shaders and a constant holding a shader parameter name, created as an
 * editor asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Shader List", menuName = "Albenia/Scriptable Objects/Shader List")]
public class LevelEditorShaderList : ScriptableObject
{
    public List<Shader> ShaderList = new();

    public const string OBSTACLE_PARAM_NAME = "Obs tacle";
}
