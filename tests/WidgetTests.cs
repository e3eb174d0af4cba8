/*
 * Drives the widget provider projection against the Board host, which pins widgets and raises
 * action and context-change events as raw native pointers that the tests wrap with FromAbi or
 * Vtable.TakeObject and read back. Wrappers are checked for equality by the native object they
 * hold rather than by reference, and for how their ICustomQueryInterface answers their own
 * interface ID, IInspectable and an unknown ID. The manager tests go through
 * WidgetManager.GetDefault to update, list and delete widgets and check the outcome on the board.
 * Pinned widgets stay on the board from test to test, so each test works with the ids its own Pin
 * calls return.
 */
using System;
using System.Runtime.InteropServices;
using Abi = ABI.Microsoft.Windows.Widgets.Providers;
using Microsoft.Windows.Widgets.Providers;
using WidgetHost;
using WinRT;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// Raises an action on the board and wraps the returned pointer through TakeObject, which all
    /// callers use instead of handling the raw pointer.
    /// </summary>
    private static WidgetActionInvokedArgs Invoke(string widgetId, string verb) => Abi.Vtable.TakeObject(Board.InvokeAction(widgetId, verb), WidgetActionInvokedArgs.FromAbi);

    /// <summary>
    /// Calls GetInterface directly through the ICustomQueryInterface cast; ppv gets a new interface
    /// pointer only when the result is Handled.
    /// </summary>
    private static CustomQueryInterfaceResult Query(object wrapper, Guid iid, out nint ppv) => ((ICustomQueryInterface)wrapper).GetInterface(ref iid, out ppv);

    [Fact]
    public void InvokedActionReadsVerbAndWidgetContext()
    {
        // Pin is called once per definition and the returned ids tell the two instances apart.
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        var refresh = Invoke(weather, "refresh");
        var open = Invoke(clock, "open");
        Assert.Equal(("refresh", weather), (refresh.Verb, refresh.WidgetContext.Id));
        Assert.Equal(("open", clock), (open.Verb, open.WidgetContext.Id));
    }

    [Fact]
    public void ContextChangeReadsWidgetContext()
    {
        string clock = Board.Pin("clock");
        var changed = Abi.Vtable.TakeObject(Board.ChangeContext(clock), WidgetContextChangedArgs.FromAbi);
        Assert.Equal(clock, changed.WidgetContext.Id);
    }

    [Fact]
    public void WidgetContextReadsIdAndDefinitionId()
    {
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        var first = Invoke(weather, "open").WidgetContext;
        var second = Invoke(clock, "open").WidgetContext;
        // Id is the string Pin returned, while DefinitionId is the definition name that was passed
        // to Pin.
        Assert.Equal((weather, "weather"), (first.Id, first.DefinitionId));
        Assert.Equal((clock, "clock"), (second.Id, second.DefinitionId));
    }

    [Fact]
    public void WrappersCompareByNativeIdentity()
    {
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        // This raw pointer is wrapped twice below: once with FromAbi alone and once through
        // TakeObject.
        nint ptr = Board.InvokeAction(weather, "open");
        var args = WidgetActionInvokedArgs.FromAbi(ptr);
        var again = Abi.Vtable.TakeObject(ptr, WidgetActionInvokedArgs.FromAbi);
        // The two wrappers are distinct objects, yet ==, Equals and GetHashCode all agree because
        // they hold the same native object.
        Assert.NotSame(args, again);
        Assert.True(args == again && args.Equals((object)again) && args.GetHashCode() == again.GetHashCode());
        // A non-null wrapper never equals null, and two null references of the wrapper type are
        // not unequal.
        Assert.False(args != again || args == null || null != (WidgetActionInvokedArgs)null);

        var context = args.WidgetContext;
        var changed = Abi.Vtable.TakeObject(Board.ChangeContext(weather), WidgetContextChangedArgs.FromAbi);
        // The context reached from the action and the one from the change event on the same widget
        // are separate wrappers that still compare equal.
        Assert.NotSame(context, changed.WidgetContext);
        Assert.True(context == changed.WidgetContext && context.GetHashCode() == changed.WidgetContext.GetHashCode());
        Assert.True(context != Invoke(clock, "open").WidgetContext && !context.Equals(null));
        // Each ChangeContext call yields a new native args object, so two change events for one
        // widget compare unequal.
        Assert.True(changed != Abi.Vtable.TakeObject(Board.ChangeContext(weather), WidgetContextChangedArgs.FromAbi));
    }

    [Fact]
    public void GetInterfaceHandsOutTheNativeObjectsInterfaces()
    {
        var args = Invoke(Board.Pin("weather"), "open");
        var context = args.WidgetContext;
        var unknown = Guid.NewGuid();
        foreach (var (wrapper, iid) in new (object, Guid)[] { (args, Abi.IWidgetActionInvokedArgsMethods.IID), (context, Abi.IWidgetContextMethods.IID) })
        {
            Assert.Equal(CustomQueryInterfaceResult.Handled, Query(wrapper, iid, out nint ppv));
            // On Handled, the pointer handed out is the wrapper's own native pointer, and the
            // caller must release it.
            Assert.Equal(((IWinRTObject)wrapper).NativeObject.ThisPtr, ppv);
            MarshalInspectable<object>.DisposeAbi(ppv);
            // IInspectable is left to the default runtime handling instead of being answered by
            // the wrapper.
            Assert.Equal(CustomQueryInterfaceResult.NotHandled, Query(wrapper, WinRT.Interop.IID.IID_IInspectable, out ppv));
            // An unknown ID gives Failed and leaves ppv at zero.
            Assert.Equal((CustomQueryInterfaceResult.Failed, 0), (Query(wrapper, unknown, out ppv), ppv));
        }
    }

    [Fact]
    public void FromAbiWrapsOnlyPointersOfItsClass()
    {
        Assert.Null(WidgetActionInvokedArgs.FromAbi(0));
        Assert.Null(WidgetContextChangedArgs.FromAbi(0));
        Assert.Null(WidgetContext.FromAbi(0));
        nint changed = Board.ChangeContext(Board.Pin("clock"));
        // A change-args pointer is rejected by the action-args FromAbi, so nothing takes ownership
        // of it and the test releases it itself.
        Assert.Throws<InvalidCastException>(() => WidgetActionInvokedArgs.FromAbi(changed));
        MarshalInspectable<object>.DisposeAbi(changed);
    }

    [Fact]
    public void GetDefaultGivesTheOneManager()
    {
        var manager = WidgetManager.GetDefault();
        IWidgetManager asInterface = WidgetManager.GetDefault();
        // Each GetDefault call returns a new wrapper, but both compare equal and hash alike.
        Assert.NotSame(manager, asInterface);
        Assert.True(manager == (WidgetManager)asInterface && manager.GetHashCode() == asInterface.GetHashCode());
        string clock = Board.Pin("clock");
        // A widget pinned after the manager was obtained still shows up, so the id list is read
        // from the board when it is requested.
        Assert.Contains(clock, asInterface.GetWidgetIds());
    }

    [Fact]
    public void UpdateShowsTemplateAndDataOnTheBoard()
    {
        var manager = WidgetManager.GetDefault();
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        var options = new WidgetUpdateRequestOptions(weather) { Template = "{\"type\":\"AdaptiveCard\"}", Data = "{\"temp\":21}" };
        Assert.Equal(weather, options.WidgetId);
        manager.UpdateWidget(options);
        manager.UpdateWidget(new WidgetUpdateRequestOptions(clock) { Template = "{}", Data = "{\"time\":\"9:00\"}" });
        manager.UpdateWidget(new WidgetUpdateRequestOptions(clock) { Data = "{\"time\":\"9:01\"}" });
        Assert.Equal(("{\"type\":\"AdaptiveCard\"}", "{\"temp\":21}"), Board.Shown(weather));
        Assert.Equal(("{}", "{\"time\":\"9:01\"}"), Board.Shown(clock));
    }

    [Fact]
    public void GetWidgetIdsListsPinnedWidgetsInPinOrder()
    {
        var manager = WidgetManager.GetDefault();
        // GetWidgetIds returns an array, so deleting widgets inside the loop leaves the list being
        // walked unchanged.
        foreach (var id in manager.GetWidgetIds())
        {
            manager.DeleteWidget(id);
        }
        Assert.Empty(manager.GetWidgetIds());
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        // After clearing, the ids come back in the order the widgets were pinned.
        Assert.Equal([weather, clock], manager.GetWidgetIds());
    }

    [Fact]
    public void GetWidgetInfoMatchesGetWidgetInfos()
    {
        var manager = WidgetManager.GetDefault();
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        var infos = manager.GetWidgetInfos();
        // The infos array is indexed by a widget's position in GetWidgetIds, which relies on both
        // listings using the same order.
        int at = Array.IndexOf(manager.GetWidgetIds(), weather);
        Assert.Equal(Array.IndexOf(manager.GetWidgetIds(), clock), at + 1);
        var info = manager.GetWidgetInfo(weather);
        // GetWidgetInfo builds a new wrapper that is equal to, but not the same object as, the
        // matching entry from GetWidgetInfos.
        Assert.True(info == infos[at] && info.GetHashCode() == infos[at].GetHashCode() && !ReferenceEquals(info, infos[at]));
        Assert.True(manager.GetWidgetInfo(clock) == infos[at + 1] && info != infos[at + 1]);
        // An unknown id gives null instead of throwing.
        Assert.Null(manager.GetWidgetInfo("no such widget"));
    }

    [Fact]
    public void DeleteWidgetUnpinsIt()
    {
        var manager = WidgetManager.GetDefault();
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        var info = manager.GetWidgetInfo(weather);
        manager.DeleteWidget(weather);
        Assert.DoesNotContain(weather, manager.GetWidgetIds());
        Assert.Contains(clock, manager.GetWidgetIds());
        // DoesNotContain compares by equality, so this checks that no info for the deleted widget
        // is left.
        Assert.DoesNotContain(info, manager.GetWidgetInfos());
        // Deleting an id that is already gone, or updating it, throws ArgumentException.
        Assert.Throws<ArgumentException>(() => manager.DeleteWidget(weather));
        Assert.Throws<ArgumentException>(() => manager.UpdateWidget(new WidgetUpdateRequestOptions(weather) { Data = "{}" }));
    }

    [Fact]
    public void ManagerOptionsAndInfoKeepNativeIdentity()
    {
        var manager = WidgetManager.GetDefault();
        string weather = Board.Pin("weather");
        var options = new WidgetUpdateRequestOptions(weather);
        nint ptr = ((IWinRTObject)options).NativeObject.ThisPtr;
        // Options created in managed code map back from their native pointer to the very same
        // instance, unlike the board-created args above.
        Assert.Same(options, WidgetUpdateRequestOptions.FromAbi(ptr));
        // Two options objects built for the same widget id are still unequal, because each one
        // holds its own native object.
        Assert.True(options != new WidgetUpdateRequestOptions(weather) && options != null);
        Assert.Equal(CustomQueryInterfaceResult.Handled, Query(options, Abi.IWidgetUpdateRequestOptionsMethods.IID, out nint ppv));
        Assert.Equal(ptr, ppv);
        MarshalInspectable<object>.DisposeAbi(ppv);
        Assert.Equal(CustomQueryInterfaceResult.NotHandled, Query(options, WinRT.Interop.IID.IID_IInspectable, out _));
        // For options, an unknown ID gives NotHandled, whereas the manager and info wrappers in
        // the loop below give Failed.
        Assert.Equal(CustomQueryInterfaceResult.NotHandled, Query(options, Guid.NewGuid(), out _));
        foreach (var (wrapper, iid) in new (object, Guid)[] { (manager, Abi.IWidgetManagerMethods.IID), (manager.GetWidgetInfo(weather), Abi.IWidgetInfoMethods.IID) })
        {
            Assert.Equal(CustomQueryInterfaceResult.Handled, Query(wrapper, iid, out ppv));
            MarshalInspectable<object>.DisposeAbi(ppv);
            Assert.Equal(CustomQueryInterfaceResult.NotHandled, Query(wrapper, WinRT.Interop.IID.IID_IInspectable, out _));
            Assert.Equal(CustomQueryInterfaceResult.Failed, Query(wrapper, Guid.NewGuid(), out _));
        }
        Assert.Null(WidgetManager.FromAbi(0));
        Assert.Null(WidgetInfo.FromAbi(0));
        Assert.Null(WidgetUpdateRequestOptions.FromAbi(0));
        // The options pointer is not a manager, so WidgetManager.FromAbi rejects it.
        Assert.Throws<InvalidCastException>(() => WidgetManager.FromAbi(ptr));
    }
}
