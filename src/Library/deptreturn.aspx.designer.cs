namespace ASP {
    
    
    /// <summary>
    /// library_deptreturn_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class library_deptreturn_aspx {
    }
}
