using System;
using System.Text;

namespace RenriVel.Utils.Text
{
	/// <summary>
	/// Keeps one small StringBuilder per thread for reuse, so short-lived string building does not
	/// allocate a new builder each time. Builders above MaxBuilderSize are not kept.
	/// </summary>
	public static class StringBuilderCache
	{
		private const int MaxBuilderSize = 360;
		private const int DefaultCapacity = 16;

		[ThreadStatic]
		private static StringBuilder? cachedInstance;

		public static StringBuilder Acquire(int capacity = DefaultCapacity)
		{
			if (capacity <= MaxBuilderSize)
			{
				StringBuilder? sb = cachedInstance;
				if (sb != null && capacity <= sb.Capacity)
				{
					cachedInstance = null;
					sb.Clear();
					return sb;
				}
			}
			return new StringBuilder(capacity);
		}

		public static void Release(StringBuilder sb)
		{
			if (sb.Capacity <= MaxBuilderSize)
				cachedInstance = sb;
		}

		public static string GetStringAndRelease(StringBuilder sb)
		{
			string result = sb.ToString();
			Release(sb);
			return result;
		}
	}
}
