using System.Collections.Generic;

namespace VELREVEL.Windows
{
	/// <summary>
	/// The stack of shown windows; the last shown is on top.
	/// </summary>
	public static class WindowManager
	{
		private static readonly List<Window> windows = new List<Window>();

		/// <summary>
		/// Shown windows, top first. Windows destroyed with their scene drop out.
		/// </summary>
		public static List<Window> GetWindows()
		{
			windows.RemoveAll(w => w == null);
			var result = new List<Window>(windows);
			result.Reverse();
			return result;
		}

		internal static void Add(Window window)
		{
			windows.Remove(window);
			windows.Add(window);
		}

		internal static void Remove(Window window)
		{
			windows.Remove(window);
		}

		public static Window GetTopWindow()
		{
			var shown = GetWindows();
			return shown.Count > 0 ? shown[0] : null;
		}

		public static void HideWindow(Window window)
		{
			window.Hide();
		}

		public static void HideAll()
		{
			foreach (var window in GetWindows())
				window.Hide();
		}
	}
}
