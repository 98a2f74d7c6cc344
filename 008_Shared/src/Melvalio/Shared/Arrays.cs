/*
 * Provides two generic array helpers: one fills a new array with separate default-constructed
 * objects, and the other calls Dispose on each non-null element.
 */
using System;

namespace Melvalio.Shared
{
	internal static class Arrays
	{
		internal static T[] InitializeWithDefaultInstances<T>(int length) where T : new()
		{
			// new T[length] alone would leave reference-type slots null, so the loop builds one
			// distinct object per slot; a length of 0 gives an empty array, and a negative length
			// throws.
			T[] items = new T[length];
			for (int i = 0; i < length; i++)
			{
				items[i] = new T();
			}
			return items;
		}

		internal static void DeleteArray<T>(T[] array) where T : IDisposable
		{
			foreach (T item in array)
			{
				// Null slots are skipped, and the array and its slots are left unchanged after
				// disposal.
				if (item != null)
				{
					item.Dispose();
				}
			}
		}
	}
}
