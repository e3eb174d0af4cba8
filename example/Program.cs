// Plays the board's part through the host stand-in (WidgetHost.Board) and uses each member of the
// projection once, as a widget provider app would.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Windows.Widgets.Providers;
using WidgetHost;
using WinRT;

IWidgetManager manager = WidgetManager.GetDefault();
// Calls GetDefault a second time and compares with ==, which compares native pointers, so this
// shows whether both calls reach the same native manager.
Console.WriteLine($"One manager: {WidgetManager.GetDefault() == (WidgetManager)manager}");
Console.WriteLine($"Widgets: [{string.Join(", ", manager.GetWidgetIds())}]");

string weather = Board.Pin("weather"), clock = Board.Pin("clock");
Console.WriteLine($"Pinned: [{string.Join(", ", manager.GetWidgetIds())}]");

var update = new WidgetUpdateRequestOptions(weather) { Template = "{\"type\":\"AdaptiveCard\",\"body\":[{\"text\":\"${temp}\"}]}", Data = "{\"temp\":\"21 C\"}" };
manager.UpdateWidget(update);
manager.UpdateWidget(new WidgetUpdateRequestOptions(clock) { Template = "{\"type\":\"AdaptiveCard\",\"body\":[{\"text\":\"${time}\"}]}", Data = "{\"time\":\"09:00\"}" });
foreach (var id in new[] { weather, clock })
{
    Console.WriteLine($"Board shows {id}: {Board.Shown(id)}");
}
// Hands FromAbi the options' own native pointer, and ReferenceEquals then shows whether the
// marshaler returns the existing wrapper instead of making a new one.
var found = WidgetUpdateRequestOptions.FromAbi(((IWinRTObject)update).NativeObject.ThisPtr);
Console.WriteLine($"Options for {update.WidgetId} found again by FromAbi: {ReferenceEquals(found, update)}");

// The board hands the app native args; the app wraps them and releases the board's reference.
nint ptr = Board.InvokeAction(weather, "refresh");
var action = WidgetActionInvokedArgs.FromAbi(ptr);
MarshalInspectable<object>.DisposeAbi(ptr);
// Verb and WidgetContext each make a native call per read, so the context is fetched twice here,
// once for Id and once for DefinitionId.
Console.WriteLine($"Action '{action.Verb}' on {action.WidgetContext.Id} ({action.WidgetContext.DefinitionId})");

ptr = Board.ChangeContext(clock);
var change = WidgetContextChangedArgs.FromAbi(ptr);
MarshalInspectable<object>.DisposeAbi(ptr);
Console.WriteLine($"Context changed: {change.WidgetContext.Id} ({change.WidgetContext.DefinitionId})");

var infos = manager.GetWidgetInfos();
// SequenceEqual uses WidgetInfo.Equals, which compares native pointers, so this is true only when
// the per-id lookups return the same native objects, in the same order, as the batch call.
Console.WriteLine($"GetWidgetInfo matches GetWidgetInfos: {manager.GetWidgetIds().Select(manager.GetWidgetInfo).SequenceEqual(infos)}");

var iid = WinRT.Interop.IID.IID_IInspectable;
// The wrapper answers IInspectable with NotHandled and leaves the out pointer zero.
Console.WriteLine($"Manager asked for IInspectable: {((ICustomQueryInterface)manager).GetInterface(ref iid, out _)}");

manager.DeleteWidget(weather);
Console.WriteLine($"After deleting {weather}: [{string.Join(", ", manager.GetWidgetIds())}]");
