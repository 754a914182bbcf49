// Stand-in for the Unity engine (UnityEngine): components that can be enabled and disabled. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		/// <summary>Disabled scripts get no Update, FixedUpdate or LateUpdate, but still receive SendMessage.</summary>
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (!(mb is null))
					Engine.EnabledChanged(mb);
			}
		}
	}
}
