using UnityEngine;

namespace RootMotion {
	/// <summary>
	/// Logs a warning to the console.
	/// </summary>
	public static class Warning {
		
		public delegate void Logger (string message);

		/// <summary>
		/// Returns true if a warning has already been logged.
		/// </summary>
		public static bool logged = false;

		/// <summary>
		/// Log a warning to the console.
		/// </summary>
		public static void Log (string message, Logger logger, bool logInEditMode = false) {
			// A skipped edit-mode call does not set 'logged', so a later play-mode warning still
			// appears.
			if (!logInEditMode && !Application.isPlaying) return;
			// 'logged' is shared by every caller, so after the first warning all later ones are
			// silenced until it is reset.
			if (logged) return;
			
			// A null logger prints nothing but still counts as logged.
			if (logger != null) logger(message);
			logged = true;
		}

		/// <summary>
		/// Log a warning to console.
		/// </summary>
		public static void Log (string message, Transform context, bool logInEditMode = false) {
			if (!logInEditMode && !Application.isPlaying) return;
			if (logged) return;

			Debug.LogWarning (message, context);
			logged = true;
		}
	}
}
