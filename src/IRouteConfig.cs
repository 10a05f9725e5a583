/// <summary>
/// Contract for reacting to an escape event, given the RouterAdapter to act on.
/// </summary>
public interface IRouteConfig
{
    void OnEscapeEvent(RouterAdapter routerAdapter);
}
