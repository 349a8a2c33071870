/*
 * Drives the map view over a tree of MapNodes with one node selected at a time. On each change the
 * view glides from the previously selected node to the new one while zoom eases back to 0.
 * SelectNode changes selection state at once, while the animated variants run a DOTween sequence
 * on _viewTweenPosition and zoom. UpdateView reads both values every LateUpdate to place the view
 * and the viewport. Initialize must run first, since it supplies the root node and the viewport
 * that UpdateView and ResetView use. Zooming fully out or pressing back moves selection to the
 * parent node.
 */
using System;
using AdvancedInspector;
using DG.Tweening;
using FootageSystem;
using InBetween;
using RSG;
using UnityEngine;
using UserInterface_Old;

namespace MapSystem
{
    public class MapManager : Singleton<MapManager>
    {
        public enum VisibilityState
        {
            Hidden, Visible
        }

        public delegate void Hidden();
        public delegate void Shown();
        [SerializeField, NotNull]
        protected UIIconButton _backButton;
        [SerializeField, NotNull]
        protected GameObject _container;
        [SerializeField, NotNull]
        protected MapInput _input;
        [SerializeField, NotNull]
        protected GameObject _map;
        [SerializeField, NotNull]
        protected Canvas _overlayCanvas;
        [SerializeField, NotNull]
        protected Canvas _uiCanvas;
        [SerializeField, NotNull]
        protected GameObject _viewOuter;
        [SerializeField, NotNull]
        protected GameObject _viewInner;
        [SerializeField, NotNull]
        protected GameObject _viewContaner;
        protected Transform _viewport;

        /// <summary>
        /// Holds the selection animation; while it plays, animated selection requests resolve at
        /// once and change nothing.
        /// </summary>
        protected Between _viewTween = new Between();
        /// <summary>
        /// Runs from 0 to 1 during a selection animation and blends every value taken from
        /// prevSelectedNode and selectedNode.
        /// </summary>
        protected float _viewTweenPosition;

        [Inspect]
        public Quaternion rotation
        {
            get { return _viewInner.transform.rotation;}
            set { _viewInner.transform.rotation = value; }
        }

        protected float _zoom;
        [Inspect]
        public float zoom
        {
            get { return _zoom; }
            set
            {
                // Zoom is kept within -1 to 1, with negative values zooming out. Reaching -1 calls
                // SelectParentNode without waiting on its promise.
                _zoom = Mathf.Clamp(value, -1, 1);

                if (value <= -1)
                {
                    SelectParentNode();
                }
            }
        }

        protected float _baseViewSize;
        protected float _maxZoomInScale;
        protected float _maxZoomOutScale;
        protected float _selectNodeAnimationDuration;
        protected float _zoomCurveScale;
        
        [Inspect]
        protected float viewSize
        {
            get
            {
                // Logistic curve on the absolute zoom. With the default scale 10, zoom 0 gives
                // about 0.007, zoom 0.5 gives 0.5, and zoom ±1 gives about 0.993.
                var percentage = 1 / (1 + Mathf.Exp(-_zoomCurveScale * (Mathf.Abs(zoom) - 0.5f)));
                
                var maxSize = zoom < 0
                    ? _baseViewSize * _maxZoomOutScale
                    : _baseViewSize / _maxZoomInScale;

                // With the default base 1.5, zoom 1 approaches 1.5 / 2 = 0.75 and zoom -1
                // approaches 1.5 × 3 = 4.5, while zoom 0 stays near 1.5.
                return Mathf.Lerp(_baseViewSize, maxSize, percentage);
            }
        }

        [Inspect]
        public float currentViewScale
        {
            get
            {
                if (selectedNode == null)
                    return _map.transform.lossyScale.x;

                if (prevSelectedNode == null)
                    return selectedNode.transform.lossyScale.x;
                
                // Blends the two nodes' scales by the tween position, so the scale moves smoothly
                // from the old node's to the new one's during a transition.
                return Mathf.Lerp(prevSelectedNode.transform.lossyScale.x, selectedNode.transform.lossyScale.x, _viewTweenPosition);
            }
        }

        [Inspect]
        public float maxViewScale
        {
            get { return _map.transform.lossyScale.x; }
        }

        public Canvas overlayCanvas
        {
            get { return _overlayCanvas; }
        }

