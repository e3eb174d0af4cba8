namespace Microsoft.Windows.Widgets.Providers
{
    /// <summary>
    /// The API contract that the classes' ContractVersion attributes name.
    /// </summary>
    public enum WidgetContract
    {
    }

    // The classes' default interfaces; the wrappers call their members through the ABI layer.
    internal interface IWidgetActionInvokedArgs
    {
    }

    internal interface IWidgetContext
    {
    }

    internal interface IWidgetContextChangedArgs
    {
    }

    internal interface IWidgetInfo
    {
    }

    internal interface IWidgetUpdateRequestOptions
    {
    }

    public interface IWidgetManager
    {
        void UpdateWidget(WidgetUpdateRequestOptions widgetUpdateRequestOptions);
        string[] GetWidgetIds();
        WidgetInfo GetWidgetInfo(string widgetId);
        WidgetInfo[] GetWidgetInfos();
        void DeleteWidget(string widgetId);
    }
}
