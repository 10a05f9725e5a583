/*
 * Builds the router's route table from the children of two container objects at startup and
 * forwards UI requests to the static Router, adding a slide animation when a route asks for one.
 * An animated push or pop first asks Router which routes would enter and leave, stores the stack
 * change as a callback, and sets flags that Update reads on the next frame. Update then offsets
 * the entering routes off screen, slides both sets frame by frame, and at the end hides the
 * leaving routes, restores their positions and runs the callback. Input is disabled while a slide
 * runs, and Escape goes to the current route's IRouteConfig when it has one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class RouterAdapter : MonoBehaviour
{
	[Tooltip("Pages should be in this game object")]
	public GameObject pages;

	[Tooltip("Dialogs should be in this game object")]
	public GameObject dialogs;

	[Tooltip("Default page game object")]
	public GameObject defaulRoute;

	[Tooltip("Exit page/dialog game object name")]
	public GameObject exitRoute;
    /// <summary>
    /// Its size and scale set how far routes slide.
    /// </summary>
    public RectTransform canvasRectTransform;

    /// <summary>
    /// Raised after a slide whose stack change has run.
    /// </summary>
    public UnityAction OnAnimationEndEvent;

    private ANIM_MODE AnimMode;
    /// <summary>
    /// Duration in seconds of the current slide.
    /// </summary>
    private float AnimTime;
    /// <summary>
    /// Units per second, derived from distance over AnimTime.
    /// </summary>
    private float AnimSpeed;
    /// <summary>
    /// Routes of the slide in progress, set by the push and pop methods before the flags are
    /// raised.
    /// </summary>
    private AnimatedRoutes animatedRoutes;
    private bool isAnimated;
    /// <summary>
    /// Unit vector the routes move along.
    /// </summary>
    private Vector2 direction;
    /// <summary>
    /// Distance still to cover; it starts at the full slide distance and reaches zero at the end.
    /// </summary>
    private float progress;
    /// <summary>
    /// Set when a slide is requested and cleared by Update after startAnimation, so setup runs on
    /// the next frame.
    /// </summary>
    private bool isAnimationStart;
    /// <summary>
    /// Set on the frame the distance runs out; endAnimation then runs on the following frame.
    /// </summary>
    private bool isAnimationEnd;
    private float screen_width;
    private float screen_height;

    private delegate void EndAnimationHandler(Route inRoute, Route outRoute);

    /// <summary>
    /// Stack change to apply when the slide ends; cleared after it runs.
    /// </summary>
    private EndAnimationHandler onEndAnimation;

    /// <summary>
    /// Runs in Awake so the router holds its routes and default page before any Start method uses
    /// it. Pages are loaded before dialogs, so a dialog named like a page is rejected.
    /// </summary>
    private void Awake ( )
    {
        Dictionary<string, Route> routes = new Dictionary<string, Route>();
        Load(routes, pages.transform, RouteType.Page);
        Load(routes, dialogs.transform, RouteType.Dialog);
        Router.Init(	routes,
            defaulRoute.name,
            exitRoute != null ? exitRoute.name : string.Empty);
    }

    public void Start()
    {
        this.isAnimated = false;
        this.isAnimationStart = false;
        this.isAnimationEnd = false;
    }

    /// <summary>
    /// Example: a canvas 800 units wide at scale 1 gives a horizontal distance of 960. Each
    /// incoming route is activated and shifted the full distance against the direction, so sliding
    /// it along the direction returns it to its place. Speed is distance over duration: 960 over
    /// 0.3 s is 3200 units per second.
    /// </summary>
    private void startAnimation()
    {
        screen_width = canvasRectTransform.rect.width * canvasRectTransform.localScale.x * 1.2f;
        screen_height = canvasRectTransform.rect.height * canvasRectTransform.localScale.y;

        switch (this.AnimMode)
        {
            case ANIM_MODE.LEFT:
                direction = new Vector2(-1, 0);
                progress = screen_width;
                break;
            case ANIM_MODE.RIGHT:
                direction = new Vector2(1, 0);
                progress = screen_width;
                break;
            case ANIM_MODE.UP:
                direction = new Vector2(0, 1);
                progress = screen_height;
                break;
            // DOWN and NONE both land here and slide downwards.
            default:
                direction = new Vector2(0, -1);
                progress = screen_height;
                break;
        }

        List<Route> incoming = this.animatedRoutes.Incoming;
        for (int i = 0; i < incoming.Count; i++)
        {
            Route route = incoming[i];
            if (!route.uiObject.activeSelf)
                Router.Show(route);
            route.uiObject.GetComponent<RectTransform>().Translate(new Vector3(
                -screen_width * direction.x,
                -screen_height * direction.y,
                0f));
        }
        AnimSpeed = progress / AnimTime;
    }

    /// <summary>
    /// Gives the reverse direction, so a route slid in from one side slides back the other way when
    /// popped; NONE stays NONE.
    /// </summary>
    private ANIM_MODE getOppositeMode(ANIM_MODE mode)
    {
        switch (mode)
        {
            case ANIM_MODE.LEFT:
                return ANIM_MODE.RIGHT;
            case ANIM_MODE.RIGHT:
                return ANIM_MODE.LEFT;
            case ANIM_MODE.UP:
                return ANIM_MODE.DOWN;
            case ANIM_MODE.DOWN:
                return ANIM_MODE.UP;
            default:
                return ANIM_MODE.NONE;
        }
    }

	/// <summary>
	/// Escape goes first to the current route's IRouteConfig; with none, a slide in progress is
	/// finished at once and the stack popped without animation, otherwise the adapter's own Pop
	/// runs.
	/// </summary>
	private void Update ( ) {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Route currentRoute = Router.GetCurrentRoute();
			if(currentRoute!=null && currentRoute.uiObject!=null && currentRoute.uiObject.GetComponent<IRouteConfig>()!=null)
			{
				IRouteConfig routeConfig = currentRoute.uiObject.GetComponent<IRouteConfig>();
				routeConfig.OnEscapeEvent(this);
			}
			else if ( isAnimated ) {
                stopAnimation();
                Router.Pop();
            }
			else 
			{
				Pop();
			}
		}
        // Setup and the first step share a frame; endAnimation runs on the frame after the
        // distance reaches zero.
        if (isAnimated)
        {
            if (isAnimationStart)
            {
                startAnimation();
                this.isAnimationStart = false;
                UIDisableInput.Enable(false);
            }
            if (isAnimationEnd)
            {
                endAnimation();
            }
            else
            {
                progress -= AnimSpeed * Time.deltaTime;
                Vector3 movement = new Vector3(AnimSpeed * direction.x, AnimSpeed * direction.y, 0f);
                // On overshoot, extra is negative and shrinks this frame's speed to cover exactly
                // the remaining distance. Example: speed 3200, 50 units left and a 0.02 s frame
                // give progress -14, extra -700, and a step of 2500 × 0.02 = 50.
                if (progress < 0)
                {
                    float extra = progress / Time.deltaTime;
                    movement = new Vector3((AnimSpeed + extra) * direction.x, (AnimSpeed + extra) * direction.y, 0f);
                    progress = 0;
                    this.isAnimationEnd = true;
                }
                movement *= Time.deltaTime;
                moveAnimatedObjects(movement);
            }
        }
	}

    /// <summary>
    /// Outgoing routes, now a full distance along the direction, are moved back and hidden, so they
    /// sit at their own place when shown again; incoming routes have already returned to theirs.
    /// </summary>
    private void endAnimation()
    {
        this.isAnimated = false;
        this.isAnimationEnd = false;
        List<Route> outgoing = this.animatedRoutes.Outgoing;
        for (int i = 0; i < outgoing.Count; i++)
        {
            Route route = outgoing[i];
            route.uiObject.GetComponent<RectTransform>().Translate(new Vector3(
                -screen_width * direction.x,
                -screen_height * direction.y,
                0f));
            if (route.uiObject.activeSelf)
                Router.Hide(route);
        }

        if (this.onEndAnimation != null)
        {
            Route inRoute = this.animatedRoutes.Incoming.Count>0 ? this.animatedRoutes.Incoming[0] : null;
            Route outRoute = this.animatedRoutes.Outgoing.Count>0 ? this.animatedRoutes.Outgoing[0] : null;
            // The incoming route stores the reverse mode and the same time, which Pop later uses
            // to slide it back out.
            if (inRoute != null)
            {
                inRoute.animationMode = this.getOppositeMode(this.AnimMode);
                inRoute.animationTime = this.AnimTime;
            }
            if(onEndAnimation!=null)
                this.onEndAnimation(inRoute, outRoute);
            this.onEndAnimation = null;
            UIDisableInput.Enable(true);
            if (OnAnimationEndEvent != null)
                OnAnimationEndEvent();
        }
    }

    /// <summary>
    /// Moves the routes by the whole remaining distance in one step and ends the slide, so Escape
    /// never leaves routes part-way.
    /// </summary>
    private void stopAnimation()
    {
        if (isAnimated)
        {
            Vector3 movement = new Vector3(progress * direction.x, progress * direction.y, 0f);
            moveAnimatedObjects(movement);
            progress = 0;
            this.isAnimationEnd = true;
            endAnimation();
        }
    }

    /// <summary>
    /// Both sets move by the same step, so the leaving routes slide off as the entering ones slide
    /// in.
    /// </summary>
    private void moveAnimatedObjects(Vector3 movement)
    {
        foreach (Route route in this.animatedRoutes.Outgoing)
        {
            route.uiObject.GetComponent<RectTransform>().Translate(movement);
        }
        foreach (Route route in this.animatedRoutes.Incoming)
        {
            route.uiObject.GetComponent<RectTransform>().Translate(movement);
        }
    }

    /// <summary>
    /// Each child becomes a route keyed by its name; a repeated name is logged and skipped, keeping
    /// the first. Children are deactivated so only the route Init shows is visible.
    /// </summary>
    void Load ( Dictionary<string, Route> routes, Transform container, RouteType type ){
        foreach(Transform child in container) {
            if(routes.ContainsKey(child.name))
            {
                Debug.LogError("Route " + child.name + " already exists");
                continue;
            }
            if(child.gameObject.activeSelf)
                child.gameObject.SetActive(false);

            routes.Add ( child.name,
                         new Route { name = child.name, type = type, uiObject = child.gameObject } );
        }
    }

    
    /// <summary>
    /// Without AnimationParameters, or with mode NONE, the handler's OnFirstOpenEvent runs and
    /// Router.Push acts at once; otherwise the parameters' AnimSpeed value is passed on as the
    /// slide's duration.
    /// </summary>
    public void Push ( GameObject uiObject ){
        IRouteHandler handler = uiObject.GetComponent<IRouteHandler>();
        AnimationParameters parameters = uiObject.GetComponent<AnimationParameters>();
        if (parameters == null || parameters.AnimMode == ANIM_MODE.NONE)
        {
            if (handler != null)
                handler.OnFirstOpenEvent();
            Router.Push(uiObject.transform.name);
        }
        else
        {
            PushAnimated(uiObject, parameters.AnimMode, parameters.AnimSpeed);
        }
    }

    public GameObject GetPageOrDialogWithName(string name)
    {
        Route route = Router.GetRouteWithName(name);
        if (route != null)
            return route.uiObject;
        return null;
    }

    public void PushFirst(GameObject uiObject)
    {
        Router.PushFirst(uiObject.transform.name);
    }

    /// <summary>
    /// Slides up over a fixed 0.3 seconds; when the slide ends the stack is cleared down to the
    /// pushed route.
    /// </summary>
    public void PushFirstAnimated(GameObject uiObject)
    {
        IRouteHandler handler = uiObject.GetComponent<IRouteHandler>();
        if (handler != null)
            handler.OnFirstOpenEvent();
        // An unknown name gives null and only an error is logged; OnFirstOpenEvent has already run
        // by then.
        this.animatedRoutes = Router.GetAnimatedRoutesOnPush(uiObject.transform.name);
        if(animatedRoutes != null)
        {
            if (animatedRoutes.Outgoing != null)
            {
                this.setAnimationParameters(ANIM_MODE.UP, 0.3f);
                onEndAnimation = new EndAnimationHandler(Router.PushFirstAnimatedRoute);
                this.setStartAnimation();
            }
        }
        else
        {
            Debug.LogError("Somesing wrong with backstack");
        }
    }

    /// <summary>
    /// The stack change waits for the slide's end, when PushAnimatedRoute inserts the incoming
    /// route.
    /// </summary>
    public void PushAnimated(GameObject uiObject, ANIM_MODE animationMode, float animationTime )
    {        
        IRouteHandler handler = uiObject.GetComponent<IRouteHandler>();
        if (handler != null)
            handler.OnFirstOpenEvent();
        this.animatedRoutes = Router.GetAnimatedRoutesOnPush(uiObject.transform.name);
        if (animatedRoutes != null)
        {
            if (animatedRoutes.Outgoing != null)
            {
                this.setAnimationParameters(animationMode, animationTime);
                onEndAnimation = new EndAnimationHandler(Router.PushAnimatedRoute);
                this.setStartAnimation();
            }
            else
            {
                Router.PushAnimatedRoute(null, null);
            }
        }
        else
        {
            Debug.LogError("Somesing wrong with backstack");
        }
    }

    public void PushSilent(GameObject uiObject )
    {
        Router.PushSilent(uiObject.transform.name);
    }
			
    /// <summary>
    /// Pops through Router without any slide, even when the current route has an animation mode.
    /// </summary>
    public void PopSilent(){
        Route currentRoute = Router.GetCurrentRoute();
        if(currentRoute == null)
        {
            Debug.LogError("Router's back stack is empty");
            return;
        }
        Router.Pop();
    }

    /// <summary>
    /// Routes marked NONE pop at once. For others, a single stacked route leads to the exit route
    /// being pushed; otherwise the current route slides out in the mode and time it stored when it
    /// slid in, and PopAnimatedRoute removes it at the end.
    /// </summary>
    public void Pop ( ){
        Route currentRoute = Router.GetCurrentRoute();
        if(currentRoute == null)
        {
            Debug.LogError ( "Router's back stack is empty" );
            return;
        }
        if (currentRoute.animationMode == ANIM_MODE.NONE)
            Router.Pop();
        else
        {
            this.animatedRoutes = Router.GetAnimatedRoutesOnPop();
            if (animatedRoutes != null)
            {
                if (animatedRoutes.Incoming == null && animatedRoutes.Outgoing == null)
                    Router.PushExit();
                else
                {
                    this.setAnimationParameters(currentRoute.animationMode, currentRoute.animationTime);
                    onEndAnimation = new EndAnimationHandler(Router.PopAnimatedRoute);
                    this.setStartAnimation();
                }
            }
            else
            {
                Debug.LogError("Somesing wrong with backstack");
            }
        }
    }

    void setAnimationParameters(ANIM_MODE animMode, float animTime)
    {
        this.AnimMode = animMode;
        this.AnimTime = animTime;
    }

    /// <summary>
    /// Only raises flags; the slide begins on the next Update.
    /// </summary>
    void setStartAnimation()
    {
        this.isAnimated = true;
        this.isAnimationStart = true;
        this.isAnimationEnd = false;
    }

    /// <summary>
    /// Pops when this route is on top with another beneath, otherwise pushes it.
    /// </summary>
    public void Toggle ( GameObject uiObject ){
        if ( Router.isTogglePop ( uiObject.transform.name ) ) {
            Pop ( );
        }
        else{
            Push ( uiObject );
        }
    }

    /// <summary>
    /// Goes straight to Router, with no handler call or animation.
    /// </summary>
    public void PopPush ( GameObject uiObject ){
        Router.PopPush ( uiObject.transform.name );
    }

	public void Exit ( ) {
		Application.Quit ( );
	}
}
