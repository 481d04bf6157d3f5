// Shared Ajax methods, registered by libreports and libfinesreceipt; none is called yet.
public class AjaxGeneral
{
}
