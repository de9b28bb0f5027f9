using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

using static FG.Common.CharacterStateRecorder;

namespace ImGuiNET
{
	//
	// Usage for updatable graphs
	//  Begin by calling BeginGraph, with an id (the "##watermark" suffix won't be displayed)
	//	Then call AddGraphXYZ, and then EndGraph to end it. Don't call nested graphs again!
	//
	// Usage for firing-and-forgetting graphs and gizmos
	//  Only for debug information! In release, gui drawing will be avoided, but calculations may still happen
	//  All of these calls take an output as defintely rendered.

	/// <summary>
	/// Support code for displaying graph within ImGui, mainly limited to debug usage.
	/// </summary>
	public static class ImGuiExtensions
	{
		//
		// Structs

		public struct GraphDimensions
		{
			public float ValueMin;
			public float ValueMax;
			public float TimeMin;
			public float TimeMax;

			public void ExpandMaxToFit( IEnumerable<float> values, float defaultMinimumMaxValue )
			{
				float maxValue = float.MinValue;
				foreach ( float value in values )
				{
					maxValue = Math.Max( value, maxValue );
				}
				ValueMax = Math.Max( defaultMinimumMaxValue, maxValue );
			}
		}

		public struct GraphDrawTransform
		{
			public float	TimeToDisplayBase;
			public float	TimeToDisplayScale;

			public float	ValueToDisplayBase;
			public float	ValueToDisplayScale;

			public Vector2 ToPosition( float time, float value )
			{
				return new Vector2(
					TimeToDisplayBase + TimeToDisplayScale * time,
					ValueToDisplayBase + ValueToDisplayScale * value
				);
			}
		}
		
		class GraphState
		{
			public GraphState( string label, float timeMin, float timeMax, float valueMin, float valueMax )
			{
				Label		= label;
				ValueMin	= valueMin;
				ValueMax	= valueMax;
				TimeMin		= timeMin;
				TimeMax		= timeMax;
				LineThickness = 1.0f;
			}

			public string Label { get; private set; }

			public float ValueMin { get; private set; }
			public float ValueMax { get; private set; }
			public float TimeMin { get; private set; }
			public float TimeMax { get; private set; }

			public Vector2 TotalCursorPosition { get; set; }
			public Vector2 GraphCursorPosition { get; set; }
			public Vector2 GraphScreenPosition { get; set; }

			public Vector2 TotalDisplaySize { get; set; }
			public Vector2 GraphDisplaySize { get; set; }

			public float LineThickness { get; set; }

			public int ActiveLineIndex { get; set; }

			public bool IsTimeRangeLocked { get; set; }
			public bool IsValueRangeLocked { get; set; }

			/// <summary>
			/// When shouldSuppressIfLocked is true, a locked range keeps its user-edited values.
			/// EndGraph passes false so that the editor values always apply.
			/// </summary>
			public void SetTimeRange( float timeMin, float timeMax, bool shouldSuppressIfLocked )
			{
				if ( !shouldSuppressIfLocked || !IsTimeRangeLocked )
				{
					TimeMin = timeMin;
					TimeMax = timeMax;
				}
			}

			public void SetValueRange( float valueMin, float valueMax, bool shouldSuppressIfLocked )
			{
				if ( !shouldSuppressIfLocked || !IsValueRangeLocked )
				{
					ValueMin = valueMin;
					ValueMax = valueMax;
				}
			}

			public GraphDrawTransform CalculateDrawTransform()
			{
				// Screen Y grows downward, so the value scale is negated to put higher values
				// nearer the top. A zero or inverted range gives scale 0, which flattens every
				// point onto one line rather than dividing by zero.
				float valueToDisplayScale = ValueMax > ValueMin ? -GraphDisplaySize.y / (ValueMax - ValueMin) : 0.0f;
				float timeToDisplayScale = TimeMax > TimeMin ? GraphDisplaySize.x / (TimeMax - TimeMin) : 0.0f;

				return new GraphDrawTransform
				{
					TimeToDisplayScale = timeToDisplayScale,
					ValueToDisplayScale = valueToDisplayScale,
					ValueToDisplayBase = GraphScreenPosition.y + GraphDisplaySize.y - ValueMin * valueToDisplayScale,
					TimeToDisplayBase = GraphScreenPosition.x - TimeMin * timeToDisplayScale
				};
			}

			public void PushImguiClipRect( ImDrawListPtr drawList )
			{
				Vector2 cursorGraphClipMin = GraphScreenPosition;
				Vector2 cursorGraphClipMax = GraphScreenPosition + GraphDisplaySize;

				Vector2 drawListClipMin = drawList.GetClipRectMin();
				Vector2 drawListClipMax = drawList.GetClipRectMax();

				// Intersects the graph rectangle with the current clip, so the pushed clip never
				// grows beyond what the window already allows.
				cursorGraphClipMin = Vector2.Max( cursorGraphClipMin, drawListClipMin );
				cursorGraphClipMax = Vector2.Min( cursorGraphClipMax, drawListClipMax );

				drawList.PushClipRect( cursorGraphClipMin, cursorGraphClipMax, false );
			}

