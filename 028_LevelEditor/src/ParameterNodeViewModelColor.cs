/*
 * Parameter node whose value is a Color taken from its selection items.
 */
using UnityEngine;

public class ParameterNodeViewModelColor : ParameterNodeViewModel<Color> { }
