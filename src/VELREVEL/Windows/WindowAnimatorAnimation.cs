/*
 * Fires "Show" or "Hide" Animator triggers and returns the fixed duration given at construction; a
 * null animator skips the trigger but still returns that duration.
 */
using UnityEngine;

namespace VELREVEL.Windows
{
	public class WindowAnimatorAnimation : IWindowAnimation
	{
		private readonly Animator animator;
		private readonly float duration;
		
		public WindowAnimatorAnimation(Animator animator, float duration)
		{
			this.animator = animator;
			this.duration = duration;
		}

		public float Show()
		{
			if (animator != null)
			{
				animator.SetTrigger("Show");
			}
			return duration;
		}

		public float Hide()
		{
			if (animator != null)
			{
				animator.SetTrigger("Hide");
			}
			return duration;
		}
	} 
}
