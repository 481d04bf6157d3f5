<%@ Control Language="C#" AutoEventWireup="true" Inherits="CourseBranchSemester" %>
<table cellpadding="2" cellspacing="2">
<tr align="left">
    <td class="subMainHead">Course</td>
    <td><select id="ddlCBSCourse" name="ddlCBSCourse" onchange="_cbsFill();<%= CourseMethods %>"><%= CourseOptions() %></select></td>
    <td class="subMainHead">Branch</td>
    <td><select id="ddlCBSBranch" name="ddlCBSBranch" onchange="<%= BranchMethods %>"><option value="0">-All-</option></select></td>
    <td class="subMainHead">Semester</td>
    <td><select id="ddlCBSSemester" name="ddlCBSSemester" onchange="<%= SemesterMethods %>"><option value="0">-Select-</option></select></td>
    <td class="subMainHead">Section</td>
    <td><select id="ddlCBSSection" name="ddlCBSSection" onchange="<%= SectionMethods %>"><%= SectionOptions() %></select></td>
</tr>
</table>
<script type="text/javascript">
var _cbsLists = <%= ListsScript() %>;
function _cbsFill() {
    var course = document.getElementById('ddlCBSCourse').value;
    var fill = function (id, rows, first) {
        var sel = document.getElementById(id);
        sel.options.length = 0;
        sel.options.add(new Option(first, '0'));
        for (var i = 0; i < rows.length; i++) {
            if (rows[i][0] == course) sel.options.add(new Option(rows[i][2], rows[i][1]));
        }
    };
    fill('ddlCBSBranch', _cbsLists.branches, '-All-');
    fill('ddlCBSSemester', _cbsLists.semesters, '-Select-');
}
// Selected ids and names: { courseId, branchId, semesterId, sectionId, course, branch, semester, section }.
function CBS_Values() {
    var v = {};
    $.each(['course', 'branch', 'semester', 'section'], function (i, k) {
        var sel = document.getElementById('ddlCBS' + k.charAt(0).toUpperCase() + k.substr(1));
        v[k + 'Id'] = parseInt(sel.value, 10) || 0;
        v[k] = sel.selectedIndex > 0 ? sel.options[sel.selectedIndex].text : '';
    });
    return v;
}
</script>
