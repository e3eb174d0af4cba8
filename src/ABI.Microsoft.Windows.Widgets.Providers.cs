/*
 * Bridges the projected widget classes to native objects by calling their interface members
 * through raw vtable slots. Each per-interface method class holds an IID, which a wrapper passes
 * to As, and accessors that pick a slot and a Vtable helper matching the native signature. Vtable
 * runs the unmanaged call, turns a failing HRESULT into an exception and keeps the object
 * reference alive across the call. Its string and object helpers fix ownership: strings passed in
 * are created and freed around the call, and strings or objects coming out are converted and then
 * freed or released. The RcwFactory attributes build each managed wrapper from an object
 * reference.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using WinRT;

namespace ABI.Microsoft.Windows.Widgets.Providers
{
    // The helper types that the classes' WindowsRuntimeHelperType attributes name.
    public static class WidgetActionInvokedArgs
    {
    }

    public static class WidgetContext
    {
    }

    public static class WidgetContextChangedArgs
    {
    }

    public static class WidgetInfo
    {
    }

    public static class WidgetManager
    {
    }

    public static class WidgetUpdateRequestOptions
    {
    }

    // Each makes its class's wrapper over an object reference.
    internal sealed class WidgetActionInvokedArgsRcwFactoryAttribute() : RcwFactoryAttribute(objRef => new global::Microsoft.Windows.Widgets.Providers.WidgetActionInvokedArgs(objRef));

    internal sealed class WidgetContextRcwFactoryAttribute() : RcwFactoryAttribute(objRef => new global::Microsoft.Windows.Widgets.Providers.WidgetContext(objRef));

    internal sealed class WidgetContextChangedArgsRcwFactoryAttribute() : RcwFactoryAttribute(objRef => new global::Microsoft.Windows.Widgets.Providers.WidgetContextChangedArgs(objRef));

    internal sealed class WidgetInfoRcwFactoryAttribute() : RcwFactoryAttribute(objRef => new global::Microsoft.Windows.Widgets.Providers.WidgetInfo(objRef));

    internal sealed class WidgetManagerRcwFactoryAttribute() : RcwFactoryAttribute(objRef => new global::Microsoft.Windows.Widgets.Providers.WidgetManager(objRef));

    internal sealed class WidgetUpdateRequestOptionsRcwFactoryAttribute() : RcwFactoryAttribute(objRef => new global::Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions(objRef));

    /// <summary>
    /// Calls a member of a native object through its vtable: slot 6 is the interface's first
    /// member. A failing HRESULT throws the framework's exception for it.
    /// </summary>
    internal static unsafe class Vtable
    {
        /// <summary>
        /// Dereferences ThisPtr to reach the vtable, then indexes it, so slot 6 reads the seventh
        /// function pointer and the getter offsets below count from there.
        /// </summary>
        private static void* Slot(IObjectReference objRef, int slot) => (*(void***)objRef.ThisPtr)[slot];

        public static void In(IObjectReference objRef, int slot, nint arg)
        {
            Marshal.ThrowExceptionForHR(((delegate* unmanaged<nint, nint, int>)Slot(objRef, slot))(objRef.ThisPtr, arg));
            // Keeps objRef reachable until the native call has returned, so its reference is not
            // released while the raw ThisPtr is still in use; the same step follows each call
            // below.
            GC.KeepAlive(objRef);
        }

        public static nint Out(IObjectReference objRef, int slot)
        {
            nint result;
            // The callee writes result, which is read only after the HRESULT check, because a
            // failing call throws first.
            Marshal.ThrowExceptionForHR(((delegate* unmanaged<nint, nint*, int>)Slot(objRef, slot))(objRef.ThisPtr, &result));
            GC.KeepAlive(objRef);
            return result;
        }

        public static nint InOut(IObjectReference objRef, int slot, nint arg)
        {
            nint result;
            Marshal.ThrowExceptionForHR(((delegate* unmanaged<nint, nint, nint*, int>)Slot(objRef, slot))(objRef.ThisPtr, arg, &result));
            GC.KeepAlive(objRef);
            return result;
        }

        /// <summary>
        /// An array result: its elements, with the callee's buffer freed.
        /// </summary>
        public static nint[] OutArray(IObjectReference objRef, int slot)
        {
            int length;
            nint* items;
            Marshal.ThrowExceptionForHR(((delegate* unmanaged<nint, int*, nint**, int>)Slot(objRef, slot))(objRef.ThisPtr, &length, &items));
            GC.KeepAlive(objRef);
            try
            {
                // Copies the pointers out before the buffer is freed. Each element still carries
                // whatever the callee gave it and is the caller's to take, as GetWidgetIds and
                // GetWidgetInfos do. A length of 0 gives an empty array.
                return new Span<nint>(items, length).ToArray();
            }
            finally
            {
                // Runs even if the copy throws, and frees only the buffer, not what its elements
                // point to.
                Marshal.FreeCoTaskMem((nint)items);
            }
        }

        /// <summary>
        /// An in-string stays the caller's: its handle lives for the call alone.
        /// </summary>
        public static T WithString<T>(string value, Func<nint, T> call)
        {
            nint handle = MarshalString.FromManaged(value);
            try
            {
                return call(handle);
            }
            finally
            {
                // Runs whether the call returns or throws, so the handle never outlives it.
                MarshalString.DisposeAbi(handle);
            }
        }

        public static void WithString(string value, Action<nint> call) => WithString(value, handle =>
        {
            call(handle);
            return 0;
        });

        // An out-string or out-object becomes the caller's, who frees or releases it once read.
        public static string TakeString(nint handle)
        {
            try
            {
                return MarshalString.FromAbi(handle);
            }
            finally
            {
                MarshalString.DisposeAbi(handle);
            }
        }

        public static T TakeObject<T>(nint ptr, Func<nint, T> fromAbi)
        {
            try
            {
                return fromAbi(ptr);
            }
            finally
            {
                // Releases the reference that came with ptr once fromAbi has built the wrapper,
                // including when fromAbi throws.
                MarshalInspectable<object>.DisposeAbi(ptr);
            }
        }
    }

    internal static class IWidgetActionInvokedArgsMethods
    {
        /// <summary>
        /// Passed to As by the WidgetActionInvokedArgs constructor so the wrapper holds this
        /// interface. The other classes' IIDs below serve their wrappers the same way, and the
        /// statics IID is the one WidgetManager asks the activation factory for.
        /// </summary>
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D301");

        /// <summary>
        /// Slot 6 gives Verb and slot 7 the context, and this order must match the native
        /// interface.
        /// </summary>
        public static string get_Verb(IObjectReference objRef) => Vtable.TakeString(Vtable.Out(objRef, 6));

        /// <summary>
        /// The out pointer is wrapped and then released, and a zero pointer becomes a null context.
        /// </summary>
        public static global::Microsoft.Windows.Widgets.Providers.WidgetContext get_WidgetContext(IObjectReference objRef) =>
            Vtable.TakeObject(Vtable.Out(objRef, 7), global::Microsoft.Windows.Widgets.Providers.WidgetContext.FromAbi);
    }

    internal static class IWidgetContextMethods
    {
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D302");

        public static string get_DefinitionId(IObjectReference objRef) => Vtable.TakeString(Vtable.Out(objRef, 6));

        public static string get_Id(IObjectReference objRef) => Vtable.TakeString(Vtable.Out(objRef, 7));
    }

    internal static class IWidgetContextChangedArgsMethods
    {
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D303");

        public static global::Microsoft.Windows.Widgets.Providers.WidgetContext get_WidgetContext(IObjectReference objRef) =>
            Vtable.TakeObject(Vtable.Out(objRef, 6), global::Microsoft.Windows.Widgets.Providers.WidgetContext.FromAbi);
    }

    internal static class IWidgetInfoMethods
    {
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D304");
    }

    internal static class IWidgetManagerMethods
    {
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D305");

        public static void UpdateWidget(IObjectReference objRef, global::Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions widgetUpdateRequestOptions)
        {
            // A null options object is passed as pointer 0, leaving the outcome to the native
            // side.
            Vtable.In(objRef, 6, ((IWinRTObject)widgetUpdateRequestOptions)?.NativeObject.ThisPtr ?? 0);
            // Keeps the options wrapper, and so its native object, alive until the call returns,
            // because only its raw pointer was passed.
            GC.KeepAlive(widgetUpdateRequestOptions);
        }

        /// <summary>
        /// Each element is an out-string handle, converted and freed in array order.
        /// </summary>
        public static string[] GetWidgetIds(IObjectReference objRef) => Vtable.OutArray(objRef, 7).Select(Vtable.TakeString).ToArray();

        public static global::Microsoft.Windows.Widgets.Providers.WidgetInfo GetWidgetInfo(IObjectReference objRef, string widgetId) =>
            Vtable.WithString(widgetId, handle => Vtable.TakeObject(Vtable.InOut(objRef, 8, handle), global::Microsoft.Windows.Widgets.Providers.WidgetInfo.FromAbi));

        public static global::Microsoft.Windows.Widgets.Providers.WidgetInfo[] GetWidgetInfos(IObjectReference objRef) =>
            Vtable.OutArray(objRef, 9).Select(ptr => Vtable.TakeObject(ptr, global::Microsoft.Windows.Widgets.Providers.WidgetInfo.FromAbi)).ToArray();

        public static void DeleteWidget(IObjectReference objRef, string widgetId) => Vtable.WithString(widgetId, handle => Vtable.In(objRef, 10, handle));
    }

    internal static class IWidgetManagerStaticsMethods
    {
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D306");

        /// <summary>
        /// Called on the statics factory, not on a manager. The returned reference is released once
        /// wrapped.
        /// </summary>
        public static global::Microsoft.Windows.Widgets.Providers.WidgetManager GetDefault(IObjectReference objRef) =>
            Vtable.TakeObject(Vtable.Out(objRef, 6), global::Microsoft.Windows.Widgets.Providers.WidgetManager.FromAbi);
    }

    internal static class IWidgetUpdateRequestOptionsMethods
    {
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D307");

        /// <summary>
        /// The setters occupy slots 6 and 7 and the WidgetId getter slot 8. Each setter's handle is
        /// freed after the call returns.
        /// </summary>
        public static void set_Data(IObjectReference objRef, string value) => Vtable.WithString(value, handle => Vtable.In(objRef, 6, handle));

        public static void set_Template(IObjectReference objRef, string value) => Vtable.WithString(value, handle => Vtable.In(objRef, 7, handle));

        public static string get_WidgetId(IObjectReference objRef) => Vtable.TakeString(Vtable.Out(objRef, 8));
    }

    internal static class IWidgetUpdateRequestOptionsFactoryMethods
    {
        public static readonly Guid IID = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D308");
    }
}

namespace Microsoft.Windows.Widgets.Providers
{
    partial class WidgetUpdateRequestOptions
    {
        /// <summary>
        /// Holds the constructor call on the options factory. Slot 6 takes the id handle, which is
        /// freed afterwards, and returns a raw pointer that Vtable does not take ownership of.
        /// </summary>
        private static class _IWidgetUpdateRequestOptionsFactoryMethods
        {
            /// <summary>
            /// A new native options object for the widget id; the pointer carries one reference,
            /// which the caller releases.
            /// </summary>
            public static nint CreateInstance(global::WinRT.IObjectReference factory, string widgetId) =>
                global::ABI.Microsoft.Windows.Widgets.Providers.Vtable.WithString(widgetId, handle => global::ABI.Microsoft.Windows.Widgets.Providers.Vtable.InOut(factory, 6, handle));
        }
    }
}
