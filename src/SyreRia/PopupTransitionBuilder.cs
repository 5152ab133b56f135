/*
 * At Awake, turns the move, scale and alpha settings from the inspector into transition components
 * on this object. It hands them to the TransitionGroup in move, scale, alpha order and then
 * destroys itself. Each transition is created with oneTime and runOnStart set to false. The alpha
 * path also makes sure a CanvasGroup exists and sets its alpha to AlphaFrom.
 */
using SyreRia;
using System.Collections.Generic;
using UnityEngine;
 
namespace SyreRia
{
[RequireComponent(typeof(TransitionGroup))]
public class PopupTransitionBuilder : MonoBehaviour
{
    [SerializeField]
    private TransitionGroup transitionGroup;
 
    [Header("Move Setup")]
    public bool Move;
    public float MoveTime;
    public float MoveDelay;
    public Vector2 MoveFrom;
    public Vector2 MoveTo;
    public EaseType MoveEaseType;
 
    [Header("Scale Setup")]
    public bool Scale;
    public float ScaleTime;
    public float ScaleDelay;
    public Vector2 ScaleFrom;
    public Vector2 ScaleTo;
    public EaseType ScaleEaseType;
 
    [Header("Alpha Setup")]
    public bool Alpha;
 
    public float AlphaTime;
    public float AlphaDelay;
    public float AlphaFrom;
    public float AlphaTo;
    public EaseType AlphaEaseType;
 
    private void Awake()
    {
        // The serialized reference may be left empty, and RequireComponent ensures a
        // TransitionGroup exists to fall back on.
        if (transitionGroup == null)
        {
            transitionGroup = GetComponent<TransitionGroup>();
        }
 
        // With all three flags off, the group receives an empty array.
        var transitions = new List<BaseTween>();
 
        if(Move)
        {
            transitions.Add(buildMoveTransition());
        }
 
        if(Scale)
        {
            transitions.Add(buildScaleTransition());
        }
 
        if(Alpha)
        {
            transitions.Add(buildAlphaTransition());
        }
 
        transitionGroup.transitions = transitions.ToArray();
        
        // Only this builder component is removed; the added transitions and the group stay on the
        // object.
        Destroy(this);
    }
 
    private TransitionMove buildMoveTransition()
    {
        TransitionMove move = gameObject.AddComponent<TransitionMove>();
        move.oneTime = false;
        move.runOnStart = false;
        move.from = MoveFrom;
        move.to = MoveTo;
        move.easing = MoveEaseType;
        move.duration = MoveTime;
        move.delay = MoveDelay;
 
        return move;
    }
 
    private TransitionScale buildScaleTransition()
    {
        TransitionScale scale = gameObject.AddComponent<TransitionScale>();
        scale.oneTime = false;
        scale.runOnStart = false;
        scale.from = ScaleFrom;
        scale.to = ScaleTo;
        scale.easing = ScaleEaseType;
        scale.duration = ScaleTime;
        scale.delay = ScaleDelay;
 
        return scale;
    }
 
    private TransitionAlpha buildAlphaTransition()
    {
        // An existing CanvasGroup is reused, and a new one is added only when none is present.
        var canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
 
        TransitionAlpha alpha = gameObject.AddComponent<TransitionAlpha>();
        alpha.oneTime = false;
        alpha.runOnStart = false;
        alpha.from = AlphaFrom;
        alpha.to = AlphaTo;
        alpha.easing = AlphaEaseType;
        alpha.duration = AlphaTime;
        alpha.delay = AlphaDelay;
 
        // The start alpha is applied right away, so with AlphaFrom 0 the popup stays invisible
        // until the transition plays.
        canvasGroup.alpha = AlphaFrom;
 
        return alpha;
    }
}
}
