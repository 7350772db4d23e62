using System.Collections;
using UnityEngine;

namespace VELREVEL.Windows
{
	/// <summary>
	/// Pop-up window. Show puts it on top of WindowManager's stack; Hide takes it off and destroys
	/// it once the hide animation has run.
	/// </summary>
	public class Window : MonoBehaviour
	{
		private bool hiding;

		protected virtual void Awake()
		{
		}

		protected virtual IWindowAnimation GetAnimation()
		{
			return new WindowNullAnimation();
		}

		protected virtual void OnShow()
		{
		}

		public void Show()
		{
			Show(0f);
		}

		/// <summary>
		/// A delay of 0 or less shows at once.
		/// </summary>
		public void Show(float delay)
		{
			if (delay <= 0f)
				ShowNow();
			else
				StartCoroutine(ShowCor(delay));
		}

		IEnumerator ShowCor(float delay)
		{
			yield return new WaitForSeconds(delay);
			ShowNow();
		}

		void ShowNow()
		{
			WindowManager.Add(this);
			GetAnimation().Show();
			OnShow();
		}

		public void Hide()
		{
			if (hiding)
				return;
			hiding = true;
			WindowManager.Remove(this);
			StopAllCoroutines();
			StartCoroutine(DestroyCor(GetAnimation().Hide()));
		}

		IEnumerator DestroyCor(float delay)
		{
			yield return new WaitForSeconds(delay);
			Destroy(gameObject);
		}
	}
}
