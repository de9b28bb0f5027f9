/*
 * Works out, in parallel for each entity, two level-of-detail bytes. The visual level comes from
 * the squared distance between the camera and the entity's box surface. The logical level comes
 * from the same measure taken to the player. Each Execute call reads the position and extent at
 * its index and writes one byte to each result array at that same index, so all four arrays must
 * cover every scheduled index. An entity behind the camera and more than 10 units from its box
 * surface is switched off whatever its distance band.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;

namespace FG.Common.LODs
{
	[BurstCompile(CompileSynchronously = true, FloatMode = FloatMode.Fast, FloatPrecision = FloatPrecision.Low)]
	public struct LodCalculationJob : IJobParallelFor
	{
		/// <summary>
		/// Squared value, so an entity behind the camera within 10 units of its box surface still
		/// falls through to the distance bands.
		/// </summary>
		const float BackMinDistanceSqd = 100f;

		const byte LodHigh = 0;
		const byte LodMedium = 1;
		const byte LodLow = 2;
		const byte LodOff = 3;

		/// <summary>
		/// The squared thresholds are tested in order medium, low, off, and the first match wins,
		/// so they must increase for every band to be reachable.
		/// </summary>
		public float mediumDistanceSqd;
		public float lowDistanceSqd;
		public float offDistanceSqd;

		public float logicalMediumDistanceSqd;
		public float logicalLowDistanceSqd;
		public float logicalOffDistanceSqd;

		public float3 cameraPos;
		public float3 cameraDir;

		public float3 playerPos;

		[ReadOnly]
		public NativeArray<float3> entityPositions;
		[ReadOnly]
		public NativeArray<float3> entityExtents;
		[WriteOnly]
		public NativeArray<byte> lodResult;
		[WriteOnly]
		public NativeArray<byte> logicalLodResult;

		public void Execute(int index)
		{
			var entityPos = entityPositions[index];
			var entityExtent = entityExtents[index];

			// Perform the approximate camera calculation
			byte cameraResult;
			{
				var entityDist = entityPos - cameraPos;
				var dot = math.dot(cameraDir, entityDist);

				// For example, an offset of (5,0,0) with extents (2,1,1) gives (5-2)^2 = 9, and a
				// camera inside the box gives 0.
				var sqrDistToEntity = SqrDistanceOutsideBoundingBox(entityExtent, entityDist);

				// Apply low detail to objects far behind player
				if (dot <= 0f && sqrDistToEntity > BackMinDistanceSqd)
				{
					cameraResult = LodOff;
				}
				else if (sqrDistToEntity <= mediumDistanceSqd)
				{
					cameraResult = LodHigh;
				}
				else if (sqrDistToEntity <= lowDistanceSqd)
				{
					cameraResult = LodMedium;
				}
				else if (sqrDistToEntity <= offDistanceSqd)
				{
					cameraResult = LodLow;
				}
				else
				{
					cameraResult = LodOff;
				}
			}

			// Perform the logic/simulation calculation
			byte logicalResult;
			{
				// The logical level has no behind-camera rule and depends only on distance to the
				// player.
				var entityDist = entityPos - playerPos;

				var sqrDistToEntity = SqrDistanceOutsideBoundingBox(entityExtent, entityDist);

				if (sqrDistToEntity <= logicalMediumDistanceSqd)
				{
					logicalResult = LodHigh;
				}
				else if (sqrDistToEntity <= logicalLowDistanceSqd)
				{
					logicalResult = LodMedium;
				}
				else if (sqrDistToEntity <= logicalOffDistanceSqd)
				{
					logicalResult = LodLow;
				}
				else
				{
					logicalResult = LodOff;
				}
			}

			lodResult[index] = cameraResult;
			logicalLodResult[index] = logicalResult;
		}

		// Calculates the sqr distance from bounding box surface
		private float SqrDistanceOutsideBoundingBox(float3 extents, float3 entityDist)
		{
			float result = 0f;

			for (int i = 0; i < 3; i++)
			{
				// The extents act as half-sizes around the position, so an axis within its extent
				// adds nothing and only the overshoot on each axis is squared and summed.
				float sq = math.abs(entityDist[i]);
				if (sq > extents[i])
				{
					sq -= extents[i];
					result += sq * sq;
				}
			}

			return result;
		}
	}
}
