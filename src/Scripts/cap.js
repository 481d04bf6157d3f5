// Shared client functions that the pages' server output calls.

// Resizes the ERP's iframe holding the page to the content; does nothing outside a frame.
function ResizeIFrame() {
    if (window.frameElement) {
        window.frameElement.style.height = document.body.scrollHeight + 'px';
    }
}

// Text (a title, a name) as HTML, for the tables the pages' scripts build.
function HtmlText(text) {
    return $('<div/>').text(text).html();
}

// Sends the HTML of a container to the browser as an Excel-readable file.
function ExportToExcel(btn, id) {
    var html = '<html><head><meta charset="utf-8"/></head><body>' + document.getElementById(id).innerHTML + '</body></html>';
    var link = document.createElement('a');
    link.href = URL.createObjectURL(new Blob([html], { type: 'application/vnd.ms-excel' }));
    link.download = id + '.xls';
    document.body.appendChild(link);
    link.click();
    document.body.removeChild(link);
}

// Date picker for a text box holding dd/MM/yyyy: the browser's own calendar writes into it.
function OnDatePickerClick(id) {
    var box = document.getElementById(id) || $("[id$='" + id + "']")[0];
    var picker = document.createElement('input');
    picker.type = 'date';
    picker.style.position = 'absolute';
    picker.style.opacity = 0;
    box.parentNode.insertBefore(picker, box.nextSibling);
    picker.addEventListener('change', function () {
        var p = picker.value.split('-');
        if (p.length == 3) {
            box.value = p[2] + '/' + p[1] + '/' + p[0];
        }
        picker.parentNode.removeChild(picker);
    });
    if (picker.showPicker) {
        picker.showPicker();
    } else {
        picker.focus();
    }
}

$(document).on('click', 'input.datePicker', function () {
    if (this.id) {
        OnDatePickerClick(this.id);
    }
});
