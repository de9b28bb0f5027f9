/*
 * Draws the current path of a NavMeshAgent as a rainbow-coloured LineRenderer. Awake configures
 * the renderer with a new material and a six-key gradient. Start schedules UpdateLine to run
 * repeatedly, and UpdateLine copies the path corners into the line's positions. The material made
 * in Awake belongs to this component and is destroyed in OnDestroy.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.AI
{
	[RequireComponent(typeof(LineRenderer))]
	public class NavMeshAgentVisualiser : FGBehaviour
	{
		private LineRenderer _lineRenderer = null;
		[SerializeField, ReadOnly]
		private UnityEngine.AI.NavMeshAgent _navMeshAgent;
		private Color _lineColour;
		private const float _lineWidth = 0.15f;

		void Awake()
		{
			_lineRenderer = GetComponent<LineRenderer>();
			// GetComponentInParent also checks this object itself. UpdateLine reads the agent's
			// path directly, so an agent must exist here or on an ancestor.
			_navMeshAgent = GetComponentInParent<UnityEngine.AI.NavMeshAgent>();

			// Path corners are world coordinates, so world space lets them be written without
			// conversion.
			_lineRenderer.useWorldSpace = true;
			_lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			_lineRenderer.allowOcclusionWhenDynamic = true;
			_lineRenderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;

			// Each visualiser gets its own material instance, which is why OnDestroy must destroy
			// it.
			Material lineRendererMaterial = new Material(Shader.Find("Sprites/Default"));
			lineRendererMaterial.color = new Color(1f, 1f, 1f, 1f);

			_lineRenderer.material = lineRendererMaterial;

			Gradient lineRendererGradient = new Gradient();
			
			// Six colour keys sit at even 0.2 steps from 0 to 1, with red at the start of the
			// path. All the alpha keys below are fully opaque.
			GradientColorKey[] colorKey = new GradientColorKey[6];
			colorKey[0].color = Color.red;
			colorKey[0].time = 0f;
			colorKey[1].color = new Color(255, 165, 0);
			colorKey[1].time = 0.2f;
			colorKey[2].color = Color.yellow;
			colorKey[2].time = 0.4f;
			colorKey[3].color = Color.green;
			colorKey[3].time = 0.6f;
			colorKey[4].color = Color.blue;
			colorKey[4].time = 0.8f;
			colorKey[5].color = new Color(75, 0, 130);
			colorKey[5].time = 1f;

			GradientAlphaKey[] alphaKey = new GradientAlphaKey[6];
			alphaKey[0].alpha = 1f;
			alphaKey[0].time = 0f;
			alphaKey[1].alpha = 1f;
			alphaKey[1].time = 0.2f;
			alphaKey[2].alpha = 1f;
			alphaKey[2].time = 0.4f;
			alphaKey[3].alpha = 1f;
			alphaKey[3].time = 0.6f;
			alphaKey[4].alpha = 1f;
			alphaKey[4].time = 0.8f;
			alphaKey[5].alpha = 1f;
			alphaKey[5].time = 1f;

			lineRendererGradient.SetKeys(colorKey, alphaKey);

			_lineRenderer.colorGradient = lineRendererGradient;

			_lineRenderer.startWidth = _lineWidth;
			_lineRenderer.endWidth = _lineWidth;
			_lineRenderer.numCapVertices = 6;

			// Deactivating the object during Awake keeps Start from running while it stays
			// inactive, so no line updates get scheduled.
			if (GameState.IsGameServer && GameState.IsComboServer)
			{
				// disable visualiser if we are a game server, it's wasteful
				CachedGameObject.SetActive(false);
			}
		}

		void OnDestroy()
		{
			Destroy(_lineRenderer.material);
		}

		void Start()
		{
			// The first refresh comes after 0.1 seconds, then one every 0.5 seconds, instead of
			// every frame.
			InvokeRepeating(nameof(UpdateLine), 0.1f, 0.5f);
		}

		void UpdateLine()
		{
			UnityEngine.AI.NavMeshPath path = _navMeshAgent.path;
			if (path != null)
			{
				_lineRenderer.enabled = true;

				// positionCount is set first because SetPosition only accepts indices below it. A
				// path with no corners leaves the line enabled but empty.
				Vector3[] corners = path.corners;
				_lineRenderer.positionCount = corners.Length;
				for (int i = 0; i < path.corners.Length; i++)
				{
					_lineRenderer.SetPosition(i, path.corners[i]);
				}
			}
			else
			{
				_lineRenderer.enabled = false;
			}
		}
	}
}
