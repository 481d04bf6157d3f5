namespace ASP {
    
    
    /// <summary>
    /// library_libfinesreceipt_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class library_libfinesreceipt_aspx : Library_libfinesreceipt {
    }
}
