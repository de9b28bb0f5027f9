/*
 * Serializable data holders: player counts by state, and descriptive fields for a server.
 */
using System;

namespace FG.Common.Logging
{
	[Serializable]
	public class PlayerCountMetrics
	{
		public int Total { get; set; }
		public int Lobby { get; set; }
		public int Game { get; set; }
		public int Spectating { get; set; }
	}

	[Serializable]
	public class Dimension
	{
		public string ServerID, Version, Region, MachineType;
	}
}
