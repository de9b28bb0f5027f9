using System;
using System.Collections.Concurrent;
using System.Linq;

using Rennelor.Tools.ParsingUtils;

namespace Rennelor.Tools.CMS
{
		/// <summary>
		/// Holds a file's worth of CMS data that must be converted from server types into an expanded representation that can be accessed safely by the
		/// rest of the game's code.
		/// </summary>
		public abstract class CMSData
		{
				/// <summary>
				/// Each data file type checks its own contents and reports the outcome through the
				/// returned result.
				/// </summary>
				public abstract CMSValidationResult Validate();

				/// <summary>
				/// Marks data that is full data, loaded later rather than at startup.
				/// </summary>
				public class FullCMSData : System.Attribute {}
		}
}
