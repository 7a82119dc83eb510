/*
 * Supplies the iOS Facebook implementation, adding its component through the factory if needed.
 */
using UnityEngine;
using FB;

namespace Facebook
{
	public class IOSFacebookLoader : FB.CompiledFacebookLoader
	{

		public IOSFacebookLoader()
		{
		}

		protected override IFacebook fb {
			get {
				return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNew);
			}
		}
	}
}
