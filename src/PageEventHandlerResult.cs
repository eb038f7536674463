/// <summary>
/// Result of a card page event handler: an error identifier plus optional event arguments.
/// </summary>
public struct PageEventHandlerResult
{
    public PageEventHandlerResultId errorId;
    public SimpleEventArgs arguments;

    public PageEventHandlerResult(PageEventHandlerResultId errorId_, SimpleEventArgs arguments_ = null)
    {
        errorId = errorId_;
        arguments = arguments_;
    }
}