			public void PopImguiClipRect( ImDrawListPtr drawList )
			{
				drawList.PopClipRect();
			}
		}
		

		//
		// Statics

		static readonly Dictionary<uint, GraphState> _graphStates = new Dictionary<uint, GraphState>(); 
		//We may need to nest graphs in future, but for now just be super wary about unbalanced Begin/End.
		static uint _currentGraphId = 0;

		//
		// Calculation helpers
		public static GraphDimensions CalculateGraphValueFit<T>( DataSet<T> data, Func<DataPoint<T>, float> valueAccessor, float maxTimeRange = 5.0f, float minValueRange = 0.05f )
		{
			// The window ends at the newest sample, so the latest point sits on the right edge;
			// this assumes the newest point is stored last. With no data the window becomes
			// -maxTimeRange..0.
			float timeMax = data.Count > 0 ? data.data[data.Count-1].time : 0.0f;
			float timeMin = timeMax - maxTimeRange;
			// Seeding with MaxValue/MinValue lets the first sample in the window set both bounds.
			// With no data, both start at 0 and are widened by the minimum range below.
			float valueMin = (data.Count > 0 && (data.data[data.Count-1].time >= timeMin)) ? float.MaxValue : 0.0f;
			float valueMax = (data.Count > 0 && (data.data[data.Count-1].time >= timeMin)) ? float.MinValue : 0.0f;
			// Walks newest to oldest and stops at the first sample before timeMin, so only the
			// trailing run of in-window samples counts toward the fit.
			for ( int i = data.Count-1; i >= 0; i-- )
			{
				float value = valueAccessor( data.data[i] );
				if ( data.data[i].time >= timeMin )
				{
					valueMin = Mathf.Min( value, valueMin );
					valueMax = Mathf.Max( value, valueMax );
				}
				else
				{
					break;
				}
			}
			// Widens a flat or near-flat range around its midpoint so the display scale stays
			// finite. Example: min 1.0, max 1.02 and minValueRange 0.05 give 0.985..1.035.
			if ( valueMax - valueMin < minValueRange )
			{
				float midPoint = (valueMax + valueMin) * 0.5f;
				valueMin = midPoint - minValueRange * 0.5f;
				valueMax = midPoint + minValueRange * 0.5f;
			}
			return new GraphDimensions
			{
				TimeMax = timeMax,
				TimeMin = timeMin,
				ValueMin = valueMin,
				ValueMax = valueMax
			};
		}

		//
		// GRAPHS
		// Just put these between BeginGraph and EndGraph. Not that any of you know what that is.
		//location = base + (time*scale)
		//value = top + (value * scale)

		/// <summary>
		/// Begin drawing into a graph. Don't call with this is inside a Begin/End for another graph!
		/// </summary>
		/// <param name="graphIdOrNameAsString">Arbitary ID for the graph. It can be a literal for the label to use when drawing. Note the "##watermark" suffix won't be displayed</param>
		/// <param name="totalDisplaySize">The size of the graph to use, in absolute terms.</param>
		/// <param name="dimensions">The value and time ranges to draw.</param>
		public static void BeginGraph( string graphIdOrNameAsString, Vector2 totalDisplaySize, GraphDimensions dimensions )
		{
			BeginGraph( graphIdOrNameAsString, totalDisplaySize, dimensions.TimeMin, dimensions.TimeMax, dimensions.ValueMin, dimensions.ValueMax );
		}


