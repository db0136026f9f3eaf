using Android.Graphics;

namespace XLabsType.Forms.Extensions
{
	public static class TypefaceCache
	{
		public static ITypefaceCache SharedCache
		{
			// The default cache is created lazily on first read, and again on the next read after
			// null is assigned.
			get
			{
				if (sharedCache == null)
				{
					sharedCache = new DefaultTypefaceCache();
				}

				return sharedCache;
			}

			set
			{
				// Get rid of the default cache before another cache replaces it
				if (sharedCache != null && sharedCache.GetType() == typeof (DefaultTypefaceCache))
				{
					((DefaultTypefaceCache)sharedCache).PurgeCache();
				}

				sharedCache = value;
			}
		}

		private static ITypefaceCache sharedCache;
	}
}