        public MapNode prevSelectedNode { get; protected set; }
        public MapNode rootNode { get; protected set; }
        public MapNode selectedNode { get; protected set; }

        public event Shown OnShown;
        public event Hidden OnHidden;

        public VisibilityState visibilityState { get; protected set; }

        public void Hide()
        {
            _container.SetActive(false);
            visibilityState = VisibilityState.Hidden;

            // ResetView uses the viewport passed to Initialize.
            ResetView();
            OnHidden?.Invoke();
        }

        public void Initialize(MapNode rootNode, Transform viewport)
        {
            rootNode.transform.SetParent(_map.transform, false);
            this.rootNode = rootNode;
            
            _viewport = viewport;
            
            SelectNode(this.rootNode);
            // SelectNode left prevSelectedNode null because nothing was selected yet. Pointing it
            // at the root lets UpdateView, which needs both nodes, place the view on the root.
            prevSelectedNode = this.rootNode;
        }

        public void OnBackButtonPressed()
        {
            SelectParentNode();
        }

        public void SelectNode(MapNode node)
        {
            // Recorded before the switch so the view can blend from the old node to the new one.
            prevSelectedNode = selectedNode;
            
            // Unselecting turns off the old node's child colliders and interactivity. Select then
            // turns them on for the new node's children, so only the selected node's direct
            // children can be tapped.
            if (selectedNode != null)
                UnselectNode(selectedNode);
            
            selectedNode = node;
            node.Select();

            // The back button is shown only when there is a parent to go back to.
            if (selectedNode.parent != null)
                _backButton.visibility.Show(false);
            else
                _backButton.visibility.Hide(false);
        }
        
        public void SelectNode(string nodeId)
        {
            // Unlike the animated overloads, an unknown id throws here.
            SelectNode(FindNode(rootNode, nodeId) ?? throw new Exception("No node found with id " + nodeId));
        }

        public IPromise SelectNodeAnimated(MapNode node)
        {
            return SelectNodeAnimated(node, _selectNodeAnimationDuration, Ease.InOutQuart);
        }
        
        public IPromise SelectNodeAnimated(MapNode node, float animationDuration, Ease ease = Ease.InOutQuart)
        {
            if (_viewTween.playing)
                return Promise.Resolved();
            
            if (selectedNode == node)
                return Promise.Resolved();
            
            // Selection state switches now and only the view catches up during the animation, so
            // the new node's children are tappable while it runs.
            SelectNode(node);

            _viewTweenPosition = 0;
            
            // The position and zoom tweens run side by side with the same duration and ease, and
            // node.OnSelected runs only after they finish. With the default duration of 2.5
            // seconds, the view moves over 2.5 seconds while zoom eases to 0.
            return _viewTween
                .KillAndReset()
                .Append
                (
                    DOTween
                        .To
                        (
                            getter: () => _viewTweenPosition,
                            setter: x => _viewTweenPosition = x,
                            endValue: 1,
                            duration: animationDuration
                        )
                        .SetEase(ease)
                )
                .Join
                (
                    DOTween
                        .To
                        (
                            getter: () => zoom,
                            setter: x => zoom = x,
                            endValue: 0,
                            duration: animationDuration
                        )
                        .SetEase(ease)
                )
                .Promise()
                .Then(() => node.OnSelected());
        }

        public IPromise SelectNodeAnimated(string nodeId)
        {
            var node = FindNode(rootNode, nodeId);
            // An unknown id gives a rejected promise rather than an exception.
            return node != null ? SelectNodeAnimated(node) : Promise.Rejected(new Exception("No node found with id " + nodeId));
        }
        
        public IPromise SelectNodeThroughHierarchyAnimated(MapNode node)
        {
            if (_viewTween.playing)
                return Promise.Resolved();
            
            if (selectedNode == node)
            {
                node.OnSelected();
                return Promise.Resolved();
            }

            // Moves one level per animation. It goes straight to a child that is the target, or
            // into the child whose subtree holds it and then recurses; otherwise it goes up to the
            // parent and recurses. From A to grandchild C under child B, it animates to B, then to
            // C.
            foreach (var childNode in selectedNode.children)
            {
                if (childNode == node)
                    return SelectNodeAnimated(childNode);

                if (childNode.ContainsDescendant(node))
                    return SelectNodeAnimated(childNode).Then(() => SelectNodeThroughHierarchyAnimated(node));
            }

            // If the target is not under the root, the climb ends at the root, where
            // SelectParentNode rejects and so does the whole chain.
            return SelectParentNode().Then(() => SelectNodeThroughHierarchyAnimated(node));
        }

