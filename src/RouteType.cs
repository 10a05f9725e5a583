/// <summary>
/// Byte-sized enum telling a route shown as a Page from a Dialog.
/// </summary>
public enum RouteType : byte
{
    Page,
    Dialog
}
