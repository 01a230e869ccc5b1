using System;

namespace dalridex.Wordpress
{
    /// <summary>
    /// Raised when a request completes; item is the data that came back.
    /// </summary>
    public delegate void Event(object item, EventArgs args);
}
