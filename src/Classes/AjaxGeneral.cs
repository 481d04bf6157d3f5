// Shared Ajax class, registered by libreports and libfinesreceipt; it has no methods.
public class AjaxGeneral
{
}
