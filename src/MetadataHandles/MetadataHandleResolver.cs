/*
 * Turns metadata tokens into runtime type or field handles. It reads them in the first module of
 * this class's own assembly, whose handle the static constructor stores before either resolve
 * method can run.
 */
using System;
using System.Runtime.CompilerServices;

namespace MetadataHandles
{
	internal class MetadataHandleResolver
	{
		internal static ModuleHandle moduleHandle;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle ResolveTypeHandle(int token)
		{
			return MetadataHandleResolver.moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle ResolveFieldHandle(int token)
		{
			return MetadataHandleResolver.moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MetadataHandleResolver()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static MetadataHandleResolver()
		{
			// Only the module at index zero is used, so tokens from any other module resolve
			// against the wrong metadata.
			MetadataHandleResolver.moduleHandle = typeof(MetadataHandleResolver).Assembly.GetModules()[0].ModuleHandle;
		}
	}
}
