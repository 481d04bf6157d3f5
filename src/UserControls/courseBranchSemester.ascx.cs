using System;

// Course / branch / semester / section chooser; each property names the client script
// to run when that list changes.
public partial class CourseBranchSemester : System.Web.UI.UserControl
{
    public string CourseMethods { get; set; }
    public string BranchMethods { get; set; }
    public string SemesterMethods { get; set; }
    public string SectionMethods { get; set; }
}
