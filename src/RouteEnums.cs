using UnityEngine;

/// <summary>
/// Transition direction for a route, with NONE for no direction.
/// </summary>
public enum ANIM_MODE { NONE, LEFT, RIGHT, UP, DOWN };

public enum OnType { OnClick, OnMouseOver, OnMouseOut, OnEnable, OnDisable }; // Используется для указания того, по какому событию активируется ссылка
