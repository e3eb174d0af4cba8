// Stand-in for the native widget host, the part of Windows behind the board a user pins widgets
// on: it keeps the pinned widgets in memory and serves them as native objects with vtables and
// reference counts, as DESIGN.md's calling convention lays out. Board is the board's side, for
// the example and the tests: pin a widget, act on it, change its context, read what it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using WinRT;

namespace WidgetHost
{
    public static class Board
    {
        /// <summary>
        /// Pins a widget of the definition and returns its new widget id.
        /// </summary>
        public static string Pin(string definitionId)
        {
            var widget = new Widget(Guid.NewGuid().ToString(), definitionId);
            lock (Host.Widgets)
            {
                Host.Widgets.Add(widget);
            }
            return widget.Id;
        }

        /// <summary>
        /// The native WidgetActionInvokedArgs that the platform hands the app when the user invokes
        /// verb on the widget; the pointer carries one reference, which the receiver releases.
        /// </summary>
        public static nint InvokeAction(string widgetId, string verb) => new ActionInvokedArgs(verb, Host.Find(widgetId).Context).Ptr;

        /// <summary>
        /// The native WidgetContextChangedArgs that the platform hands the app when the widget's
        /// context changes; the pointer carries one reference, which the receiver releases.
        /// </summary>
        public static nint ChangeContext(string widgetId) => new ContextChangedArgs(Host.Find(widgetId).Context).Ptr;

        /// <summary>
        /// What the board shows for the widget: the template and the data last sent.
        /// </summary>
        public static (string Template, string Data) Shown(string widgetId)
        {
            var widget = Host.Find(widgetId);
            return (widget.Template, widget.Data);
        }
    }

    internal static class Host
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public static readonly List<Widget> Widgets = [];
        public static readonly Manager Manager = new();
        private static readonly Dictionary<string, NativeObject> ActivatableClasses = new()
        {
            ["Microsoft.Windows.Widgets.Providers.WidgetManager"] = new ManagerStatics(),
            ["Microsoft.Windows.Widgets.Providers.WidgetUpdateRequestOptions"] = new OptionsFactory(),
        };

        public static int GetActivationFactory(string className, Guid iid, out nint factory)
        {
            factory = 0;
            return ActivatableClasses.TryGetValue(className, out var statics) ? statics.QueryInterface(iid, out factory) : REGDB_E_CLASSNOTREG;
        }

        public static Widget TryFind(string widgetId)
        {
            lock (Widgets)
            {
                return Widgets.Find(widget => widget.Id == widgetId);
            }
        }

