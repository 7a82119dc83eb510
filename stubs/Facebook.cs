// Stand-in for the Facebook SDK, a sign-in service that is not rebuilt.
using UnityEngine;

namespace FB
{
	public interface IFacebook { }
	public class IOSFacebook : MonoBehaviour, IFacebook { }
	public enum IfNotExist { AddNew }

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		public static IFacebook facebook;
		protected abstract IFacebook fb { get; }

		void Start ()
		{
			facebook = fb;
		}
	}

	public static class FBComponentFactory
	{
		static GameObject shared;

		public static T GetComponent<T> (IfNotExist ifNotExist) where T : MonoBehaviour, new()
		{
			if (shared == null)
			{
				shared = new GameObject("Facebook SDK");
				Object.DontDestroyOnLoad(shared.transform);
			}
			T c = shared.GetComponent<T>();
			if (c == null)
				c = shared.AddComponent<T>();
			return c;
		}
	}
}
