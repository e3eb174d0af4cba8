/*
 * Wraps a native widget update-options object so managed code can create one for a widget id, set
 * its data and template strings, and read the id back. The public constructor gets the native
 * object from a cached activation factory, wraps it and registers the wrapper. The internal
 * constructor and FromAbi wrap a native object that already exists. Each property call goes
 * through the single wrapped interface reference, and equality and hashing compare native
 * pointers.
 */
using WinRT;

namespace Microsoft.Windows.Widgets.Providers
{
    [WinRT.WindowsRuntimeTypeAttribute("Microsoft.Windows.Widgets")]
    [WinRT.WindowsRuntimeHelperTypeAttribute(typeof(global::ABI.Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions))]
    [global::ABI.Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptionsRcwFactory]
    [global::WinRT.ProjectedRuntimeClass(typeof(global::Microsoft.Windows.Widgets.Providers.IWidgetUpdateRequestOptions))]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Microsoft.Windows.Widgets.Providers.WidgetContract), 65536u)]
    public sealed partial class WidgetUpdateRequestOptions: global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.IEquatable<WidgetUpdateRequestOptions>
    {
        /// <summary>
        /// Reference to the native options interface; every property call uses it, and both
        /// constructors set it exactly once.
        /// </summary>
        private readonly global::WinRT.IObjectReference _inner;
        private nint ThisPtr => _inner == null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptions => _inner;
        /// <summary>
        /// Shared factory reference, reused across instances; volatile so a value written by one
        /// thread is seen by others without locking.
        /// </summary>
        private static volatile global::WinRT.IObjectReference ___objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptionsFactory;
        private static global::WinRT.IObjectReference _objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptionsFactory
        {
            get
            {
                var objRef = ___objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptionsFactory;
                // The cached factory is reused only if it belongs to the current COM context;
                // otherwise a fresh one is fetched and overwrites the cache, and racing threads
                // may each fetch one, with the last write kept.
                if (objRef != null && objRef.IsInCurrentContext)
                {
                    return objRef;
                }
                return ___objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptionsFactory = global::WinRT.ActivationFactory.Get("Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions", global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetUpdateRequestOptionsFactoryMethods.IID);
            }
        }

        public WidgetUpdateRequestOptions(string widgetId_)
        {
            // The factory builds the native object from the id and hands back a raw inspectable
            // pointer that this method must release.
            nint ____retval_inspectable = WidgetUpdateRequestOptions._IWidgetUpdateRequestOptionsFactoryMethods.CreateInstance(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptionsFactory, widgetId_);
            try
            {
                _inner = global::WinRT.ComWrappersSupport.GetObjectReferenceForInterface(____retval_inspectable, global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetUpdateRequestOptionsMethods.IID, false);
            }
            finally
            {
                // Runs in finally so the raw pointer from CreateInstance is released whether or
                // not wrapping succeeds.
                global::WinRT.MarshalInspectable<object>.DisposeAbi(____retval_inspectable);
            }

            // Registration runs only after _inner is set, because ThisPtr reads from it.
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer yields null rather than a wrapper; any other pointer goes to the
        /// marshaling layer.
        /// </summary>
        public static global::Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions FromAbi(nint thisPtr)
        {
            if (thisPtr == default)
            {
                return null;
            }

            return global::WinRT.MarshalInspectable<Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions>.FromAbi(thisPtr);
        }

        internal WidgetUpdateRequestOptions(global::WinRT.IObjectReference obj)
        {
            // Queries the given reference for the options interface, unlike the public
            // constructor, which creates a new native object.
            _inner = obj.As(global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetUpdateRequestOptionsMethods.IID);
        }

        /// <summary>
        /// Equality compares native pointers, so two wrappers around the same native object are
        /// equal; a null side counts as pointer zero, so two nulls are equal.
        /// </summary>
        public static bool operator ==(WidgetUpdateRequestOptions x, WidgetUpdateRequestOptions y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(WidgetUpdateRequestOptions x, WidgetUpdateRequestOptions y) => !(x == y);
        public bool Equals(WidgetUpdateRequestOptions other) => this == other;
        public override bool Equals(object obj) => obj is WidgetUpdateRequestOptions that && this == that;
        /// <summary>
        /// Hashes the same pointer that == compares, keeping hashing consistent with equality.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;

        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Only the first dictionary to be stored survives a race; the return reads the field,
            // so every caller gets that same dictionary.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }

        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private System.Collections.Concurrent.ConcurrentDictionary<System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Same lazy, race-tolerant creation as the query-interface cache.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Write-only: the value is passed straight to the native object and cannot be read back
        /// through this class.
        /// </summary>
        public string Data
        {
            set => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetUpdateRequestOptionsMethods.set_Data(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptions, value);
        }
        public string Template
        {
            set => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetUpdateRequestOptionsMethods.set_Template(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptions, value);
        }
        /// <summary>
        /// Read-only here; the id comes from the constructor argument given to the factory.
        /// </summary>
        public string WidgetId
        {
            get => global::ABI.Microsoft.Windows.Widgets.Providers.IWidgetUpdateRequestOptionsMethods.get_WidgetId(_objRef_global__Microsoft_Windows_Widgets_Providers_IWidgetUpdateRequestOptions);
        }

        private bool IsOverridableInterface(System.Guid guid) => false;


        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out nint ppv)
        {
            ppv = default;
            IsOverridableInterface(iid);
            // IInspectable requests are left to the default handling instead of being forwarded to
            // the native object.
            if (global::WinRT.Interop.IID.IID_IInspectable == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            // A non-negative HRESULT means the native object supports the interface, and ppv then
            // holds its pointer.
            if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
    }
}
