// Stand-in for the Ajax.NET library (Michael Schwarz), which no package registry serves.
// Only the members that CAP's pages use are here.
using System;

namespace Ajax
{
    public enum HttpSessionStateRequirement
    {
        None,
        Read,
        ReadWrite
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
        public HttpSessionStateRequirement RequireSessionState { get; private set; }

        public AjaxMethodAttribute()
        {
            RequireSessionState = HttpSessionStateRequirement.ReadWrite;
        }

        public AjaxMethodAttribute(HttpSessionStateRequirement requireSessionState)
        {
            RequireSessionState = requireSessionState;
        }
    }
}