        public static Widget Find(string widgetId) => TryFind(widgetId) ?? throw new ArgumentException($"No widget {widgetId} is pinned.", nameof(widgetId));
    }

    /// <summary>
    /// The host's own copy of the interface ids.
    /// </summary>
    internal static class Iids
    {
        public static readonly Guid IUnknown = new("00000000-0000-0000-C000-000000000046");
        public static readonly Guid IInspectable = new("AF86E2E0-B12D-4C6A-9C5A-D7AA65101E90");
        public static readonly Guid WidgetActionInvokedArgs = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D301");
        public static readonly Guid WidgetContext = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D302");
        public static readonly Guid WidgetContextChangedArgs = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D303");
        public static readonly Guid WidgetInfo = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D304");
        public static readonly Guid WidgetManager = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D305");
        public static readonly Guid WidgetManagerStatics = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D306");
        public static readonly Guid WidgetUpdateRequestOptions = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D307");
        public static readonly Guid WidgetUpdateRequestOptionsFactory = new("5C4B4A26-8E0F-4F43-9B1D-2A7E61C0D308");
    }

    /// <summary>
    /// A native object: Ptr points at [vtable, handle of this object]. It starts with one
    /// reference and is freed when its count drops to zero.
    /// </summary>
    internal abstract unsafe class NativeObject
    {
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private readonly Guid iid;
        private readonly GCHandle handle;
        private int references = 1;

        protected NativeObject(Guid iid, nint* vtable)
        {
            this.iid = iid;
            handle = GCHandle.Alloc(this);
            Ptr = (nint)NativeMemory.Alloc(2, (nuint)sizeof(nint));
            ((nint*)Ptr)[0] = (nint)vtable;
            ((nint*)Ptr)[1] = GCHandle.ToIntPtr(handle);
        }

        public nint Ptr { get; }

        /// <summary>
        /// Ptr with a new reference, for handing out.
        /// </summary>
        public nint Share()
        {
            Interlocked.Increment(ref references);
            return Ptr;
        }

        public uint Release()
        {
            int left = Interlocked.Decrement(ref references);
            if (left == 0)
            {
                OnFinalRelease();
                handle.Free();
                NativeMemory.Free((void*)Ptr);
            }
            return (uint)left;
        }

        protected virtual void OnFinalRelease()
        {
        }

        public int QueryInterface(Guid wanted, out nint ppv)
        {
            ppv = wanted == Iids.IUnknown || wanted == Iids.IInspectable || wanted == iid ? Share() : 0;
            return ppv == 0 ? E_NOINTERFACE : 0;
        }

        /// <summary>
        /// A vtable of IUnknown, IInspectable and then the interface's own members.
        /// </summary>
        protected static nint* Vtable(params nint[] members)
        {
            var vtable = (nint*)NativeMemory.Alloc((nuint)(6 + members.Length), (nuint)sizeof(nint));
            vtable[0] = (nint)(delegate* unmanaged<nint, Guid*, nint*, int>)&QueryInterface;
            vtable[1] = (nint)(delegate* unmanaged<nint, uint>)&AddRef;
            vtable[2] = (nint)(delegate* unmanaged<nint, uint>)&Release;
            // The three IInspectable slots (GetIids, GetRuntimeClassName and GetTrustLevel) all
            // return E_NOTIMPL in this stub, so no object here reports its interfaces or trust
            // level. A real Windows Runtime object answers GetIids and GetTrustLevel.
            vtable[3] = vtable[4] = vtable[5] = (nint)(delegate* unmanaged<nint, int>)&NotImplemented;
            members.CopyTo(new Span<nint>(vtable + 6, members.Length));
            return vtable;
        }

        protected static T Of<T>(nint self) where T : NativeObject => (T)GCHandle.FromIntPtr(((nint*)self)[1]).Target;

        /// <summary>
        /// Runs a member's body; an exception becomes its HRESULT, as nothing may cross the vtable.
        /// </summary>
        protected static int Call(Action body)
        {
            try
            {
                body();
                return 0;
            }
            catch (Exception e)
            {
                return e.HResult;
            }
        }

        protected static int Out(nint* result, Func<nint> get) => Call(() => *result = get());

        protected static int OutArray(int* length, nint** items, Func<IEnumerable<nint>> get) => Call(() =>
        {
            var values = get().ToArray();
            var buffer = (nint*)Marshal.AllocCoTaskMem(values.Length * sizeof(nint));
            values.CopyTo(new Span<nint>(buffer, values.Length));
            *length = values.Length;
            *items = buffer;
        });

        [UnmanagedCallersOnly]
        private static int QueryInterface(nint self, Guid* iid, nint* ppv) => Of<NativeObject>(self).QueryInterface(*iid, out *ppv);

        [UnmanagedCallersOnly]
        private static uint AddRef(nint self) => (uint)Interlocked.Increment(ref Of<NativeObject>(self).references);

        [UnmanagedCallersOnly]
        private static uint Release(nint self) => Of<NativeObject>(self).Release();

        [UnmanagedCallersOnly]
        private static int NotImplemented(nint self) => E_NOTIMPL;
    }

    internal sealed class Widget(string id, string definitionId)
    {
        public string Id { get; } = id;
        public string Template { get; set; }
        public string Data { get; set; }
        public Context Context { get; } = new(id, definitionId);
        public Info Info { get; } = new();
    }

    /// <summary>
    /// The stub's WidgetContext serves only DefinitionId and Id. The platform's WidgetContext also
    /// reports the widget's Size and IsActive, which have no slots here.
    /// </summary>
    internal sealed unsafe class Context(string id, string definitionId) : NativeObject(Iids.WidgetContext, Members)
    {
        private static readonly nint* Members = Vtable(
            (nint)(delegate* unmanaged<nint, nint*, int>)&GetDefinitionId,
            (nint)(delegate* unmanaged<nint, nint*, int>)&GetId);

        private readonly string id = id, definitionId = definitionId;

        [UnmanagedCallersOnly]
        private static int GetDefinitionId(nint self, nint* value) => Out(value, () => MarshalString.FromManaged(Of<Context>(self).definitionId));

        [UnmanagedCallersOnly]
        private static int GetId(nint self, nint* value) => Out(value, () => MarshalString.FromManaged(Of<Context>(self).id));
    }

    /// <summary>
    /// Only Verb and WidgetContext are served. The platform's WidgetActionInvokedArgs also carries
    /// the Data that the user's action submitted, and this stub has no slot for it.
    /// </summary>
    internal sealed unsafe class ActionInvokedArgs : NativeObject
    {
        private static readonly nint* Members = Vtable(
            (nint)(delegate* unmanaged<nint, nint*, int>)&GetVerb,
            (nint)(delegate* unmanaged<nint, nint*, int>)&GetWidgetContext);

        private readonly string verb;
        private readonly Context context;

        public ActionInvokedArgs(string verb, Context context) : base(Iids.WidgetActionInvokedArgs, Members)
        {
            this.verb = verb;
            this.context = context;
            context.Share();
        }

        protected override void OnFinalRelease() => context.Release();

        [UnmanagedCallersOnly]
        private static int GetVerb(nint self, nint* value) => Out(value, () => MarshalString.FromManaged(Of<ActionInvokedArgs>(self).verb));

        [UnmanagedCallersOnly]
        private static int GetWidgetContext(nint self, nint* value) => Out(value, () => Of<ActionInvokedArgs>(self).context.Share());
    }

    internal sealed unsafe class ContextChangedArgs : NativeObject
    {
        private static readonly nint* Members = Vtable((nint)(delegate* unmanaged<nint, nint*, int>)&GetWidgetContext);

        private readonly Context context;

        public ContextChangedArgs(Context context) : base(Iids.WidgetContextChangedArgs, Members)
        {
            this.context = context;
            context.Share();
        }

        protected override void OnFinalRelease() => context.Release();

        [UnmanagedCallersOnly]
        private static int GetWidgetContext(nint self, nint* value) => Out(value, () => Of<ContextChangedArgs>(self).context.Share());
    }

    /// <summary>
    /// With an empty member list, this stub's WidgetInfo is bare IUnknown and IInspectable. The
    /// platform's WidgetInfo exposes the widget's context, template, data, custom state and last
    /// update time.
    /// </summary>
    internal sealed unsafe class Info() : NativeObject(Iids.WidgetInfo, Members)
    {
        private static readonly nint* Members = Vtable();
    }

    /// <summary>
    /// An update request: the widget id, and the template and data set on it (null when not set).
    /// </summary>
    internal sealed unsafe class Options(string widgetId) : NativeObject(Iids.WidgetUpdateRequestOptions, Members)
    {
        /// <summary>
        /// Only the data and template setters and a widget id getter are here. The platform's
        /// WidgetUpdateRequestOptions also has a CustomState property, which this stub lacks.
        /// </summary>
        private static readonly nint* Members = Vtable(
            (nint)(delegate* unmanaged<nint, nint, int>)&SetData,
            (nint)(delegate* unmanaged<nint, nint, int>)&SetTemplate,
            (nint)(delegate* unmanaged<nint, nint*, int>)&GetWidgetId);

        public string WidgetId { get; } = widgetId;
        public string Template { get; private set; }
        public string Data { get; private set; }

        [UnmanagedCallersOnly]
        private static int SetData(nint self, nint value) => Call(() => Of<Options>(self).Data = MarshalString.FromAbi(value));

        [UnmanagedCallersOnly]
        private static int SetTemplate(nint self, nint value) => Call(() => Of<Options>(self).Template = MarshalString.FromAbi(value));

        [UnmanagedCallersOnly]
        private static int GetWidgetId(nint self, nint* value) => Out(value, () => MarshalString.FromManaged(Of<Options>(self).WidgetId));
    }

    internal sealed unsafe class OptionsFactory() : NativeObject(Iids.WidgetUpdateRequestOptionsFactory, Members)
    {
        private static readonly nint* Members = Vtable((nint)(delegate* unmanaged<nint, nint, nint*, int>)&CreateInstance);

        [UnmanagedCallersOnly]
        private static int CreateInstance(nint self, nint widgetId, nint* value) => Out(value, () => new Options(MarshalString.FromAbi(widgetId)).Ptr);
    }

    internal sealed unsafe class ManagerStatics() : NativeObject(Iids.WidgetManagerStatics, Members)
    {
        private static readonly nint* Members = Vtable((nint)(delegate* unmanaged<nint, nint*, int>)&GetDefault);

        [UnmanagedCallersOnly]
        private static int GetDefault(nint self, nint* value) => Out(value, Host.Manager.Share);
    }

    /// <summary>
    /// The one widget manager: the app's side of the pinned widgets.
    /// </summary>
    internal sealed unsafe class Manager() : NativeObject(Iids.WidgetManager, Members)
    {
        private static readonly nint* Members = Vtable(
            (nint)(delegate* unmanaged<nint, nint, int>)&UpdateWidget,
            (nint)(delegate* unmanaged<nint, int*, nint**, int>)&GetWidgetIds,
            (nint)(delegate* unmanaged<nint, nint, nint*, int>)&GetWidgetInfo,
            (nint)(delegate* unmanaged<nint, int*, nint**, int>)&GetWidgetInfos,
            (nint)(delegate* unmanaged<nint, nint, int>)&DeleteWidget);

        private static Widget[] Pinned()
        {
            lock (Host.Widgets)
            {
                return [.. Host.Widgets];
            }
        }

        [UnmanagedCallersOnly]
        private static int UpdateWidget(nint self, nint options) => Call(() =>
        {
            var request = Of<Options>(options);
            var widget = Host.Find(request.WidgetId);
            widget.Template = request.Template ?? widget.Template;
            widget.Data = request.Data ?? widget.Data;
        });

        [UnmanagedCallersOnly]
        private static int GetWidgetIds(nint self, int* length, nint** items) => OutArray(length, items, () => Pinned().Select(widget => MarshalString.FromManaged(widget.Id)));

        [UnmanagedCallersOnly]
        private static int GetWidgetInfo(nint self, nint widgetId, nint* value) => Out(value, () => Host.TryFind(MarshalString.FromAbi(widgetId))?.Info.Share() ?? 0);

        [UnmanagedCallersOnly]
        private static int GetWidgetInfos(nint self, int* length, nint** items) => OutArray(length, items, () => Pinned().Select(widget => widget.Info.Share()));

        [UnmanagedCallersOnly]
        private static int DeleteWidget(nint self, nint widgetId) => Call(() =>
        {
            Widget widget;
            lock (Host.Widgets)
            {
                widget = Host.Find(MarshalString.FromAbi(widgetId));
                Host.Widgets.Remove(widget);
            }
            widget.Context.Release();
            widget.Info.Release();
        });
    }
}
