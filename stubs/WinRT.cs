// Stand-in for the interop runtime that the projection calls (namespaces WinRT, WinRT.Interop and
// Windows.Foundation.Metadata): no registry serves one that runs on Linux. It holds only the
// members that the library calls, and works on the native objects of the host stand-in
// (WidgetHost.cs) through their vtables, as DESIGN.md's calling convention lays out.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WinRT
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class WindowsRuntimeTypeAttribute(string sourceMetadata) : Attribute
    {
        public string SourceMetadata { get; } = sourceMetadata;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class WindowsRuntimeHelperTypeAttribute(Type helperType) : Attribute
    {
        public Type HelperType { get; } = helperType;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProjectedRuntimeClassAttribute(Type defaultInterface) : Attribute
    {
        public Type DefaultInterface { get; } = defaultInterface;
    }

    /// <summary>
    /// Base of the attributes that make a projected class's wrapper over an object reference;
    /// MarshalInspectable finds it on the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public abstract class RcwFactoryAttribute(Func<IObjectReference, object> create) : Attribute
    {
        public object CreateObject(IObjectReference objRef) => create(objRef);
    }

    /// <summary>
    /// Owns one reference to a native interface pointer, released when the reference is collected.
    /// </summary>
    public sealed unsafe class IObjectReference
    {
        internal IObjectReference(nint thisPtr) => ThisPtr = thisPtr;

        ~IObjectReference() => Release(ThisPtr);

        public nint ThisPtr { get; }

        // The host stand-in has no apartments: every object lives in the one context there is.
        public bool IsInCurrentContext => true;

        public IObjectReference As(Guid iid)
        {
            Marshal.ThrowExceptionForHR(TryAs(iid, out nint ppv));
            return new IObjectReference(ppv);
        }

        public int TryAs(Guid iid, out nint ppv)
        {
            int hr = QueryInterface(ThisPtr, iid, out ppv);
            GC.KeepAlive(this);
            return hr;
        }

        internal static int QueryInterface(nint thisPtr, Guid iid, out nint ppv)
        {
            nint result;
            int hr = ((delegate* unmanaged<nint, Guid*, nint*, int>)(*(void***)thisPtr)[0])(thisPtr, &iid, &result);
            ppv = hr < 0 ? 0 : result;
            return hr;
        }

        internal static void AddRef(nint thisPtr) => ((delegate* unmanaged<nint, uint>)(*(void***)thisPtr)[1])(thisPtr);

        internal static void Release(nint thisPtr) => ((delegate* unmanaged<nint, uint>)(*(void***)thisPtr)[2])(thisPtr);
    }

    public interface IWinRTObject : IDynamicInterfaceCastable
    {
        bool HasUnwrappableNativeObject { get; }
        IObjectReference NativeObject { get; }
        ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> QueryInterfaceCache { get; }
        ConcurrentDictionary<RuntimeTypeHandle, object> AdditionalTypeData { get; }

        // No interface is added to a wrapper at run time: a cast answers only to what the class declares.
        bool IDynamicInterfaceCastable.IsInterfaceImplemented(RuntimeTypeHandle interfaceType, bool throwIfNotImplemented) => false;
        RuntimeTypeHandle IDynamicInterfaceCastable.GetInterfaceImplementation(RuntimeTypeHandle interfaceType) => default;
    }

    public static class ComWrappersSupport
    {
        private static readonly ConcurrentDictionary<nint, WeakReference<object>> Wrappers = new();

        /// <summary>
        /// Takes a reference of its own: a QueryInterface for iid when requireQI, else an AddRef of
        /// the pointer as it is.
        /// </summary>
        public static IObjectReference GetObjectReferenceForInterface(nint externalComObject, Guid iid, bool requireQI)
        {
            if (requireQI)
            {
                Marshal.ThrowExceptionForHR(IObjectReference.QueryInterface(externalComObject, iid, out nint ppv));
                return new IObjectReference(ppv);
            }
            IObjectReference.AddRef(externalComObject);
            return new IObjectReference(externalComObject);
        }

        public static void RegisterObjectForInterface(object obj, nint thisPtr) => Wrappers[Identity(thisPtr)] = new WeakReference<object>(obj);

        internal static object FindObject(nint thisPtr) =>
            Wrappers.TryGetValue(Identity(thisPtr), out var wrapper) && wrapper.TryGetTarget(out var obj) ? obj : null;

        // A native object's identity is its IUnknown pointer, whichever interface was handed over.
        private static nint Identity(nint thisPtr)
        {
            Marshal.ThrowExceptionForHR(IObjectReference.QueryInterface(thisPtr, Interop.IID.IID_IUnknown, out nint unknown));
            IObjectReference.Release(unknown);
            return unknown;
        }
    }

    public static class ComWrappersHelper
    {
        // The host stand-in's objects have no reference tracker to join, so an object reference
        // needs nothing more than the reference it already owns.
        public static void Init(IObjectReference objRef, bool addRefFromTrackerSource)
        {
        }
    }

    public static class MarshalInspectable<T>
    {
        /// <summary>
        /// The wrapper registered for the native object, else a new one made by T's RcwFactory attribute.
        /// </summary>
        public static T FromAbi(nint ptr)
        {
            if (ComWrappersSupport.FindObject(ptr) is T registered)
            {
                return registered;
            }
            var objRef = ComWrappersSupport.GetObjectReferenceForInterface(ptr, Interop.IID.IID_IInspectable, false);
            return (T)typeof(T).GetCustomAttribute<RcwFactoryAttribute>().CreateObject(objRef);
        }

        public static void DisposeAbi(nint ptr)
        {
            if (ptr != 0)
            {
                IObjectReference.Release(ptr);
            }
        }
    }

    /// <summary>
    /// String handles: a length followed by the UTF-16 characters, in CoTaskMem; zero is the empty string.
    /// </summary>
    public static unsafe class MarshalString
    {
        public static nint FromManaged(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            nint handle = Marshal.AllocCoTaskMem(sizeof(int) + value.Length * sizeof(char));
            *(int*)handle = value.Length;
            value.AsSpan().CopyTo(new Span<char>((void*)(handle + sizeof(int)), value.Length));
            return handle;
        }

        public static string FromAbi(nint handle) => handle == 0 ? "" : new string((char*)(handle + sizeof(int)), 0, *(int*)handle);

        public static void DisposeAbi(nint handle) => Marshal.FreeCoTaskMem(handle);
    }

    public static class ActivationFactory
    {
        /// <summary>
        /// The activation factory of a class, from the host's table, as the interface iid.
        /// </summary>
        public static IObjectReference Get(string typeName, Guid iid)
        {
            Marshal.ThrowExceptionForHR(WidgetHost.Host.GetActivationFactory(typeName, iid, out nint factory));
            return new IObjectReference(factory);
        }
    }
}

namespace WinRT.Interop
{
    public static class IID
    {
        public static readonly Guid IID_IUnknown = new("00000000-0000-0000-C000-000000000046");
        public static readonly Guid IID_IInspectable = new("AF86E2E0-B12D-4C6A-9C5A-D7AA65101E90");
    }
}

namespace Windows.Foundation.Metadata
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ContractVersionAttribute(Type contract, uint version) : Attribute
    {
        public Type Contract { get; } = contract;
        public uint Version { get; } = version;
    }
}
