/*
 * Parameter node whose value is a Sprite taken from its selection items.
 */
using UnityEngine;

public class ParameterNodeViewModelBitmap : ParameterNodeViewModel<Sprite> { }
