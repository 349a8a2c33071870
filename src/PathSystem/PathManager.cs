/*
 * Lays path nodes out along a vertical line and moves a viewport transform over them. AddNode
 * gives each node its list index, a y of index times node padding, and a random but repeatable x
 * offset. Setting viewPosition (clamped between the first and last nodes) or viewZoom (which
 * blends the camera distance between its max and min) calls UpdateView. Only while visible,
 * UpdateView places the viewport and drifts its x between the nearest node and its neighbour.
 * Focus and zoom animations tween these properties with DOTween and return promises, and
 * Initialize supplies the viewport that every view update moves.
 */
using UnityEngine;

using RSG;
using DG.Tweening;
using System.Collections.Generic;
using ConfigSystem;

namespace PathSystem
{

public class PathManager : Singleton<PathManager>
{

  public enum VisibilityState { Hidden = 0, Visible = 1 }

  [SerializeField, NotNull] protected GameObject _container;
  [SerializeField, NotNull] protected GameObject _nodesContainer;
  [SerializeField, NotNull] protected Canvas _overlayCanvas;

  protected List<PathNode> _nodes = new List<PathNode>();

  protected float _viewPosition; // This is the distance into the path (the number of nodes up/down you've scrolled)
  protected float _viewZoom; // This will tween from 0 to 1
  protected Transform _viewport; // This is the viewport that will always look at the selected node

  protected float _nodePadding; // This is how much the height of the node. The camera will scroll this distance per node up or down

  protected float _minViewDistance; // Distance away from node when you've fully zoomed in (zoom is at 1)
  protected float _maxViewDistance; // Distance away from node when you've fully zoomed out (zoom is at 0)

  protected float _defaultViewZoom; // The default zoom when on the main menu path
  protected float _focusAnimationDuration;

  protected float _minXOffset;
  protected float _maxXOffset;

  protected float _zoomAnimationDuration;

  /// <summary>
  /// Separate tweens for position and zoom, so focusing and zooming can run together while a new
  /// request of one kind replaces the running one.
  /// </summary>
  protected InBetween.Between _positionTween = new InBetween.Between();
  protected InBetween.Between _zoomTween = new InBetween.Between();

  [AdvancedInspector.Inspect]
  public VisibilityState visibilityState { get; protected set; }

  [AdvancedInspector.Inspect]
  public float viewPosition
  {
    get { return _viewPosition; }
    set
    {
      var firstNode = GetNode(0);
      var lastNode = GetNode(numNodes - 1);

      // Example: with padding 3 and five nodes the range is 0 to 12, so setting 20 stores 12.
      var min = GetViewPositionForNode(firstNode);
      var max = GetViewPositionForNode(lastNode);

      _viewPosition = Mathf.Clamp(value, min, max);
      UpdateView();
    }
  }

  [AdvancedInspector.Inspect]
  public float viewZoom
  {
    get { return _viewZoom; }
    set { _viewZoom = value; UpdateView(); }
  }

  [AdvancedInspector.Inspect]
  public Vector2 viewPositionRange
  {
    get { return new Vector2(GetViewPositionForNode(GetNode(0)), GetViewPositionForNode(GetNode(numNodes - 1))); }
  }

  [AdvancedInspector.Inspect]
  protected float viewDistance
  {
    // Zoom 0 gives the max distance of 50 and zoom 1 the min of 2; the default zoom of 0.75 gives
    // 50 + (2 - 50) * 0.75 = 14.
    get { return Mathf.Lerp(_maxViewDistance, _minViewDistance, viewZoom); }
  }

  public Canvas overlayCanvas { get { return _overlayCanvas; } }

  protected int numNodes { get { return _nodes.Count; } }

  public void Initialize( Transform viewport )
  {
    _viewport = viewport;
    viewPosition = 0.0f;
    viewZoom = _defaultViewZoom;
  }

