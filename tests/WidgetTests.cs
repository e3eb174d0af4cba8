using System;
using System.Runtime.InteropServices;
using Abi = ABI.Microsoft.Windows.Widgets.Providers;
using Microsoft.Windows.Widgets.Providers;
using WidgetHost;
using WinRT;
using Xunit;

public class WidgetTests
{
    // Wraps a pointer that the board hands over, then releases the board's reference.
    private static T Take<T>(nint ptr, Func<nint, T> fromAbi)
    {
        try
        {
            return fromAbi(ptr);
        }
        finally
        {
            MarshalInspectable<object>.DisposeAbi(ptr);
        }
    }

    private static WidgetActionInvokedArgs Invoke(string widgetId, string verb) => Take(Board.InvokeAction(widgetId, verb), WidgetActionInvokedArgs.FromAbi);

    private static CustomQueryInterfaceResult Query(object wrapper, Guid iid, out nint ppv) => ((ICustomQueryInterface)wrapper).GetInterface(ref iid, out ppv);

    [Fact]
    public void InvokedActionReadsVerbAndWidgetContext()
    {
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
        var changed = Take(Board.ChangeContext(clock), WidgetContextChangedArgs.FromAbi);
        Assert.Equal(clock, changed.WidgetContext.Id);
    }

    [Fact]
    public void WidgetContextReadsIdAndDefinitionId()
    {
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        var first = Invoke(weather, "open").WidgetContext;
        var second = Invoke(clock, "open").WidgetContext;
        Assert.Equal((weather, "weather"), (first.Id, first.DefinitionId));
        Assert.Equal((clock, "clock"), (second.Id, second.DefinitionId));
    }

    [Fact]
    public void WrappersCompareByNativeIdentity()
    {
        string weather = Board.Pin("weather"), clock = Board.Pin("clock");
        nint ptr = Board.InvokeAction(weather, "open");
        var args = WidgetActionInvokedArgs.FromAbi(ptr);
        var again = Take(ptr, WidgetActionInvokedArgs.FromAbi);
        Assert.NotSame(args, again);
        Assert.True(args == again && args.Equals((object)again) && args.GetHashCode() == again.GetHashCode());
        Assert.False(args != again || args == null || null != (WidgetActionInvokedArgs)null);

        var context = args.WidgetContext;
        var changed = Take(Board.ChangeContext(weather), WidgetContextChangedArgs.FromAbi);
        Assert.NotSame(context, changed.WidgetContext);
        Assert.True(context == changed.WidgetContext && context.GetHashCode() == changed.WidgetContext.GetHashCode());
        Assert.True(context != Invoke(clock, "open").WidgetContext && !context.Equals(null));
        Assert.True(changed != Take(Board.ChangeContext(weather), WidgetContextChangedArgs.FromAbi));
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
            Assert.Equal(((IWinRTObject)wrapper).NativeObject.ThisPtr, ppv);
            MarshalInspectable<object>.DisposeAbi(ppv);
            Assert.Equal(CustomQueryInterfaceResult.Failed, Query(wrapper, WinRT.Interop.IID.IID_IInspectable, out ppv));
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
        Assert.Throws<InvalidCastException>(() => WidgetActionInvokedArgs.FromAbi(changed));
        MarshalInspectable<object>.DisposeAbi(changed);
    }
}
