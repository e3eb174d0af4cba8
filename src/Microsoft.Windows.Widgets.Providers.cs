/*
 * Wraps five kinds of native Windows Runtime objects from the widget provider API in sealed
 * managed classes that hold one interface reference each. Every property read or method call is
 * forwarded through that reference to the matching ABI helper, so values are fetched from the
 * native side on each access and never cached here. Instances are created either by FromAbi from a
 * raw pointer or by the internal constructor from an existing object reference, and identity is
 * decided by the native interface pointer rather than by the managed object. WidgetManager alone
 * also reaches a static factory, kept per context, to obtain its default instance.
 */
#pragma warning disable 0108 // new keyword hiding
#pragma warning disable 0169 // unused methods/fields/properties
#pragma warning disable 1591 // missing XML documentation

using System;

namespace Microsoft.Windows.Widgets.Providers {
    /// <summary>
    /// Managed view of the native action-invoked arguments; the attributes tie it to its ABI helper
    /// type, its RCW factory and the projected interface, so the interop runtime can build one from
    /// a native pointer.
    /// </summary>
    [global::WinRT.WindowsRuntimeTypeAttribute("Microsoft.Windows.Widgets")]
    [global::WinRT.WindowsRuntimeHelperTypeAttribute(typeof(global::ABI.Microsoft.Windows.Widgets.Providers.WidgetActionInvokedArgs))]
    [global::ABI.Microsoft.Windows.Widgets.Providers.WidgetActionInvokedArgsRcwFactory]
    [global::WinRT.ProjectedRuntimeClassAttribute(typeof(global::Microsoft.Windows.Widgets.Providers.IWidgetActionInvokedArgs))]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Microsoft.Windows.Widgets.Providers.WidgetContract), 65536)]
    public sealed class WidgetActionInvokedArgs :
        global::System.Runtime.InteropServices.ICustomQueryInterface,
        global::WinRT.IWinRTObject,
        global::System.Runtime.InteropServices.IDynamicInterfaceCastable,
        global::System.IEquatable<WidgetActionInvokedArgs>
    {
        /// <summary>
        /// The single native reference this object uses, set once in the constructor to the
        /// interface returned by As for the IID it names; every property read and equality check
        /// goes through it.
        /// </summary>
        private readonly global::WinRT.IObjectReference _inner;
        
        /// <summary>
        /// Raw native pointer used by ==, != and GetHashCode; the second branch reads NativeObject,
        /// which in this class also returns _inner.
        /// </summary>
        private nint ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        /// <summary>
        /// Named alias for _inner so each ABI call states which interface it passes; it adds no
        /// separate reference.
        /// </summary>
        private global::WinRT.IObjectReference _objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetActionInvokedArgs => _inner;
        /// <summary>
        /// A zero pointer maps straight to null without reaching the marshaler; any other pointer
        /// is handed to MarshalInspectable, which produces the managed object for it.
        /// </summary>
        public static Microsoft.Windows.Widgets.Providers.WidgetActionInvokedArgs FromAbi(nint ptr)
        {
            return ptr == IntPtr.Zero ? null : global::WinRT.MarshalInspectable<Microsoft.Windows.Widgets.Providers.WidgetActionInvokedArgs>.FromAbi(ptr);
        }
        /// <summary>
        /// The object passed in must support the args interface, because the constructor keeps only
        /// the reference that As returns for that IID.
        /// </summary>
        internal WidgetActionInvokedArgs(global::WinRT.IObjectReference obj)
        {
            _inner = obj.As(global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetActionInvokedArgsMethods.IID);
        }
        /// <summary>
        /// Compares native pointers, not managed references, so two distinct managed objects over
        /// the same interface pointer are equal; null becomes IntPtr.Zero, so null == null is true
        /// and null against a live object is false.
        /// </summary>
        public static bool operator==(WidgetActionInvokedArgs x, WidgetActionInvokedArgs y) => (x?.ThisPtr ?? IntPtr.Zero) == (y?.ThisPtr ?? IntPtr.Zero);
        public static bool operator!=(WidgetActionInvokedArgs x, WidgetActionInvokedArgs y) => !(x == y);
        /// <summary>
        /// Delegates to the operator so Equals and == always agree.
        /// </summary>
        public bool Equals(WidgetActionInvokedArgs other) => this == other;
        /// <summary>
        /// Any object that is not a WidgetActionInvokedArgs, including null, yields false before
        /// the pointer comparison runs.
        /// </summary>
        public override bool Equals(object obj) => obj is WidgetActionInvokedArgs that && this == that;
        /// <summary>
        /// Hashes the same pointer that == compares, so equal objects land in the same bucket of a
        /// dictionary or set.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        /// <summary>
        /// Tells the interop runtime it may take the native object out of this instance, through
        /// NativeObject, instead of building a new COM wrapper when passing it back to native code.
        /// </summary>
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        /// <summary>
        /// Hands the runtime the same reference the class uses for its own calls.
        /// </summary>
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        /// <summary>
        /// Cache the interop runtime fills with interface references keyed by type; volatile so a
        /// thread that sees it non-null also sees a fully built dictionary.
        /// </summary>
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        /// <summary>
        /// Creates the cache on first use rather than in the constructor, so objects that are never
        /// cast pay nothing.
        /// </summary>
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // CompareExchange installs the new dictionary only while the field is still null; if
            // two threads race, one dictionary wins and the other allocation is dropped.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            // Rereads the field instead of returning the local allocation, so both racing threads
            // get the winning dictionary.
            return _queryInterfaceCache;
        }
        /// <summary>
        /// Fast path returns the existing cache; only the first access, or a race during it, goes
        /// through MakeQueryInterfaceCache.
        /// </summary>
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        /// <summary>
        /// Second lazily built per-instance store the runtime keys by type handle, holding
        /// arbitrary objects.
        /// </summary>
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Same install-once pattern as the interface cache: the first successful exchange
            // decides the dictionary everyone uses.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        /// <summary>
        /// Returns the existing store or builds it, so callers never see null.
        /// </summary>
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
        /// <summary>
        /// Each read crosses into the native object again; reading Verb twice makes two native
        /// calls.
        /// </summary>
        public string Verb => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetActionInvokedArgsMethods.get_Verb(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetActionInvokedArgs);
        /// <summary>
        /// Returns a WidgetContext built from the native result; two reads may give different
        /// managed objects, but they compare equal with == when the native pointer is the same.
        /// </summary>
        public global::Microsoft.Windows.Widgets.Providers.WidgetContext WidgetContext => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetActionInvokedArgsMethods.get_WidgetContext(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetActionInvokedArgs);
        private bool IsOverridableInterface(Guid iid) => false;
        /// <summary>
        /// Answers COM queries on behalf of the native object in three ways: leave IInspectable to
        /// the runtime, pass through whatever the native object supports, or refuse.
        /// </summary>
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out nint ppv)
        {
            // Sets the out value first so it is defined on the IInspectable path, which returns
            // before TryAs runs.
            ppv = default;
            IsOverridableInterface(iid);
            // IInspectable is left to the runtime with NotHandled, so this forwarding path never
            // hands it out.
            if (global::WinRT.Interop.IID.IID_IInspectable == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            else if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                // TryAs returned a non-negative HRESULT, meaning success, and ppv now holds the
                // interface pointer from the native object.
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            else
            {
                // A negative HRESULT means the native object lacks the interface; Failed tells the
                // runtime to stop rather than try its own lookup.
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Failed;
            }
        }
    }
    /// <summary>
    /// Managed view of a native widget context, exposing the DefinitionId and Id strings; the
    /// identity, caching and query plumbing work exactly as in WidgetActionInvokedArgs.
    /// </summary>
    [global::WinRT.WindowsRuntimeTypeAttribute("Microsoft.Windows.Widgets")]
    [global::WinRT.WindowsRuntimeHelperTypeAttribute(typeof(global::ABI.Microsoft.Windows.Widgets.Providers.WidgetContext))]
    [global::ABI.Microsoft.Windows.Widgets.Providers.WidgetContextRcwFactory]
    [global::WinRT.ProjectedRuntimeClassAttribute(typeof(global::Microsoft.Windows.Widgets.Providers.IWidgetContext))]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Microsoft.Windows.Widgets.Providers.WidgetContract), 65536)]
    public sealed class WidgetContext :
        global::System.Runtime.InteropServices.ICustomQueryInterface,
        global::WinRT.IWinRTObject,
        global::System.Runtime.InteropServices.IDynamicInterfaceCastable,
        global::System.IEquatable<WidgetContext>
    {
        /// <summary>
        /// Holds the context interface obtained in the constructor; DefinitionId and Id are read
        /// through it.
        /// </summary>
        private readonly global::WinRT.IObjectReference _inner;
        
        private nint ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetContext => _inner;
        /// <summary>
        /// Zero becomes null here as well, so a missing context on the native side shows up as null
        /// to callers.
        /// </summary>
        public static Microsoft.Windows.Widgets.Providers.WidgetContext FromAbi(nint ptr)
        {
            return ptr == IntPtr.Zero ? null : global::WinRT.MarshalInspectable<Microsoft.Windows.Widgets.Providers.WidgetContext>.FromAbi(ptr);
        }
        internal WidgetContext(global::WinRT.IObjectReference obj)
        {
            // Requires the incoming object to expose the context interface identified by this IID.
            _inner = obj.As(global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetContextMethods.IID);
        }
        /// <summary>
        /// Same pointer identity rule: contexts taken from an action args object and a
        /// context-changed args object are equal when they wrap the same native interface.
        /// </summary>
        public static bool operator==(WidgetContext x, WidgetContext y) => (x?.ThisPtr ?? IntPtr.Zero) == (y?.ThisPtr ?? IntPtr.Zero);
        public static bool operator!=(WidgetContext x, WidgetContext y) => !(x == y);
        public bool Equals(WidgetContext other) => this == other;
        public override bool Equals(object obj) => obj is WidgetContext that && this == that;
        /// <summary>
        /// Consistent with ==, so contexts can serve as dictionary keys by native identity.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // One dictionary survives even under concurrent first access; later calls take the
            // fast path.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Same install-once rule for the type data store.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
        /// <summary>
        /// Fetched from the native object on every read; store the string yourself if it is needed
        /// often.
        /// </summary>
        public string DefinitionId => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetContextMethods.get_DefinitionId(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetContext);
        /// <summary>
        /// Also a fresh native call per read, passing the same interface reference as DefinitionId.
        /// </summary>
        public string Id => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetContextMethods.get_Id(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetContext);
        private bool IsOverridableInterface(Guid iid) => false;
        /// <summary>
        /// Same three-way query handling as the other classes in this namespace.
        /// </summary>
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out nint ppv)
        {
            ppv = default;
            IsOverridableInterface(iid);
            // IInspectable is returned as NotHandled so the runtime supplies it.
            if (global::WinRT.Interop.IID.IID_IInspectable == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            else if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            else
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Failed;
            }
        }
    }
    /// <summary>
    /// Managed view of the native context-changed arguments, carrying only the affected
    /// WidgetContext.
    /// </summary>
    [global::WinRT.WindowsRuntimeTypeAttribute("Microsoft.Windows.Widgets")]
    [global::WinRT.WindowsRuntimeHelperTypeAttribute(typeof(global::ABI.Microsoft.Windows.Widgets.Providers.WidgetContextChangedArgs))]
    [global::ABI.Microsoft.Windows.Widgets.Providers.WidgetContextChangedArgsRcwFactory]
    [global::WinRT.ProjectedRuntimeClassAttribute(typeof(global::Microsoft.Windows.Widgets.Providers.IWidgetContextChangedArgs))]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Microsoft.Windows.Widgets.Providers.WidgetContract), 65536)]
    public sealed class WidgetContextChangedArgs :
        global::System.Runtime.InteropServices.ICustomQueryInterface,
        global::WinRT.IWinRTObject,
        global::System.Runtime.InteropServices.IDynamicInterfaceCastable,
        global::System.IEquatable<WidgetContextChangedArgs>
    {
        /// <summary>
        /// The args interface reference; its one property reads through it.
        /// </summary>
        private readonly global::WinRT.IObjectReference _inner;
        
        private nint ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetContextChangedArgs => _inner;
        /// <summary>
        /// Null pointer gives null; otherwise the marshaler supplies the managed object.
        /// </summary>
        public static Microsoft.Windows.Widgets.Providers.WidgetContextChangedArgs FromAbi(nint ptr)
        {
            return ptr == IntPtr.Zero ? null : global::WinRT.MarshalInspectable<Microsoft.Windows.Widgets.Providers.WidgetContextChangedArgs>.FromAbi(ptr);
        }
        internal WidgetContextChangedArgs(global::WinRT.IObjectReference obj)
        {
            // Narrows the incoming reference to the context-changed args interface before storing
            // it.
            _inner = obj.As(global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetContextChangedArgsMethods.IID);
        }
        /// <summary>
        /// Identity is the native pointer, as elsewhere in this namespace.
        /// </summary>
        public static bool operator==(WidgetContextChangedArgs x, WidgetContextChangedArgs y) => (x?.ThisPtr ?? IntPtr.Zero) == (y?.ThisPtr ?? IntPtr.Zero);
        public static bool operator!=(WidgetContextChangedArgs x, WidgetContextChangedArgs y) => !(x == y);
        public bool Equals(WidgetContextChangedArgs other) => this == other;
        public override bool Equals(object obj) => obj is WidgetContextChangedArgs that && this == that;
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Lazy, install-once creation; a losing thread's dictionary is discarded.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
        /// <summary>
        /// Each read asks the native side for the context and wraps the result, so compare results
        /// with == rather than by managed reference.
        /// </summary>
        public global::Microsoft.Windows.Widgets.Providers.WidgetContext WidgetContext => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetContextChangedArgsMethods.get_WidgetContext(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetContextChangedArgs);
        private bool IsOverridableInterface(Guid iid) => false;
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out nint ppv)
        {
            ppv = default;
            IsOverridableInterface(iid);
            // Leaves IInspectable to the runtime.
            if (global::WinRT.Interop.IID.IID_IInspectable == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            else if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            else
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Failed;
            }
        }
    }
    /// <summary>
    /// Managed view of native widget information, returned by WidgetManager.GetWidgetInfo and
    /// GetWidgetInfos; this class itself adds only identity, caching and query handling.
    /// </summary>
    [global::WinRT.WindowsRuntimeTypeAttribute("Microsoft.Windows.Widgets")]
    [global::WinRT.WindowsRuntimeHelperTypeAttribute(typeof(global::ABI.Microsoft.Windows.Widgets.Providers.WidgetInfo))]
    [global::ABI.Microsoft.Windows.Widgets.Providers.WidgetInfoRcwFactory]
    [global::WinRT.ProjectedRuntimeClassAttribute(typeof(global::Microsoft.Windows.Widgets.Providers.IWidgetInfo))]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Microsoft.Windows.Widgets.Providers.WidgetContract), 65536)]
    public sealed class WidgetInfo :
        global::System.Runtime.InteropServices.ICustomQueryInterface,
        global::WinRT.IWinRTObject,
        global::System.Runtime.InteropServices.IDynamicInterfaceCastable,
        global::System.IEquatable<WidgetInfo>
    {
        /// <summary>
        /// The widget info interface reference; ThisPtr and NativeObject both use it.
        /// </summary>
        private readonly global::WinRT.IObjectReference _inner;
        
        private nint ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        /// <summary>
        /// Used when a native method hands back a widget info pointer; zero maps to null.
        /// </summary>
        public static Microsoft.Windows.Widgets.Providers.WidgetInfo FromAbi(nint ptr)
        {
            return ptr == IntPtr.Zero ? null : global::WinRT.MarshalInspectable<Microsoft.Windows.Widgets.Providers.WidgetInfo>.FromAbi(ptr);
        }
        internal WidgetInfo(global::WinRT.IObjectReference obj)
        {
            // Requires the widget info interface on the incoming reference.
            _inner = obj.As(global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetInfoMethods.IID);
        }
        /// <summary>
        /// Two info objects are equal only when they wrap the same native pointer, not when their
        /// contents match.
        /// </summary>
        public static bool operator==(WidgetInfo x, WidgetInfo y) => (x?.ThisPtr ?? IntPtr.Zero) == (y?.ThisPtr ?? IntPtr.Zero);
        public static bool operator!=(WidgetInfo x, WidgetInfo y) => !(x == y);
        public bool Equals(WidgetInfo other) => this == other;
        public override bool Equals(object obj) => obj is WidgetInfo that && this == that;
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Install-once creation of the interface cache.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
        private bool IsOverridableInterface(Guid iid) => false;
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out nint ppv)
        {
            ppv = default;
            IsOverridableInterface(iid);
            // Same query rule: IInspectable left to the runtime, anything else forwarded to the
            // native object.
            if (global::WinRT.Interop.IID.IID_IInspectable == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            else if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            else
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Failed;
            }
        }
    }
    /// <summary>
    /// Managed view of the native widget manager; unlike the other classes here it implements its
    /// projected interface directly and adds a static entry point that needs an activation factory.
    /// </summary>
    [global::WinRT.WindowsRuntimeTypeAttribute("Microsoft.Windows.Widgets")]
    [global::WinRT.WindowsRuntimeHelperTypeAttribute(typeof(global::ABI.Microsoft.Windows.Widgets.Providers.WidgetManager))]
    [global::ABI.Microsoft.Windows.Widgets.Providers.WidgetManagerRcwFactory]
    [global::WinRT.ProjectedRuntimeClassAttribute(typeof(global::Microsoft.Windows.Widgets.Providers.IWidgetManager))]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Microsoft.Windows.Widgets.Providers.WidgetContract), 65536)]
    public sealed class WidgetManager :
        global::Microsoft.Windows.Widgets.Providers.IWidgetManager,
        global::System.Runtime.InteropServices.ICustomQueryInterface,
        global::WinRT.IWinRTObject,
        global::System.Runtime.InteropServices.IDynamicInterfaceCastable,
        global::System.IEquatable<WidgetManager>
    {
        /// <summary>
        /// Reference to the manager interface used by all instance methods.
        /// </summary>
        private readonly global::WinRT.IObjectReference _inner;
        
        private nint ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManager => _inner;
        /// <summary>
        /// Static cache of the statics factory reference, shared by every caller in the process;
        /// volatile so a new value is visible to other threads at once.
        /// </summary>
        private static volatile global::WinRT.IObjectReference ___objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManagerStatics;
        /// <summary>
        /// Reuses the cached reference only if it belongs to the caller's current COM context;
        /// otherwise ActivationFactory.Get fetches one by class name and statics IID and overwrites
        /// the field, so calls alternating between two contexts refetch every time.
        /// </summary>
        private static global::WinRT.IObjectReference _objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManagerStatics => 
            (___objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManagerStatics is { } objRef && objRef.IsInCurrentContext) ? 
                objRef : ___objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManagerStatics = global::WinRT.ActivationFactory.Get("Microsoft.Windows.Widgets.Providers.WidgetManager", global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerStaticsMethods.IID);
        /// <summary>
        /// Static call routed through the context-checked factory above, returning the manager the
        /// native side provides.
        /// </summary>
        public static Microsoft.Windows.Widgets.Providers.WidgetManager GetDefault() => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerStaticsMethods.GetDefault(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManagerStatics);
        /// <summary>
        /// Zero maps to null; any other pointer goes to the marshaler.
        /// </summary>
        public static Microsoft.Windows.Widgets.Providers.WidgetManager FromAbi(nint ptr)
        {
            return ptr == IntPtr.Zero ? null : global::WinRT.MarshalInspectable<Microsoft.Windows.Widgets.Providers.WidgetManager>.FromAbi(ptr);
        }
        internal WidgetManager(global::WinRT.IObjectReference obj)
        {
            // Narrows the incoming reference to the manager interface; every instance method
            // passes it.
            _inner = obj.As(global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerMethods.IID);
        }
        /// <summary>
        /// Pointer identity applies here too, so managers obtained from separate GetDefault calls
        /// compare equal when the native pointer is the same.
        /// </summary>
        public static bool operator==(WidgetManager x, WidgetManager y) => (x?.ThisPtr ?? IntPtr.Zero) == (y?.ThisPtr ?? IntPtr.Zero);
        public static bool operator!=(WidgetManager x, WidgetManager y) => !(x == y);
        public bool Equals(WidgetManager other) => this == other;
        public override bool Equals(object obj) => obj is WidgetManager that && this == that;
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Install-once creation of the per-instance interface cache.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Install-once creation of the type data store.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
        /// <summary>
        /// Passes the options object straight to the native manager; nothing is checked on the
        /// managed side first.
        /// </summary>
        public void UpdateWidget(global::Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions widgetUpdateRequestOptions) => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerMethods.UpdateWidget(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManager, widgetUpdateRequestOptions);
        /// <summary>
        /// Returns a new array from the native call each time; changing it does not affect the
        /// manager.
        /// </summary>
        public string[] GetWidgetIds() => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerMethods.GetWidgetIds(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManager);
        /// <summary>
        /// Looks up one widget by id through the native manager and returns its WidgetInfo.
        /// </summary>
        public global::Microsoft.Windows.Widgets.Providers.WidgetInfo GetWidgetInfo(string widgetId) => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerMethods.GetWidgetInfo(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManager, widgetId);
        /// <summary>
        /// Returns the info objects as an array; each element compares equal to a GetWidgetInfo
        /// result for the same native object.
        /// </summary>
        public global::Microsoft.Windows.Widgets.Providers.WidgetInfo[] GetWidgetInfos() => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerMethods.GetWidgetInfos(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManager);
        /// <summary>
        /// Forwards the id unchanged to the native manager.
        /// </summary>
        public void DeleteWidget(string widgetId) => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetManagerMethods.DeleteWidget(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetManager, widgetId);
        private bool IsOverridableInterface(Guid iid) => false;
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out nint ppv)
        {
            ppv = default;
            IsOverridableInterface(iid);
            // IInspectable is left to the runtime, as in the other wrappers.
            if (global::WinRT.Interop.IID.IID_IInspectable == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            else if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            else
            {
                // Unsupported interfaces are refused outright.
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Failed;
            }
        }
    }
}