  public void AddNode( PathNode node )
  {
    node.transform.SetParent(_nodesContainer.transform, false);
    // The index is the node's slot in the list, so GetNode(int), its view position and its y
    // placement all agree. Setting it also notifies the node's overlay.
    node.index = _nodes.Count;
    _nodes.Add(node);

    PositionNode(node);
  }

  public void RemoveAllNodes()
  {
    foreach( var node in _nodes )
    {
      PoolManager.instance.Reclaim(node);
    }
    _nodes.Clear();
  }

  public IPromise SelectNode( PathNode node )
  {
    // The node is selected only after the zoom-in tween finishes and resolves its promise.
    return ZoomInAnimated().Then(() =>
    {
      node.Select();
    });
  }

  public IPromise UnselectNode()
  {
    return ZoomOutAnimated();
  }

  public void FocusNode( PathNode node )
  {
    // Kills any running focus tween first, so it cannot overwrite this immediate jump on a later
    // frame.
    _positionTween.KillAndReset(false);
    viewPosition = GetViewPositionForNode(node);
  }

  public IPromise FocusNodeAnimated( PathNode node )
  {
    var targetPosition = GetViewPositionForNode(node);
    // When the view is already exactly at the target, an already-resolved promise is returned and
    // no tween starts.
    if (viewPosition == targetPosition)
    {
      return Promise.Resolved();
    }

    // The tween reads the raw field but writes through the property, so every step is clamped and
    // redraws the view.
    return _positionTween.KillAndReset()
      .Append(DOTween.To(() => _viewPosition, x => viewPosition = x, targetPosition, _focusAnimationDuration).SetEase(Ease.OutCubic))
      .Promise();
  }

  public IPromise FocusAndSelectNodeAnimated( PathNode node )
  {
    // Focus and zoom-in run in parallel, and the combined promise completes when both have
    // finished.
    return Promise.All(FocusNodeAnimated(node), SelectNode(node));
  }

  public IPromise FocusAndSelectNodeAnimated( string nodeId )
  {
    var node = GetNode(nodeId);
    if (node == null)
    {
      return Promise.Rejected(new System.Exception("Couldn't focus and select node; node wasn't found. Node ID: " + nodeId));
    }

    return FocusAndSelectNodeAnimated(node);
  }

  [AdvancedInspector.Inspect]
  public virtual void Show()
  {
    _container.SetActive(true);
    visibilityState = VisibilityState.Visible;
    // The zoom-out tween starts here, while UpdateView places the viewport at once, now that the
    // state allows it.
    ZoomOutAnimated();
    UpdateView();
  }

  [AdvancedInspector.Inspect]
  public virtual void Hide()
  {
    _container.SetActive(false);
    visibilityState = VisibilityState.Hidden;
    // ResetView moves the viewport to the world origin with no rotation.
    ResetView();
  }

  public int GetIndexOfNode( string nodeId )
  {
    for(int i = 0; i < _nodes.Count; ++i)
    {
      // Linear search by resource id; returns -1 when no node matches.
      if (_nodes[i].resource.id == nodeId)
      {
        return i;
      }
    }

    return -1;
  }

  public PathNode GetNode( string nodeId )
  {
    return _nodes.Find(node => node.resource.id == nodeId);
  }

  public PathNode GetNode( int nodeIndex )
  {
    if (nodeIndex < 0 || nodeIndex >= numNodes)
    {
      return null;
    }

    return _nodes[nodeIndex];
  }

  protected float GetViewPositionForNode( PathNode node )
  {
    // Example: with a padding of 3, node 4 sits at a view position of 12.
    return node.index * _nodePadding;
  }

  protected void PositionNode( PathNode node )
  {
    // Position along a random, but deterministic, X offset across the path
    var state = UnityEngine.Random.state;
    // Seeding with the index gives each node the same x every time it is placed; saving and
    // restoring the global Random state leaves other users' random sequence unchanged.
    UnityEngine.Random.InitState(node.index);
    var xOffset = UnityEngine.Random.Range(_minXOffset, _maxXOffset);
    UnityEngine.Random.state = state;

    node.transform.localPosition = node.transform.localPosition.SetX(xOffset).SetY(GetViewPositionForNode(node));
  }