		public static void BeginGraph( string graphIdOrNameAsString, Vector2 totalDisplaySize, float timeMin, float timeMax, float valueMin, float valueMax )
		{
			// Only one graph may be open at a time. A nested call is rejected before PushID, so
			// the ID stack is left unchanged.
			if ( _currentGraphId != 0 )
			{
				MIVAREX.Utility.GDbg.DebugLogWarning( "[ImGuiExtensions.BeginGraph] Called when already inside a BeginGraph. Not allowed!" );
				return;
			}
			
			ImGui.PushID( graphIdOrNameAsString );
			// The ID is derived after PushID, so it depends on the enclosing ImGui ID stack as
			// well as the string. The same label in two different windows gets separate state. 0
			// is reserved to mean "no graph open".
			_currentGraphId = ImGui.GetID(graphIdOrNameAsString);
			// State persists across frames per ID, and the lock flags and edited ranges live here.
			// The constructor's ranges are used only on first sight of an ID.
			if ( !_graphStates.TryGetValue( _currentGraphId, out GraphState currentState ) )
			{
				currentState = new GraphState( graphIdOrNameAsString, timeMin, timeMax, valueMin, valueMax );
				_graphStates.Add( _currentGraphId, currentState );
			}
			
			float fontScale = ImGui.GetIO().FontGlobalScale;
			// Only the height is scaled by the font scale; the width is taken exactly as passed.
			totalDisplaySize.y *= fontScale;

			float highLabelWidth = Mathf.Max(
				ImGui.CalcTextSize( $"{valueMin:F1}" ).X + 16.0f,
				ImGui.CalcTextSize( $"{valueMax:F1}" ).X );
		
			//clipped to not include the time labels along the bottom, if they're going to be added
			Vector2 graphDisplaySize = totalDisplaySize - new Vector2( highLabelWidth, ImGui.GetTextLineHeightWithSpacing() * 2.0f );
			
			Vector2 cursorScreenSpaceTopLeft = ImGui.GetCursorScreenPos();
			//the test graph variables aren't changed as we go
			//+1 to exclude top line
			Vector2 graphPosition = cursorScreenSpaceTopLeft + new Vector2( 0.0f, ImGui.GetTextLineHeightWithSpacing() );

			// Has to run before any curve is added, because the Add* calls read these ranges when
			// computing their transforms.
			currentState.SetTimeRange( timeMin, timeMax, shouldSuppressIfLocked: true );
			currentState.SetValueRange( valueMin, valueMax, shouldSuppressIfLocked: true );
			currentState.TotalCursorPosition = ImGui.GetCursorPos();
			currentState.GraphCursorPosition = currentState.TotalCursorPosition + new Vector2( 0.0f, ImGui.GetTextLineHeightWithSpacing() );
			currentState.TotalDisplaySize = totalDisplaySize;
			currentState.GraphDisplaySize = graphDisplaySize;
			currentState.GraphScreenPosition = graphPosition;
			// Reset every frame; each curve bumps it so its hover readout is stacked one text line
			// lower than the previous one.
			currentState.ActiveLineIndex = 0;
			// Lines never get thinner than 1 px, even when the font scale drops below 1.
			currentState.LineThickness = Mathf.Max( fontScale, 1.0f );

			ImDrawListPtr drawlist = ImGui.GetWindowDrawList();

			drawlist.AddRectFilled( cursorScreenSpaceTopLeft, cursorScreenSpaceTopLeft + totalDisplaySize, 0xFF332222 );
			drawlist.AddRect( graphPosition, graphPosition + graphDisplaySize, ImGuiColors.White  );
		}
		
