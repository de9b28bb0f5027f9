/*
 * Makes this Camera render with _shader, matched by RenderType tag, when one is set.
 */
using UnityEngine;

public class LevelEditorRenderCameraWithShader : MonoBehaviour
{
	public Shader _shader;

	private void Start()
	{
		if (_shader != null)
		{
			Camera component = GetComponent<Camera>();
			component.SetReplacementShader(_shader, "RenderType");
		}
	}
}
