/*
 * Pools a fixed set of serialized line renderers for drawing alignment helper lines, next to
 * distance and angle thresholds exposed as public fields. Awake hides every renderer, tints it
 * green through a shared property block and sets its width to 0.5. GetLineRenderer lends out an
 * unused renderer and enables it. ReturnLineRenderer and ResetAllUsedLineRenderers zero both end
 * points, hide the renderer and give it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorAlignmentHelper : MonoBehaviour
{
	[SerializeField] private List<LineRenderer> _lineRenderers = null;

	[Header("Alignment Helper Settings")]
	[Tooltip("The distance away from perfect alignment at which an alignment helper line will be drawn")]
	public float _alignmentXZLeeway = 2.0f;
	public float _alignmentVerticalLeeway = 0.1f;
	[Tooltip("The maximum distance away from an object that an alignment helper will be drawn")]
	public float _alignmentLineMaxDistance = 80.0f;
	[Tooltip("The dot product value at which an alignment helper will be drawn between two magnets")]
	public float _alignmentLineDotProduct = -0.7f;

	/// <summary>
	/// One block is reused for every renderer, and GetPropertyBlock refills it first so each
	/// renderer's other properties are kept.
	/// </summary>
	private MaterialPropertyBlock mpb;
	private List<LineRenderer> _usedLineRenderers = new List<LineRenderer>();

	public int LineRendererPoolSize => _lineRenderers.Count + _usedLineRenderers.Count;

	private void Awake()
	{
		mpb = new MaterialPropertyBlock();
		ResetAllUsedLineRenderers();

		foreach (var lr in _lineRenderers)
		{
			lr.enabled = false;

			lr.GetPropertyBlock(mpb);
			mpb.SetColor("_Color", Color.green);
			lr.SetPropertyBlock(mpb);

			lr.startWidth = 0.5f;
			lr.endWidth = 0.5f;
		}
	}

	public bool GetLineRenderer(out LineRenderer lr)
	{
		lr = null;

		// Every renderer is already lent out, so it fails and lr stays null.
		if (_usedLineRenderers.Count == _lineRenderers.Count) return false;

		// Fast path when nothing is lent out: take the first renderer.
		if (_usedLineRenderers.Count == 0)
		{
			lr = _lineRenderers[0];
			_usedLineRenderers.Add(lr);
			lr.enabled = true;
			
			return true;
		}

		// Otherwise it takes the first renderer not in the used list. Contains is a linear scan,
		// so the cost grows with pool size times the number lent out.
		foreach (var l in _lineRenderers)
		{
			if (_usedLineRenderers.Contains(l) == false)
			{
				lr = l;
				_usedLineRenderers.Add(lr);
				lr.enabled = true;
				return true;
			}
		}

		return false;
	}

	public void ReturnLineRenderer(LineRenderer lr)
	{
		if (lr != null)
		{
			// Sets both points, so each renderer must have at least two positions.
			lr.SetPosition(0, Vector3.zero);
			lr.SetPosition(1, Vector3.zero);

			lr.enabled = false;

			_usedLineRenderers.Remove(lr);
		}
	}

	public void ResetAllUsedLineRenderers()
	{
		if (_usedLineRenderers.Count > 0)
		{
			foreach (var lr in _usedLineRenderers)
			{
				lr.SetPosition(0, Vector3.zero);
				lr.SetPosition(1, Vector3.zero);
				lr.enabled = false;
			}

			_usedLineRenderers.Clear();
		}
	}
}
