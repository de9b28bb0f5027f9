/*
 * Draws level-editor outlines by grouping renderers under one JumpFloodOutlineRenderer per colour,
 * each created on demand as a child of this object. A second map records which colour renderer
 * each game object is on, so a colour change moves its renderers across and a repeated request
 * with the same colour does nothing. Outline width is set for a 1920-pixel-wide screen and scaled
 * by the current width, and Update reapplies it whenever the scaled value changes. Entering
 * Explore mode clears all outlines but keeps the colour renderers for reuse.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

/// <summary>
/// Controller for issuing outlining calls to render prefabs.
/// </summary>
public class LevelEditorOutlineManager : MonoBehaviour
{
	/// <summary>
	/// The first instance becomes the shared one; any later instance destroys its game object in
	/// Awake.
	/// </summary>
	private static LevelEditorOutlineManager s_instance;

	[SerializeField, Range(0, 20f)]
	private float m_outlinePixelWidth = 4;
	
	/// <summary>
	/// Holds the last scaled width pushed to the renderers; it starts at float.MaxValue so it
	/// cannot match a real width before the first push.
	/// </summary>
	private float m_outlinePixelWidthInspector = float.MaxValue;
	[Header("Outline Colours:")]
	[SerializeField, ColorUsage(true, true)] private Color m_colorHover           = Color.yellow;
	[SerializeField, ColorUsage(true, true)] private Color m_colorInHandAndValid  = Color.green;
    [SerializeField, ColorUsage(true, true)] private Color m_colorInHandAndInvalid= Color.red;
    [SerializeField, ColorUsage(true, true)] private Color m_colorOnPillar        = Color.cyan;
    [SerializeField, ColorUsage(true, true)] private Color m_colorOnWall          = Color.magenta;
    [SerializeField, ColorUsage(true, true)] private Color m_colorInMultiSelect   = Color.yellow;

    [Header("Fade Amounts:")]
    [SerializeField, Range(0.1f, 1f)] private float m_fadeNonTargetGroupMember             = 0.4f;
    [SerializeField, Range(0.1f, 1f)] private float m_fadeNonFloorTileCheckpointGroupMember = 0.4f;

	/// <summary>
	/// Keyed by exact Color value, so colours that differ in any channel get separate renderers and
	/// child objects.
	/// </summary>
	private readonly Dictionary<Color, JumpFloodOutlineRenderer> m_outlineRendererPerCol = new Dictionary<Color, JumpFloodOutlineRenderer>(8);
	// Maps renderers, present on children game objects,to the colour they are currently being instructed to be outlined with.
	private readonly Dictionary<GameObject, JumpFloodOutlineRenderer> m_outlineRendererPerGameObject = new Dictionary<GameObject, JumpFloodOutlineRenderer>(8);

	/// <summary>
	/// Reference screen width for m_outlinePixelWidth; for example, 4 pixels on a 3840-pixel-wide
	/// screen gives a scaled width of 8.
	/// </summary>
	private const float _screenWidthProportionalBase = 1920.0f;

	public Color ColorHover                    { get { return m_colorHover; } }
	public Color ColorInHandAndValid           { get { return m_colorInHandAndValid; } }
	public Color ColorInHandAndInvalid         { get { return m_colorInHandAndInvalid; } }
	public Color ColorOnPillar                 { get { return m_colorOnPillar; } }
	public Color ColorOnWall                   { get { return m_colorOnWall; } }
	public Color ColorInMultiSelect            { get { return m_colorInMultiSelect; } }

	public float FadeNonTargetGroupMember             { get { return m_fadeNonTargetGroupMember; } }
	public float FadeNonFloorTileCheckpointGroupMember{ get { return m_fadeNonFloorTileCheckpointGroupMember; } }

	private float OutlinePixelWidthProportional => m_outlinePixelWidth * (Screen.width / _screenWidthProportionalBase);

	public static LevelEditorOutlineManager Instance => s_instance;

	public bool OverrideOutlineTickValid { get; set; }

	/// <summary>
	/// Sets the pixel width on all outline renderers.
	/// </summary>
	private void SetOutlinePixelWidth(float value)
	{
		m_outlinePixelWidthInspector = value;
		// value is the scaled width, and dividing by the same ratio restores the base width: for a
		// base of 4 on a 3840-pixel-wide screen, 8 is stored back as 4 while the renderers receive
		// 8. Mathf.Max guards against a zero screen width.
		m_outlinePixelWidth = value * (_screenWidthProportionalBase / Mathf.Max(Screen.width, 1));
		foreach (var renderer in m_outlineRendererPerCol.Values)
		{
			renderer.outlinePixelWidth = value;
		}
	}

	private void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
		else
		{
			Helpers.SafeDestroy(gameObject);
		}

		LevelEditorEventController.Instance.AddModeChangeListener(OnModeChange);

		SetOutlinePixelWidth(OutlinePixelWidthProportional);
	}

	private void OnModeChange(LevelEditorEventController.EditorModes mode)
	{
		switch (mode)
		{
			case LevelEditorEventController.EditorModes.Build:
			case LevelEditorEventController.EditorModes.Test:
				break;
			case LevelEditorEventController.EditorModes.Explore:
				Clear();
				break;
			// Any mode other than Build, Test and Explore throws.
			default: throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
		}
	}

	/// <summary>
	/// Enables or disables the given game object's outline rendering. Will automatically build hierarchy list of all renderers to render.
	/// </summary>
	internal void EnableOutline(bool enableOutline, Color col, GameObject go, Renderer[] renderers = null)
	{
		if (Helpers.IsNull(go))
		{
			GDbg.DebugLogError("LevelEditorOutlineManager.EnableOutline - gameObject is null");
			return;
		}

		if (renderers == null)
		{
			// With no list given, the renderers on go and its active children are outlined.
			renderers = go.GetComponentsInChildren<Renderer>();
		}

		if (renderers.Length == 0)
		{
			// An empty list is logged only when enabling; disabling an object that has no
			// renderers is silently ignored.
			if (enableOutline) GDbg.DebugLogError("LevelEditorOutlineManager.EnableOutline - zero renderers for '" + go.name + "'", this);
			return;
		}

		if (enableOutline)
		{
			// Remove if the outline color changes, it will need to be swapped onto a different renderer
			if (m_outlineRendererPerGameObject.TryGetValue(go, out var outlineRenderer))
			{
				if (outlineRenderer.outlineColor != col)
				{
					outlineRenderer.RemoveAll(renderers);
					m_outlineRendererPerGameObject.Remove(go);
				}
				else
				{
					// no changes
					return;
				}
			}

			// Obtain outline renderer
			if (!m_outlineRendererPerCol.TryGetValue(col, out outlineRenderer))
			{
				// Created lazily and cached, so later objects with this colour share the same
				// renderer.
				outlineRenderer = CreateOutlineRenderer(col);
				m_outlineRendererPerCol.Add(col, outlineRenderer);
			}

			if (Helpers.IsNotNull(outlineRenderer))
			{
				m_outlineRendererPerGameObject.Add(go, outlineRenderer);
				outlineRenderer.AddRange(renderers);
			}
			else
			{
				GDbg.DebugLogError("LevelEditorOutlineManager.EnableOutline - couldn't locate outline renderer for '" + go.name + "'", this);
			}
		}
		else
		{
			// remove the outline
			if (m_outlineRendererPerGameObject.TryGetValue(go, out var outlineRenderer))
			{
				outlineRenderer.RemoveAll(renderers);
				m_outlineRendererPerGameObject.Remove(go);
			}
		}
	}

	public bool IsOutlineEnabled(GameObject go, out Color outlineColor)
	{
		// Reports the colour of the renderer the object was last added to, or false and the
		// default colour when there is none or go is null.
		bool outlineEnabled = false;
		outlineColor = default;

		if (Helpers.IsNotNull(go))
		{
			if (m_outlineRendererPerGameObject.TryGetValue(go, out var outlineRenderer))
			{
				outlineEnabled = true;
				outlineColor = outlineRenderer.outlineColor;
			}
		}

		return outlineEnabled;
	}

	/// <summary>
	/// Create a new outline renderer which can be configured with the colours for a given outline instruction.
	/// </summary>
	private JumpFloodOutlineRenderer CreateOutlineRenderer(Color col)
	{
		// The GameObject constructor adds the component, and the object's name carries the
		// colour's text form.
		var go = new GameObject("OutlineRenderer_" + col, typeof(JumpFloodOutlineRenderer));

		if (Helpers.IsNotNull(go))
		{
			go.transform.SetParent(transform);

			if (go.TryGetComponent<JumpFloodOutlineRenderer>(out var outlineRenderer))
			{
				outlineRenderer.outlineColor = col;
				// New renderers start at the current scaled width.
				outlineRenderer.outlinePixelWidth = OutlinePixelWidthProportional;
			}

			return outlineRenderer;
		}

		return null;
	}

	private void Update()
	{
		// The approximate comparison avoids reapplying for floating-point noise; a screen resize
		// or an inspector change to m_outlinePixelWidth makes the values differ and pushes the new
		// width to every renderer.
		if (!Mathf.Approximately(m_outlinePixelWidthInspector, OutlinePixelWidthProportional))
		{
			SetOutlinePixelWidth(OutlinePixelWidthProportional);
		}
	}

	/// <summary>
	/// Enables or disables all outline rendering.
	/// </summary>
	public void EnableOutlineRenderers(bool value)
	{
		// Toggles drawing only; the object-to-renderer mapping is kept.
		foreach (var renderer in m_outlineRendererPerCol.Values)
		{
			renderer.enabled = value;
		}
	}

	private void Clear()
	{
		// Empties each colour renderer but keeps it for reuse, then forgets every object mapping.
		foreach (var renderer in m_outlineRendererPerCol.Values)
		{
			renderer.Clear();
		}

		m_outlineRendererPerGameObject.Clear();
	}

}
