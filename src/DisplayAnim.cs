using System;
using System.Text;

namespace InterSource
{
	/// <summary>
	/// A sprite animation of the resource server. Its file lists the names of the animation's
	/// sprites, one a line (UTF-8); they make up a tk2dSpriteCollectionData.
	/// </summary>
	public class DisplayAnim
	{
		private string mUrl;
		private tk2dSpriteCollectionData mData;

		public DisplayAnim(string url)
		{
			mUrl = url;
			Global.netload.LoadData(url);
		}

		/// <summary>
		/// The animation's sprite collection, or null while its file has not arrived.
		/// </summary>
		public tk2dSpriteCollectionData GetGameObject()
		{
			if (mData == null)
			{
				byte[] bytes = Global.netload.LoadData(mUrl);
				if (bytes != null)
				{
					mData = new tk2dSpriteCollectionData();
					mData.name = mUrl;
					mData.spriteNames = Encoding.UTF8.GetString(bytes).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}
			return mData;
		}
	}
}
