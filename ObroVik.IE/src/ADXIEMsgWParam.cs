namespace ObroVik.IE
{
    /// <summary>
    /// Private messages of the module's message window. The tab requests and the mouse
    /// activation carry the numbers that MainThreadWindows posts back with; the others lie
    /// above every number in use.
    /// </summary>
    internal enum ADXIEMsgWParam
    {
        WM_OBDELIX_ACTIVATE_TAB_CHANGE_REQUEST = 11783,
        WM_OBDELIX_RESET_NEXT_TAB_CHANGE_REQUEST = 11789,
        WM_OBDELIX_RESET_PREV_TAB_CHANGE_REQUEST = 11790,
        WM_OBDELIX_MOUSE_ACTIVATE = 11796,
        WM_OBDELIX_LOAD_VIEWS = 11800,
        WM_OBDELIX_REMOVE_EVENT_TIMER = 11801,
        WM_OBDELIX_RESET_ITERATION_COUNTER = 11802,
        WM_OBDELIX_TAB_MOVED = 11803,
        WM_OBDELIX_TAB_ACTIVATED = 11804,
        WM_OBDELIX_TAB_CREATED = 11805,
        WM_OBDELIX_CONSUME_TAB_CHANGE_EVENT = 11806,
        WM_OBDELIX_TAB_FIRST = 11807,
        WM_OBDELIX_TAB_LAST = 11808
    }
}
