/*
 * Keeps one static back stack of named UI routes, with index 0 as the route on top, and shows or
 * hides their game objects as routes are pushed and popped. Init must run first, since every other
 * method reads the routes table and stack it sets. Pushing a page hides the routes above it and
 * the nearest page beneath, while pushing a dialog leaves them visible; popping a page shows them
 * again. GetAnimatedRoutesOnPush and GetAnimatedRoutesOnPop compute the same show and hide sets
 * without acting, so a caller can animate them and then commit the stack change through the
 * AnimatedRoute methods. Each stack change also updates the global paused flag from the top
 * route's tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public static class Router
{
    static string  defaultRoute;
    /// <summary>
    /// Name pushed when the last route is popped; an empty string makes Pop quit the application
    /// instead.
    /// </summary>
    static string  exitRoute;
    static Dictionary<string, Route> routes = new Dictionary<string, Route>();
    /// <summary>
    /// Index 0 is the current route; new routes are inserted at the front, so lower indices are
    /// more recent.
    /// </summary>
    static List<Route> backStack = new List<Route>();
            
    /// <summary>
    /// Replaces any earlier registration and resets the stack to just the default route, shown at
    /// once; throws if defaultRoute is not a key in routes.
    /// </summary>
    public static void Init ( Dictionary<string, Route> routes, string defaultRoute, string exitRoute ){
        Router.routes = routes;
        Router.defaultRoute = defaultRoute;
        Router.exitRoute = exitRoute;
        backStack.Clear ( );
        Route route = routes[defaultRoute];
        // Inserting also sets the paused flag from the default route's tag.
        backStackInsert(route);
        Show (route);
    }
    public static void Show ( Route route ){
        route.uiObject.SetActive(true);
        if(route.OnShow!=null) route.OnShow();
    }

    public static void Hide (Route route){
        route.uiObject.SetActive(false);
        if(route.OnHide!=null) route.OnHide();
    }
    
	/// <summary>
	/// Returns the pushed route, or null when the name is unknown or that route is already on top.
	/// </summary>
	public static Route Push ( string name ){
        if(routes.ContainsKey(name))
        {
            Route route = routes[name];
            // Pushing the route that is already current is refused, so it never appears twice in a
            // row on the stack.
            if(backStack[0] == route){
                Debug.Log("Duplicate push!!!");
                return null;
            }
            // Marking the route as unanimated makes RouterAdapter.Pop remove it later without a
            // slide.
            route.animationMode = ANIM_MODE.NONE;
            // Only a page covers what is beneath it: walking from the top, each active route is
            // hidden up to and including the first page. Example: stack [DialogA, PageB, PageC]
            // and pushing PageD hides DialogA and PageB, stops at PageB and leaves PageC
            // untouched; the stack becomes [PageD, DialogA, PageB, PageC].
            if(route.type == RouteType.Page && backStack.Count >0)
            {
                for(int i=0; i<backStack.Count; i++)
                {
                    Route toHide = backStack[i];
                    if (toHide.uiObject.activeSelf)
                    {
                        Hide(toHide);
                    }
                    if(toHide.type == RouteType.Page)
                    {
                        break;
                    }
                }
            }
            // The stack and paused flag change before Show, so OnShow already sees the new top.
            backStackInsert ( route );
            Show ( route );
            return route;
        }
        Debug.LogError("Route " + name + " not found");
        return null;
    }

    /// <summary>
    /// Adds the route to the top of the stack without showing it or hiding anything beneath, and
    /// without the duplicate check Push makes.
    /// </summary>
    public static Route PushSilent ( string name ){
        if(routes.ContainsKey(name))
        {
            Route route = routes[name];
            route.animationMode = ANIM_MODE.NONE;
            backStackInsert ( route );
            return route;
        }
        Debug.LogError("Route " + name + " not found");
        return null;
    }

    private static void backStackInsert(Route route)
    {
        backStack.Insert ( 0, route);
        checkPauseGame();
    }

    /// <summary>
    /// List.Remove takes the first match from the top, which need not be index 0.
    /// </summary>
    private static void backStackRemove(Route currentRoute)
    {
        backStack.Remove(currentRoute);
        checkPauseGame();
    }

    /// <summary>
    /// Sets StaticVariables.paused from whether the top route's object is tagged "Pause"; with an
    /// empty stack the flag is left as it was.
    /// </summary>
    private static void checkPauseGame()
    {
        if(backStack.Count > 0)
        {
            Route currentRoute = backStack[0];
            if(currentRoute.uiObject.tag == "Pause"){
                Debug.Log("Pause");
                StaticVariables.paused = true;
            }
            else
            {
                Debug.Log("Unpause");
                StaticVariables.paused = false;
            }
        }
    }

    /// <summary>
    /// Goes through Push, so the exit route is refused when it is already on top.
    /// </summary>
    public static void PushExit ( ) {
        Push ( exitRoute );
    }

    /// <summary>
    /// Hides like Push, then clears the whole stack so the route becomes the only entry; routes
    /// deeper than the first page keep whatever active state they had. There is no duplicate check
    /// here.
    /// </summary>
    public static Route PushFirst ( string name ) {
        if (routes.ContainsKey(name))
        {
            Route route = routes[name];
            route.animationMode = ANIM_MODE.NONE;
            if (route.type == RouteType.Page && backStack.Count > 0)
            {
                for (int i = 0; i < backStack.Count; i++)
                {
                    Route toHide = backStack[i];
                    if (toHide.uiObject.activeSelf)
                    {
                        Hide(toHide);
                    }
                    if (toHide.type == RouteType.Page)
                    {
                        break;
                    }
                }
            }
            backStack.Clear ( );
            backStackInsert ( route );
            Show ( route );
            return route;
        }
        Debug.LogError("Route " + name + " not found");
        return null;
    }

    /// <summary>
    /// Returns null instead of throwing for an unknown name.
    /// </summary>
    public static Route GetRouteWithName(string name)
    {
        if(routes.ContainsKey(name))
            return routes[name];
        return null;
    }

    /// <summary>
    /// Null when the stack is empty.
    /// </summary>
    public static Route GetCurrentRoute() {
        if (backStack.Count > 0) {
            return backStack[0];
        }
        return null;
    }

    /// <summary>
    /// From dialog to page
    /// page/dialog?
    ///   dialog -- page
    ///   page -- page
    /// </summary>
    public static void Pop ( ) {
        // With two or more routes the top is removed; with one, the exit route is pushed or the
        // application quits, so the last route is never popped.
        int size = backStack.Count;
        if ( size > 1 ) {
            Route currentRoute = backStack[0];
            // Reverses Push's hiding: routes below a page are shown again up to and including the
            // next page. Example: [PageD, DialogA, PageB] shows DialogA and PageB, then PageD is
            // removed and hidden. A dialog on top is only removed, since nothing beneath it was
            // hidden.
            if(currentRoute.type == RouteType.Page)
            {
                for(int i=1; i<backStack.Count; i++)
                {
                    Route toShow = backStack[i];
                    if(!toShow.uiObject.activeSelf)
                    {
                        Show(toShow);
                    }
                    if(toShow.type == RouteType.Page)
                    {
                        break;
                    }
                }
            }
            // The stack is updated before Hide, so OnHide and the paused flag already see the
            // revealed route as current.
            backStackRemove(currentRoute);
            Hide ( currentRoute );
        }
        else if ( size == 1 ) {
            if ( exitRoute.Length > 0 ) {
                Push ( exitRoute );
            }
            else {
                Application.Quit ( );
            }
        }
        else {
            Debug.LogError ( "Router's back stack is empty" );
        }
    }

    /// <summary>
    /// True only when that route is on top and another lies beneath, so a toggle never pops the
    /// last route.
    /// </summary>
    public static bool isTogglePop( string name ) {
        return backStack.Count > 1 && backStack[0].name == name;
    }

    /// <summary>
    /// When only one route is stacked, Pop pushes the exit route instead, and the named route then
    /// lands above it.
    /// </summary>
    public static void PopPush(string name)
    {
        Pop();
        Push(name);
    }

    /// <summary>
    /// Computes what Push would hide without hiding anything or touching the stack: Outgoing holds
    /// the active routes down to the first page when a page is pushed and stays empty for a dialog,
    /// and Incoming holds only the pushed route. Returns null for an unknown name; unlike Push it
    /// makes no duplicate check.
    /// </summary>
    public static AnimatedRoutes GetAnimatedRoutesOnPush(string name ) {
        if (routes.ContainsKey(name))
        {
            List<Route> outgoing = new List<Route>();
            Route pushingRoute = routes[name];
            if (pushingRoute.type == RouteType.Page && backStack.Count > 0)
            {
                for (int i = 0; i < backStack.Count; i++)
                {
                    Route toHide = backStack[i];
                    if (toHide.uiObject.activeSelf)
                    {
                        outgoing.Add(toHide);
                    }
                    if (toHide.type == RouteType.Page)
                    {
                        break;
                    }
                }
            }
            List<Route> incoming = new List<Route>();
            incoming.Add(pushingRoute);
            return new AnimatedRoutes(incoming, outgoing);
        }
        return null;
    }

    /// <summary>
    /// Commits an animated push by inserting inRoute; showing and hiding are left to the caller.
    /// </summary>
    public static void PushAnimatedRoute(Route inRoute, Route outRoute)
    {
        backStackInsert(inRoute);
    }

    /// <summary>
    /// Commits an animated first push: the stack ends up holding only inRoute.
    /// </summary>
    public static void PushFirstAnimatedRoute(Route inRoute, Route outRoute = null)
    {
        backStack.Clear();
        backStackInsert(inRoute);
    }

    /// <summary>
    /// Commits an animated pop by removing outRoute; a null outRoute is handled like popping the
    /// last route.
    /// </summary>
    public static void PopAnimatedRoute(Route inRoute, Route outRoute)
    {
        if (outRoute != null)
            backStackRemove(outRoute);
        else
        {
            if (exitRoute.Length > 0)
                Push(exitRoute);
            else
                Application.Quit();
        }
    }

    /// <summary>
    /// Mirrors Pop without acting: Incoming lists the inactive routes a popped page would reveal,
    /// Outgoing holds the current route. One route gives both lists as null, the signal for the
    /// exit case; an empty stack gives null.
    /// </summary>
    public static AnimatedRoutes GetAnimatedRoutesOnPop()
    {
        int size = backStack.Count;
        if (size > 1)
        {
            List<Route> incoming = new List<Route>();
            Route currentRoute = backStack[0];
            if (currentRoute.type == RouteType.Page)
            {
                for (int i = 1; i < backStack.Count; i++)
                {
                    Route toShow = backStack[i];
                    if (!toShow.uiObject.activeSelf)
                    {
                        incoming.Add(toShow);
                    }
                    if (toShow.type == RouteType.Page)
                    {
                        break;
                    }
                }
            }
            List<Route> outgoing = new List<Route>();
            outgoing.Add(currentRoute);
            return new AnimatedRoutes(incoming, outgoing);
        }
        else if (size == 1)
            return new AnimatedRoutes(null, null);
        return null;
    }
}

/// <summary>
/// Pairs the routes sliding into view with those sliding out; GetAnimatedRoutesOnPop uses null on
/// both sides for the single-route case.
/// </summary>
public class AnimatedRoutes
{
    public AnimatedRoutes(List<Route> incoming, List<Route> outgoing)
    {
        Incoming = incoming;
        Outgoing = outgoing;
    }
    public List<Route> Incoming { get; set; }
    public List<Route> Outgoing { get; set; }
}
