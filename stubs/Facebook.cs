// Stand-in for the Facebook SDK, a sign-in service that is not rebuilt: the loader hands the SDK its
// implementation when its component starts, and the factory keeps components on one shared object.
using UnityEngine;

namespace FB
{
	public interface IFacebook { }
	public class IOSFacebook : MonoBehaviour, IFacebook { }
	public enum IfNotExist { AddNew, ReturnNull }
	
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
			if (c == null && ifNotExist == IfNotExist.AddNew)
				c = shared.AddComponent<T>();
			return c;
		}
	}
}
