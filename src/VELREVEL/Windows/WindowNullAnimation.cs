/*
 * Animation that does nothing and reports zero duration for show and hide.
 */
namespace VELREVEL.Windows
{
	public class WindowNullAnimation : IWindowAnimation
	{
		public float Show()
		{
			return 0f;
		}

		public float Hide()
		{
			return 0f;
		}
	} 
}
