using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Small utils class that provides information and actions for the application itself. 
    /// </summary>
	public static class ApplicationUtils
	{
		/// <summary>
		/// Always true here, so Quit never reaches the error branch as shown.
		/// </summary>
		public static readonly bool CanQuitGame = true;
		
		public static bool IsQuitting { get; private set; } = false;

		static ApplicationUtils()
		{
			// Subscribed once when the class is first used, so IsQuitting only tracks quits after
			// that first access.
			Application.quitting += HandleApplicationQuitting;
		}

		/// <summary>
		/// Quit the game directly. We warn developers if they want to quit the game on a platform where this behaviour isn't allowed.
		/// </summary>
		public static void Quit()
		{
			if (!CanQuitGame)
			{
				Debug.LogError("[ApplicationUtils] The current platform doesn't allow quitting in-game");

				return;
			}
			
			Application.Quit();
		}

		private static void HandleApplicationQuitting()
		{
			IsQuitting = true;
		}

	}
}
