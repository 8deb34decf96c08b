using System;
using System.Collections.Generic;

namespace AFEngine
{
	/// <summary>
	/// Carries server pushes to their listeners: the client session calls Dispatch on the main
	/// thread, and each listener of the message id gets the data.
	/// </summary>
	public class MsgDispatch
	{
		private static Dictionary<int, List<Action<object>>> mListeners = new Dictionary<int, List<Action<object>>>();

		public static void AddListener(int id, Action<object> handler)
		{
			List<Action<object>> list;
			if (!mListeners.TryGetValue(id, out list))
			{
				list = new List<Action<object>>();
				mListeners[id] = list;
			}
			list.Add(handler);
		}

		public static void RemoveListener(int id, Action<object> handler)
		{
			List<Action<object>> list;
			if (mListeners.TryGetValue(id, out list))
			{
				list.Remove(handler);
			}
		}

		/// <summary>
		/// Delivers data to the listeners of id. A listener may add or remove listeners meanwhile.
		/// </summary>
		public static void Dispatch(int id, object data)
		{
			List<Action<object>> list;
			if (!mListeners.TryGetValue(id, out list))
			{
				return;
			}
			foreach (Action<object> handler in list.ToArray())
			{
				handler(data);
			}
		}
	}
}