  protected IPromise ZoomInAnimated()
  {
    var targetZoom = 1.0f;
    return _zoomTween.KillAndReset()
      .Append(DOTween.To(() => viewZoom, x => viewZoom = x, targetZoom, _zoomAnimationDuration).SetEase(Ease.OutExpo))
      .Promise();
  }

  protected IPromise ZoomOutAnimated()
  {
    var targetZoom = _defaultViewZoom;
    return _zoomTween.KillAndReset()
      .Append(DOTween.To(() => viewZoom, x => viewZoom = x, targetZoom, _zoomAnimationDuration).SetEase(Ease.OutExpo))
      .Promise();
  }

  protected void UpdateView()
  {
    if (visibilityState != VisibilityState.Visible)
    {
      return;
    }

    var xOffset = 0.0f;

    // Example: nodes at y 0 and 3 with x 0.4 and -0.2, view at 1: t = 1 / 1.5 ≈ 0.67, the pair
    // average is 0.1, and x = Lerp(0.4, 0.1, 0.67) = 0.2. At the midpoint t is 1 and x equals the
    // average from either side.
    var centerNode = GetNodeClosestToViewport();
    if (centerNode != null)
    {
      var neighborNode = GetNodeClosestToViewport(centerNode);
      if (neighborNode != null)
      {
        var distanceToCenter = GetNodeVerticalDistanceToViewport(centerNode);

        var xCenter = centerNode.transform.localPosition.x;
        var xNeighbor = neighborNode.transform.localPosition.x;
        var xPairAverage = (xCenter + xNeighbor) / 2.0f;
        var verticalPairDistance = Mathf.Abs(centerNode.transform.localPosition.y - neighborNode.transform.localPosition.y);
        var t = distanceToCenter / (verticalPairDistance / 2.0f);

        xOffset = Mathf.Lerp(xCenter, xPairAverage, t);
      }
    }

    // z is set to minus the view distance, so zooming moves the viewport along z while y follows
    // the view position.
    _viewport.localPosition = _viewport.localPosition.SetY(viewPosition).SetX(xOffset).SetZ(-viewDistance);
  }

  protected void ResetView()
  {
    _viewport.position = Vector3.zero;
    _viewport.rotation = Quaternion.identity;
  }

  protected PathNode GetNodeClosestToViewport( PathNode nodeToSkip = null )
  {
    PathNode closestNode = null;
    float minDistance = Mathf.Infinity;
    foreach( var node in _nodes )
    {
      // The node is skipped by reference, so the second search returns the closest node other than
      // the center.
      if (node == nodeToSkip)
      {
        continue;
      }

      var distance = GetNodeVerticalDistanceToViewport(node);
      if (distance < minDistance)
      {
        closestNode = node;
        minDistance = distance;
      }
    }

    return closestNode;
  }

  protected float GetNodeVerticalDistanceToViewport( PathNode node )
  {
    return Mathf.Abs(node.transform.localPosition.y - viewPosition);
  }

  protected override void AwakeBehavior()
  {
    base.AwakeBehavior();
    ApplyConfig();
  }

  protected override void ApplyConfig()
  {
    base.ApplyConfig();
    _nodePadding = ConfigManager.instance.Float("path.nodePadding", 3.0f);
    _minViewDistance = ConfigManager.instance.Float("path.minViewDistance", 2.0f);
    _maxViewDistance = ConfigManager.instance.Float("path.maxViewDistance", 50.0f);
    _defaultViewZoom = ConfigManager.instance.Float("path.defaultViewZoom", 0.75f);
    _focusAnimationDuration = ConfigManager.instance.Float("path.focusAnimationDuration", 0.75f);
    _minXOffset = ConfigManager.instance.Float("path.minXOffset", -0.5f);
    _maxXOffset = ConfigManager.instance.Float("path.maxXOffset", 0.5f);
    _zoomAnimationDuration = ConfigManager.instance.Float("path.zoomAnimationDuration", 0.75f);
  }

}

}
