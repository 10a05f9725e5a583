/*
 * Interface whose implementers receive OnFirstOpenEvent, which takes no arguments and returns
 * nothing.
 */
using UnityEngine.EventSystems;

public interface IRouteHandler{
    void OnFirstOpenEvent();
}
