/*
 * Declares a class whose static constructor, instance constructor and Warmup method all have empty
 * bodies and are marked NoInlining.
 */
using System.Runtime.CompilerServices;

namespace Bootstrap
{
	internal class EmptyHolder
	{
		private static bool warmedUp;

		/// <summary>
		/// NoInlining keeps each call to Warmup a real call despite the empty body.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Warmup()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EmptyHolder()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static EmptyHolder()
		{
		}
	}
}
