/*
 * Binds methods to static delegate fields by metadata token. The static constructor warms up the
 * host and caches a manifest module. BindDelegates resolves a type in that module, derives one
 * method token from each public field's token, and stores a delegate for that method in the field.
 * Reflection goes through non-inlined wrappers that cast from object.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.Metadata;

namespace MetadataInspection
{
	internal partial class DelegateBinder
	{
		/// <summary>
		/// Set by the static constructor, which the runtime runs before BindDelegates reads it.
		/// </summary>
		internal static object OwnerModule;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BindDelegates(int typemdt)
		{
			Type ownerType = ResolveTypeByToken(OwnerModule, 33554432 + typemdt);
			FieldInfo[] fields = ownerType.GetFields();
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo field = fields[i];
				// The method token is the field's own token plus a fixed offset, so field and
				// method order in metadata must stay in step.
				MethodInfo method = (MethodInfo)ResolveMethodByToken(OwnerModule, GetMetadataToken(field) + 100663296);
				// The delegate type is the owner type itself and the target is null, so every
				// field here must be static; a mismatched signature makes CreateDelegate throw.
				SetFieldValue(field, null, (MulticastDelegate)CreateDelegateFor(ownerType, method));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DelegateBinder()
		{
			InitializeHost();
			RegisterInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static DelegateBinder()
		{
			InitializeHost();
			OwnerModule = GetManifestModule(GetTypeOf(GetTypeHandleByToken(33554468)).Assembly);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type ResolveTypeByToken(object module, int token)
			=> ((Module)module).ResolveType(token);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMetadataToken(object member)
			=> ((MemberInfo)member).MetadataToken;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveMethodByToken(object module, int token)
			=> ((Module)module).ResolveMethod(token);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDelegateFor(Type type, object method)
			=> Delegate.CreateDelegate(type, (MethodInfo)method);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFieldValue(object field, object target, object value)
		{
			((FieldInfo)field).SetValue(target, value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeHost()
		{
			App.Startup.Bootstrapper.Warmup();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandleByToken(int token)
			=> MetadataResolver.GetTypeHandleByToken(token);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeOf(RuntimeTypeHandle handle)
			=> Type.GetTypeFromHandle(handle);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetManifestModule(object assembly)
			=> ((Assembly)assembly).ManifestModule;
		internal delegate void ItemCallback(object o);
	}
}