		/// <summary>
		/// Add an arbitrary curve to the current graph. You can reference the parent graph dimensions using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="dataPoints">The collection of data points to draw.</param>
		/// <param name="valueAccessor">The method used to extract the value per point. Use this to generate different graphs.</param>
		/// <param name="lineColour">The drawing colour.</param>
		public static void AddGraphGenericCurve<T>( List<DataPoint<T>> dataPoints, Func<DataPoint<T>, float> valueAccessor, uint lineColour = ImGuiColors.Green )
		{
			GraphState currentState = GetCurrentGraphState( warnIfNotFound: true );
			if ( currentState == null )
			{
				return;
			}
			
			Vector2 mousePosition = ImGui.GetMousePos();

			float timeMin = currentState.TimeMin;
			float timeMax = currentState.TimeMax;
			GraphDrawTransform drawTransform = currentState.CalculateDrawTransform();

			//allow the mouse cursor to define a draw line
			//screenposition is also the top-left corner of the graph
			bool wasMouseHit =
				mousePosition.x >= currentState.GraphScreenPosition.x && mousePosition.x < currentState.GraphScreenPosition.x + currentState.GraphDisplaySize.x &&
				mousePosition.y >= currentState.GraphScreenPosition.y && mousePosition.y < currentState.GraphScreenPosition.y + currentState.GraphDisplaySize.y;
			// This is the inverse of the time mapping for the mouse X. It is only meaningful when
			// wasMouseHit is true, because a zero-width graph makes the division non-finite.
			float mouseTime = timeMin + (mousePosition.x - currentState.GraphScreenPosition.x) / currentState.GraphDisplaySize.x * (timeMax - timeMin);

			ImDrawListPtr drawList = ImGui.GetWindowDrawList();
			currentState.PushImguiClipRect( drawList );
			try
			{
				Vector2 lastPosition = currentState.GraphScreenPosition + new Vector2( currentState.GraphDisplaySize.x, currentState.GraphDisplaySize.y / 2.0f );
				// Scans back from the newest point to find the first point whose predecessor lies
				// at or before timeMax. Drawing starts from that point, so a segment entering from
				// beyond the right edge is still drawn and then clipped.
				int i = dataPoints.Count-1;
				for ( ; i > 0; i-- )
				{
					if ( dataPoints[i-1].time <= timeMax )
					{
						//we're cheating slightly by drawing the first line from the start of the graph rather than interpolating to display width.
						//interpolating properly requires knowing the exact first point to the left of the graph, which needs a binary search of some kind to get started as the Datasets aren't guaranteed to be sorted.
						lastPosition = drawTransform.ToPosition( dataPoints[i].time, valueAccessor( dataPoints[i] ) );
						// The anchor point has already become lastPosition, so the main loop
						// starts one point earlier to avoid drawing a zero-length segment onto it.
						i--;
						break;
					}
				}

				for ( int j = i; j >= 0; j-- )
				{
					// Assumes points are in ascending time order; the first point older than
					// timeMin ends the whole curve.
					if ( dataPoints[j].time < timeMin )
					{
						break;   //early out if at time min
					}
					if ( dataPoints[j].time >= timeMin && dataPoints[j].time <= timeMax )
					{
						float value = valueAccessor( dataPoints[j] );
						Vector2 newPosition = drawTransform.ToPosition( dataPoints[j].time, value );
						drawList.AddCircle( newPosition, 2.0f, lineColour );
						drawList.AddLine( newPosition, lastPosition, lineColour, currentState.LineThickness );
						lastPosition = newPosition;

						//check if the mouse is currently in the same X
						if ( wasMouseHit && (j+1 < dataPoints.Count) && (mouseTime >= dataPoints[j].time && mouseTime <= dataPoints[j + 1].time) )
						{
							string highlightzone1 = $"{value:F1}";
							Vector2 highlight1Size = ImGui.CalcTextSize( highlightzone1 );
							Vector2 highlight1Coord = (Vector2)ImGui.GetMousePos() + new Vector2( -highlight1Size.x - 8.0f, ImGui.GetTextLineHeight() * currentState.ActiveLineIndex );

							drawList.AddLine( new Vector2( newPosition.x, currentState.GraphScreenPosition.y ), new Vector2( newPosition.x, currentState.GraphScreenPosition.y + currentState.GraphDisplaySize.y), ImGuiColors.White, currentState.LineThickness );
							drawList.AddRectFilled( highlight1Coord, highlight1Coord + highlight1Size, ImGuiColors.MidGrey );
							drawList.AddText( ImGui.GetFont(), ImGui.GetFontSize(), highlight1Coord, lineColour, highlightzone1 );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				MIVAREX.Utility.GDbg.DebugLogError(ex.Message);
			}

			// Runs after the catch block, so the clip rect pushed above is popped even if drawing
			// throws. ActiveLineIndex advances even for failed curves.
			currentState.PopImguiClipRect( drawList );
			currentState.ActiveLineIndex++;
		}

		/// <summary>
		/// Add an arbitrary curve to the current graph. You can reference the parent graph dimensions using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="dataPoints">The collection of data points to draw.</param>
		/// <param name="valueAccessor">The method used to extract the value per point. Use this to generate different graphs.</param>
		/// <param name="lineColour">The drawing colour.</param>
		public static void AddGraphGenericCurve<T>( List<DataPoint<T>> dataPoints, Func<T, float> valueAccessor, uint lineColour = ImGuiColors.Green )
		{
			// Adapts an accessor over the raw value into one over the whole DataPoint.
			AddGraphGenericCurve<T>( dataPoints, dataPoint => valueAccessor( dataPoint.value ), lineColour );
		}
		
		/// <summary>
		/// Add an XYZ curve to the current graph, using the default X/Y/Z colours. You can reference the graph dimensions inside using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="dataPoints">The collection of data points to draw.</param>
		public static void AddGraphVectorCurve( List<DataPoint<Vector3>> dataPoints )
		{
			// Draws three separate curves, one per axis, so each axis gets its own stacked hover
			// readout.
			AddGraphGenericCurve<Vector3>( dataPoints, ( vector ) => vector.x, ImGuiColors.Red );
			AddGraphGenericCurve<Vector3>( dataPoints, ( vector ) => vector.y, ImGuiColors.Green );
			AddGraphGenericCurve<Vector3>( dataPoints, ( vector ) => vector.z, ImGuiColors.Blue );
		}
		
		/// <summary>
		/// Add a float curve to the current graph. You can reference the graph dimensions inside using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="dataPoints">The collection of data points to draw.</param>
		/// <param name="lineColour">The drawing colour.</param>
		public static void AddGraphFloatCurve( List<DataPoint<float>> dataPoints, uint lineColour = ImGuiColors.Green )
		{
			AddGraphGenericCurve<float>( dataPoints, ( value ) => value, lineColour );
		}

		/// <summary>
		/// Add a long-lasting debug line to the current graph in world-space terms. You can reference the graph dimensions inside using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="timeStart">The start time of the line in seconds.</param>
		/// <param name="valueStart">The start value of the line in seconds.</param>
		/// <param name="timeEnd">The end time of the line in seconds.</param>
		/// <param name="valueEnd">The end value of the line in seconds.</param>
		/// <param name="lineColour">The drawing colour.</param>
		public static void AddGraphLine( float timeStart, float valueStart, float timeEnd, float valueEnd, uint lineColour )
		{
			GraphState currentState = GetCurrentGraphState( warnIfNotFound: true );
			if ( currentState == null )
			{
				return;
			}

			ImDrawListPtr drawList = ImGui.GetWindowDrawList();
			currentState.PushImguiClipRect( drawList );

			GraphDrawTransform drawTransform = currentState.CalculateDrawTransform();
			Vector2 displayStart = drawTransform.ToPosition( timeStart, valueStart );
			Vector2 displayEnd = drawTransform.ToPosition( timeEnd, valueEnd );
			drawList.AddCircle( displayStart, 2.0f, lineColour );
			drawList.AddCircle( displayEnd, 2.0f, lineColour );
			drawList.AddLine( displayStart, displayEnd, lineColour, currentState.LineThickness );

			currentState.PopImguiClipRect( drawList );
		}

		/// <summary>
		/// Add a marker that shades from the inputted time, until the input end time, to the current graph in world-space terms. You can reference the graph dimensions inside using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="timeBegin">The starting time of the fill in seconds.</param>
		/// <param name="timeEnd">The ending time of the fill in seconds.</param>
		/// <param name="colour">The drawing colour to use.</param>
		public static void AddGraphVerticalShadedArea( float timeBegin, float timeEnd, uint colour )
		{
			GraphState currentState = GetCurrentGraphState( warnIfNotFound: true );
			if ( currentState == null )
			{
				return;
			}

			GraphDrawTransform drawTransform = currentState.CalculateDrawTransform();
			ImDrawListPtr drawList = ImGui.GetWindowDrawList();
			currentState.PushImguiClipRect( drawList );
			
			drawList.AddRectFilled(
				new Vector2( drawTransform.ToPosition( timeBegin, 0.0f ).x, currentState.GraphScreenPosition.y ),
				new Vector2( drawTransform.ToPosition( timeEnd, 0.0f ).x, currentState.GraphScreenPosition.y + currentState.GraphDisplaySize.y ),
				colour
			);
			
			currentState.PopImguiClipRect( drawList );
		}

		/// <summary>
		/// Add a marker that shades from the inputted value, until the input end value, to the current graph in world-space terms. You can reference the graph dimensions inside using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="valueBegin">The starting value of the shade fill.</param>
		/// <param name="valueEnd">The ending value of the shade fill.</param>
		/// <param name="colour">The drawing colour to use.</param>
		public static void AddGraphHorizontalShadedArea( float valueBegin, float valueEnd, uint colour )
		{
			GraphState currentState = GetCurrentGraphState( warnIfNotFound: true );
			if ( currentState == null )
			{
				return;
			}

			GraphDrawTransform drawTransform = currentState.CalculateDrawTransform();
			ImDrawListPtr drawList = ImGui.GetWindowDrawList();

			float pixelY1 = drawTransform.ToPosition( 0.0f, valueBegin ).y;
			float pixelY2 = drawTransform.ToPosition( 0.0f, valueEnd ).y;
			// A value scale of 0 or a reversed value range can invert the Y order, so the corners
			// are sorted before the rectangle is filled.
			if ( pixelY2 < pixelY1 )
			{
				( pixelY1, pixelY2 ) = ( pixelY2, pixelY1 );
			}
			currentState.PushImguiClipRect( drawList );
			
			drawList.AddRectFilled(
				new Vector2( currentState.GraphScreenPosition.x, pixelY1 ),
				new Vector2( currentState.GraphScreenPosition.x + currentState.GraphDisplaySize.x, pixelY2 ),
				colour
			);
			
			currentState.PopImguiClipRect( drawList );
		}

		/// <summary>
		/// Draw a vertical line at a specific moment in time, along with the text containing the moment. You can reference the graph dimensions inside using TryGetCurrentGraphDimensions.
		/// </summary>
		/// <param name="time">The starting time of the shade fill.</param>
		/// <param name="lineColour">The drawing colour to use.</param>
		/// <param name="lineThickness">How thick the line should be. Might not be antialiased.</param>
		public static void AddGraphVerticalMarker( float time, uint lineColour = ImGuiColors.White, float lineThickness = 1.0f )
		{
			GraphState currentState = GetCurrentGraphState( warnIfNotFound: true );
			if ( currentState == null )
			{
				return;
			}

			ImDrawListPtr drawList = ImGui.GetWindowDrawList();
			currentState.PushImguiClipRect( drawList );

			GraphDrawTransform drawTransform = currentState.CalculateDrawTransform();
			float screenX = drawTransform.ToPosition( time, 0.0f ).x;

			drawList.AddLine(
				new Vector2( screenX, currentState.GraphScreenPosition.y ),
				new Vector2( screenX, currentState.GraphScreenPosition.y + currentState.GraphDisplaySize.y ),
				lineColour, lineThickness
			);
			drawList.AddText(
				ImGui.GetFont(),
				ImGui.GetFontSize(),
				new Vector2( screenX, currentState.GraphScreenPosition.y + currentState.GraphDisplaySize.y ),
				lineColour, $"{time:F1}" );

			currentState.PopImguiClipRect( drawList );
		}

		/// <summary>
		/// End the current graph. Once closed, you can access the graph dimensions (using TryGetCurrentGraphDimensions). 
		/// </summary>
		public static void EndGraph()
		{
			GraphState currentState = GetCurrentGraphState( warnIfNotFound: true );
			// Cleared before the null check so that a missing state still closes the graph and the
			// next BeginGraph is allowed.
			_currentGraphId = 0;

			if ( currentState == null )
			{
				return;
			}
			
			float highLabelWidth = Mathf.Max(
				ImGui.CalcTextSize( string.Format( "{0:F1}", currentState.ValueMin ) ).X + 16.0f,
				ImGui.CalcTextSize( string.Format( "{0:F1}", currentState.ValueMax ) ).X );
			
			bool lockedTime = currentState.IsTimeRangeLocked;
			bool lockedValues = currentState.IsValueRangeLocked;

			// Draws back over the area reserved in BeginGraph, using the window-local cursor
			// positions that were stored there.
			ImGui.SetCursorPos( currentState.TotalCursorPosition );
			ImGui.Text( currentState.Label );

			float timeMin = currentState.TimeMin;
			float timeMax = currentState.TimeMax;
		
			float valueMin = currentState.ValueMin;
			float valueMax = currentState.ValueMax;
			
			ImGui.SetCursorPos(currentState.GraphCursorPosition + new Vector2( 0.0f, currentState.GraphDisplaySize.y ) );
			if ( !lockedTime )
			{
				ImGui.Text( currentState.TimeMin.ToString( "F1" ) );
			}
			else
			{
				ImGui.PushID( "MinTimeEditor" );
				ImGui.SetNextItemWidth( ImGui.CalcTextSize( timeMin.ToString( "F1" ) ).X );
				// With v_min and v_max both 0, ImGui applies no clamping to the drag.
				ImGui.DragFloat( "", ref timeMin, v_speed: 0.1f, v_min: 0.0f, v_max: 0.0f, format: "%.01f" );
				ImGui.PopID();
			}
			ImGui.SetCursorPos( currentState.GraphCursorPosition + new Vector2( currentState.GraphDisplaySize.x - ImGui.CalcTextSize( currentState.TimeMax.ToString( "N1" ) ).X, currentState.GraphDisplaySize.y ) );
			if ( !lockedTime )
			{
				ImGui.Text( currentState.TimeMax.ToString( "F1" ) );
			}
			else
			{
				ImGui.PushID( "MaxTimeEditor" );
				ImGui.SetNextItemWidth( ImGui.CalcTextSize( timeMax.ToString( "F1" ) ).X );
				ImGui.DragFloat( "", ref timeMax, v_speed: 0.1f, v_min: 0.0f, v_max: 0.0f, format: "%.01f" );
				ImGui.PopID();
			}

			ImGui.SetCursorPos( new Vector2( currentState.GraphCursorPosition.x + currentState.GraphDisplaySize.x + 8.0f, currentState.GraphCursorPosition.y + currentState.GraphDisplaySize.y - ImGui.GetTextLineHeightWithSpacing() ) );
			if ( !lockedValues )
			{
				ImGui.Text( currentState.ValueMin.ToString( "F1" ) );
			}
			else
			{
				ImGui.SetNextItemWidth( highLabelWidth );
				ImGui.PushID( "MinValueEditor" );
				ImGui.DragFloat( "", ref valueMin, v_speed: 0.1f, v_min: 0.0f, v_max: 0.0f, format: "%.01f" );
				ImGui.PopID();
			}
			ImGui.SetCursorPos( new Vector2( currentState.GraphCursorPosition.x + currentState.GraphDisplaySize.x + 8.0f, currentState.GraphCursorPosition.y ) );
			if ( !lockedValues )
			{
				ImGui.Text( currentState.ValueMax.ToString( "F1" ) );
			}
			else
			{
				ImGui.SetNextItemWidth( highLabelWidth );
				ImGui.PushID( "MaxValueEditor" );
				ImGui.DragFloat( "", ref valueMax, v_speed: 0.1f, v_min: 0.0f, v_max: 0.0f, format: "%.01f" );
				ImGui.PopID();
			}

			ImGui.SetCursorPos( currentState.GraphCursorPosition + new Vector2( currentState.GraphDisplaySize.x * 0.5f - 22.0f, currentState.GraphDisplaySize.y ) );
			ImGui.SetNextItemWidth( 44.0f );
			ImGui.PushID( "TimeRangeLock" );
			// Checkbox returns true only on the frame it is clicked, so the XOR flips the stored
			// lock exactly once per click.
			currentState.IsTimeRangeLocked ^= ImGui.Checkbox( "LOCK", ref lockedTime );
			ImGui.PopID();

			ImGui.SetCursorPos( currentState.GraphCursorPosition + new Vector2( currentState.GraphDisplaySize.x + 8.0f, currentState.GraphDisplaySize.y * 0.5f ) );
			ImGui.SetNextItemWidth( 44.0f );
			ImGui.PushID( "ValueRangeLock" );
			currentState.IsValueRangeLocked ^= ImGui.Checkbox( "L", ref lockedValues );
			ImGui.PopID();

			// Matches the PushID done in BeginGraph; every exit path past this point has to keep
			// the two balanced.
			ImGui.PopID();

			ImGui.SetCursorPos( currentState.TotalCursorPosition );
			// Advances the layout cursor past the whole graph so following widgets are placed
			// below it. Because it has an empty ID, it sits inside the window's ID scope, not the
			// graph's.
			ImGui.InvisibleButton( "", currentState.TotalDisplaySize );

			// The local lock copies come from before the checkbox, so an edit made in the frame
			// the lock is switched off still applies once.
			if ( lockedTime )
			{
				currentState.SetTimeRange( timeMin, timeMax, shouldSuppressIfLocked: false );
			}
			if ( lockedValues )
			{
				currentState.SetValueRange( valueMin, valueMax, shouldSuppressIfLocked: false );
			}
		}

		/// <summary>
		/// Query the current graph state, to reference/reuse the graph dimensions.
		/// </summary>
		/// <param name="graphDimensions">The graph's current dimensions, if there's a current graph.</param>
		/// <returns>If we couldn't find the graph, it'll return false.</returns>
		public static bool TryGetCurrentGraphDimensions( out GraphDimensions graphDimensions )
		{
			GraphState currentState = GetCurrentGraphState( warnIfNotFound: false );
			if ( currentState != null )
			{
				graphDimensions = new GraphDimensions
				{
					ValueMin = currentState.ValueMin,
					ValueMax = currentState.ValueMax,
					TimeMin = currentState.TimeMin,
					TimeMax = currentState.TimeMax
				};
				return true;
			}
			else
			{
				graphDimensions = default;
				return false;
			}
		}

		static GraphState GetCurrentGraphState( bool warnIfNotFound )
		{
			// When warnIfNotFound is false and no graph is open, lookup falls through to key 0,
			// which is never added, so that path logs an error instead.
			if ( _currentGraphId == 0 && warnIfNotFound )
			{
				MIVAREX.Utility.GDbg.DebugLogWarning( "[ImGuiExtensions.GetCurrentGraphState] GraphState requested when not inside a graph" );
				return null;
			}
			if ( !_graphStates.TryGetValue( _currentGraphId, out GraphState currentState ) )
			{
				MIVAREX.Utility.GDbg.DebugLogError( "[ImGuiExtensions.GetCurrentGraphState] Can't find GraphState!? This should never happen but don't you dare underestimate us" );
				return null;
			}
			return currentState;
		}

		//
		// GRAPHS END
		//

		public static void DrawSingleLineGraph( string label, List<DataPoint<float>> dataPoints, Vector2 totalDisplaySize, float timeMin, float timeMax, float valueMin, float valueMax, uint colour = ImGuiColors.Green )
		{
			BeginGraph( label, totalDisplaySize, timeMin, timeMax, valueMin, valueMax );
			AddGraphFloatCurve( dataPoints, colour );
			EndGraph();
		}

		// Draw wrapped text in a colour
		public static void TextWrappedColored( string text, uint color )
		{
			ImGui.PushStyleColor( ImGuiCol.Text, color );
			ImGui.TextWrapped( text );
			ImGui.PopStyleColor();
		}
		
		//ImGui doesn't provide a good way to draw value against a label, so draw in this way
		//copes with various things
		public static void DrawLabelled( string label, Action drawer )
		{
			ImGui.PushID( label );

			// Two columns put the label on the left and the widget on the right. The widget fills
			// the right column, and the layout returns to a single column afterwards.
			ImGui.Columns( 2, "LabelledDraw"  );
			ImGui.Text( label );
			ImGui.NextColumn();
			ImGui.SetNextItemWidth( ImGui.GetColumnWidth( 1 ) );
			drawer();
			ImGui.Columns( 1 );

			ImGui.PopID();
		}

		public static bool DrawLabelled( string label, Func<bool> drawer )
		{
			ImGui.PushID( label );

			ImGui.Columns( 2, "LabelledDraw"  );
			ImGui.Text( label );
			ImGui.NextColumn();
			ImGui.SetNextItemWidth( ImGui.GetColumnWidth( 1 ) );
			bool ret = drawer();
			ImGui.Columns( 1 );

			ImGui.PopID();

			return ret;
		}

		/// <summary>
		/// Show ImGui controls to edit a set of data.
		/// </summary>
		/// <typeparam name="T">The type of data to check.</typeparam>
		/// <param name="target">The value to edit.</param>
		/// <returns>Returns a bool if the value was edited.</returns>
		public static bool DrawObject<T>( ref T target )
		{
			// Boxing a struct lets FieldInfo.SetValue change the boxed copy; it is unboxed back
			// into target only when something was modified.
			object converted = target;

			//need to convert to an object for this method to work
			if ( converted == null )
			{
				return false;
			}

			bool modified = false;

			bool drawThisParagraph = true;
			foreach ( System.Reflection.FieldInfo field in typeof( T ).GetFields( System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance ) )
			{
				//don't display non-public, non-serializefield fields. Private fields with a rangeattribute still get drawn.
				if ( !field.IsPublic && Attribute.GetCustomAttribute( field, typeof( SerializeField ) ) == null )
				{
					continue;
				}
				
				HeaderAttribute header =
					Attribute.GetCustomAttribute( field, typeof( HeaderAttribute ) ) as HeaderAttribute;
				if ( header != null )
				{
					// A Header opens a section; its fields follow that header's collapsed state
					// until the next Header appears.
					drawThisParagraph = ImGui.CollapsingHeader( header.header );
				}

				if ( drawThisParagraph )
				{
					modified |= DrawField( converted, field );
				}
			}

			if ( modified )
			{
				target = ( T )converted;
			}

			return modified;
		}

		/// <summary>
		/// Show ImGui controls to edit a (typically single) field.
		/// </summary>
		/// <param name="target">The parent object of this field.</param>
		/// <param name="field">The metadata about the field to display.</param>
		/// <returns>Returns a bool if the value was edited.</returns>
		public static bool DrawField( object target, System.Reflection.FieldInfo field )
		{
			string	displayHeader = field.Name;
			bool	returnValue = false;

			BrisaRa.DisplayAsAttribute displayAsHeader =
				Attribute.GetCustomAttribute( field, typeof( BrisaRa.DisplayAsAttribute ) ) as BrisaRa.DisplayAsAttribute;
			if ( displayAsHeader != null )
			{
				displayHeader = displayAsHeader.DisplayName;
			}

			// Field name scopes the IDs, since every widget below uses an empty label.
			ImGui.PushID( field.Name );
			if ( field.FieldType.IsEnum )
			{
				//We'll need to be able to set the value from a field later so these need to be cloned now
				string[] enumValueNames = Enum.GetNames( field.FieldType );

				string currentValueName = Enum.GetName( field.FieldType, field.GetValue( target ) ) ?? "<unknown value>";
				
				DrawLabelled( displayHeader, delegate {
					if ( ImGui.BeginCombo( "", currentValueName ) )
					{
						for ( int enumDex = 0; enumDex < enumValueNames.Length; enumDex++ )
						{
							if ( ImGui.Selectable( enumValueNames[enumDex] ) )
							{
								// Maps the selected name back to its value by index, which relies
								// on GetNames and GetValues giving the same order. Cast<int> works
								// only for enums whose underlying type is int.
								field.SetValue( target, Enum.GetValues( field.FieldType ).Cast<int>().ToArray()[enumDex] );
								returnValue = true;
							}
						}
						ImGui.EndCombo();
					}
				} );
			}
			else if ( field.FieldType == typeof( int ) || field.FieldType == typeof( short ) || field.FieldType == typeof( char ) )
			{
				// Converted rather than unboxed, so boxed short and char values are read as int
				// and written back as the field's own type.
				int value = Convert.ToInt32( field.GetValue( target ) );
				RangeAttribute range = field.GetCustomAttribute<RangeAttribute>();
				if ( range != null )
				{
					//implicit cast is complaining because reasons. These cast no problem explicitly though
					if ( DrawLabelled( displayHeader, () => ImGui.SliderInt( "", ref value, ( int )range.min, ( int )range.max ) ) )
					{
						field.SetValue( target, Convert.ChangeType( value, field.FieldType ) );
						returnValue = true;
					}
				}
				else
				{
					if ( DrawLabelled( displayHeader, () => ImGui.InputInt( "", ref value ) ) )
					{
						field.SetValue( target, Convert.ChangeType( value, field.FieldType ) );
						returnValue = true;
					}
				}
			}
			else if ( field.FieldType == typeof( float ) )
			{
				float value = ( float )field.GetValue( target );
				RangeAttribute range = field.GetCustomAttribute<RangeAttribute>();
				if ( range != null )
				{
					if ( DrawLabelled( displayHeader, () => ImGui.SliderFloat( "", ref value, range.min, range.max ) ) )
					{
						field.SetValue( target, value );
						returnValue = true;
					}
				}
				else
				{
					if ( DrawLabelled( displayHeader, () => ImGui.InputFloat( "", ref value ) ) )
					{
						field.SetValue( target, value );
						returnValue = true;
					}
				}
			}
			else if ( field.FieldType == typeof( bool ) )
			{
				bool value = ( bool )field.GetValue( target );
				// Checkbox draws its own label, so it does not go through DrawLabelled.
				if ( ImGui.Checkbox( displayHeader, ref value ) )
				{
					field.SetValue( target, value );
					returnValue = true;
				}
			}
			else if ( field.FieldType == typeof( Vector3 ) )
			{
				Vector3 value = ( Vector3 )field.GetValue( target );
				if ( DrawLabelled( displayHeader, () => { System.Numerics.Vector3 input = new System.Numerics.Vector3( value.x, value.y, value.z ); bool changed = ImGui.InputFloat3( "", ref input ); value = new Vector3( input.X, input.Y, input.Z ); return changed; } ) )
				{
					field.SetValue( target, value );
					returnValue = true;
				}
			}
			ImGui.PopID();

			return returnValue;
		}
	}

}