        public IPromise SelectNodeThroughHierarchyAnimated(string nodeId)
        {
            var node = FindNode(rootNode, nodeId);
            return node != null ? SelectNodeThroughHierarchyAnimated(node) : Promise.Rejected(new Exception("No node found with id " + nodeId));
        }

        public IPromise SelectParentNode()
        {
            if (selectedNode.parent == null)
                return Promise.Rejected(new Exception("No parent found"));

            return SelectNodeAnimated(selectedNode.parent);
        }

        public void Show()
        {
           _container.SetActive(true);
           visibilityState = VisibilityState.Visible;
           OnShown?.Invoke();
        }

        public void NotifySelectedNode()
        {
            if (selectedNode != null)
            {
                selectedNode.OnSelected();
            }
        }

        protected void OnCaptureModeChanged(FootageManager.CaptureMode previousMode)
        {
            // The back button is fully visible only while no footage capture mode is active, and
            // invisible otherwise.
            _backButton.alpha = FootageManager.instance.captureMode == FootageManager.CaptureMode.None ? 1 : 0;
        }

        protected MapNode FindNode(MapNode node, string nodeId)
        {
            // Depth-first, with each node checked before its children. The first match wins, and
            // null means no match in this subtree.
            if (node.id == nodeId)
                return node;

            foreach (var childNode in node.children)
            {
                var foundNode = FindNode(childNode, nodeId);
                if (foundNode != null)
                    return foundNode;
            }

            return null;
        }

        protected void ResetView()
        {
            _viewport.position = Vector3.zero;
            _viewport.rotation = Quaternion.identity;
        }

        protected void UnselectNode(MapNode node)
        {
            node.Unselect();
            selectedNode = null;
        }

        protected void UpdateView()
        {
            if (visibilityState != VisibilityState.Visible)
                return;

            if (selectedNode == null)
                return;
            
            if (prevSelectedNode == null)
                return;
            
            if (selectedNode == null)
                return;

            // The outer view travels and scales from the previous node to the selected one by the
            // tween position.
            _viewOuter.transform.position =
                Vector3.Lerp(prevSelectedNode.transform.position, selectedNode.transform.position, _viewTweenPosition);
            
            _viewOuter.transform.localScale =
                Vector3.Lerp(prevSelectedNode.transform.lossyScale, selectedNode.transform.lossyScale, _viewTweenPosition);
            
            // All three axes take viewSize, so the inner view scales uniformly by the zoom-derived
            // size.
            _viewInner.transform.localScale = _viewContaner.transform.localScale
                .SetX(viewSize)
                .SetY(viewSize)
                .SetZ(viewSize);

            _viewport.position = _viewContaner.transform.position;
            // The viewport takes the container's position and faces the inner view's position,
            // using the inner view's up axis, so rotation and zoom both move the camera.
            _viewport.LookAt(_viewInner.transform.position, _viewInner.transform.up);
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();
            
            ApplyConfig();
            
            _backButton.EnsureAwoken();
            // Starts the inner view unrotated; MapInput then multiplies drag rotation onto it.
            rotation = Quaternion.identity;
            
            FootageManager.instance.OnCaptureModeChanged += OnCaptureModeChanged;
        }

        protected void LateUpdate()
        {
            UpdateView();
        }

        protected override void ApplyConfig()
        {
            base.ApplyConfig();
            _baseViewSize = ConfigSystem.ConfigManager.instance.Float("map.manager.baseViewSize", 1.5f);
            _maxZoomInScale = ConfigSystem.ConfigManager.instance.Float("map.manager.maxZoomInScale", 2);
            _maxZoomOutScale = ConfigSystem.ConfigManager.instance.Float("map.manager.maxZoomOutScale", 3);
            _selectNodeAnimationDuration = ConfigSystem.ConfigManager.instance.Float("map.manager.selectNodeAnimationDuration", 2.5f);
            _zoomCurveScale = ConfigSystem.ConfigManager.instance.Float("map.manager.zoomCurveScale", 10);
        }
    }
}
