namespace VELREVEL.Windows
{
	/// <summary>
	/// Starts a window's show or hide animation and returns its duration in seconds.
	/// </summary>
	public interface IWindowAnimation
	{
		float Show();
		float Hide();
	}
}
