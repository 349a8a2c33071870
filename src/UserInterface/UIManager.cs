/*
 * Lays out UI blocks on a plane kept in front of the main camera. Each added block gets a pooled
 * container and sits either in the collapsed list, shown as a centered row near the bottom of the
 * view, or in the expanded list, stacked back to front with only the front block interactive.
 * AddBlock, ExpandBlock, CollapseBlock and RemoveBlock move blocks between the lists and then
 * re-run the animated layout passes. These passes also blur the camera while any block is expanded
 * and toggle the close button. Every LateUpdate the plane is placed at the configured distance
 * plus an offset that Show and Hide tween.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using ConfigSystem;
using DG.Tweening;
using DG.Tweening.Core;
using InputSystem;
using RSG;
using TMPro;
using ViewportSystem;
using UnityEngine;
using UnityEngine.UI;
using InBetween;
using UserInterface_Old.Elements;

namespace UserInterface {
  public class UIManager : Singleton<UIManager> {

    // Declarations

    public enum State {

      Visible,
      Hidden
    }

    /// <summary>
    /// UpdateCloseButton fades this in or out after every change to the expanded list.
    /// </summary>
    [SerializeField] [NotNull] protected UserInterface_Old.Elements.UIButton _closeButton;
    /// <summary>
    /// Parent of the pooled block containers; each LateUpdate it is turned so its forward axis
    /// points away from the camera.
    /// </summary>
    [SerializeField] [NotNull] protected GameObject _container;
    [SerializeField] [NotNull] protected UIInput _input;
    /// <summary>
    /// Moved every LateUpdate to sit in front of the main camera.
    /// </summary>
    [SerializeField] [NotNull] protected GameObject _plane;

    // Private

    protected Dictionary<UIBlock, UIBlockContainer> _blockContainers = new Dictionary<UIBlock, UIBlockContainer>();
    /// <summary>
    /// Every block added and not yet removed, whatever its state.
    /// </summary>
    protected List<UIBlock> _blocks = new List<UIBlock>();
    /// <summary>
    /// Order gives each block its left-to-right slot in the collapsed row; the public methods keep
    /// a block in at most one of this list and _expandedBlocks.
    /// </summary>
    protected List<UIBlock> _collapsedBlocks = new List<UIBlock>();
    /// <summary>
    /// Ordered back to front: the last entry is the front block, the only interactive one and the
    /// one the close and back buttons collapse.
    /// </summary>
    protected List<UIBlock> _expandedBlocks = new List<UIBlock>();

    // Config

    protected float _planeDistanceOffset;

    protected float _collapsedBlocksDistanceOffset;
    protected float _collapsedBlocksHiddenDistanceOffset;
    protected float _collapsedBlocksMaxScale;
    protected float _collapsedBlocksPadding;
    protected float _collapsedBlocksVerticalOffset;
    /// <summary>
    /// Distance along the camera's view to the plane, also used to size expanded blocks.
    /// </summary>
    protected float _distanceFromCamera;
    protected float _expandedBlocksDepthPadding;
    protected float _expandedBlocksHeightPadding;
    protected float _expandedBlockScale;
    /// <summary>
    /// Target for _planeDistanceOffset when hidden; with the defaults, 1.0 + (-1.5) puts the plane
    /// half a unit behind the camera.
    /// </summary>
    protected float _hiddenDistanceOffset;
    protected float _visibilityAnimationDuration;

    // Animation

    protected InBetween.Between _visibilityTween = new Between(true);

    // Public

    public State state {
      get;
      protected set;
    }

    // Properties

    [Inspect]
    public bool hasExpandedBlocks {
      get {
        return _expandedBlocks.Count > 0;
      }
    }

    /// <summary>
    /// True while any expanded block is not collapsible; such a block pushes the collapsed row back
    /// to its hidden depth.
    /// </summary>
    protected bool nonCollapsibleBlockExpanded {
      get {
        foreach (UIBlock block in _expandedBlocks) {
          if (!block.collapsible) {
            return true;
          }
        }
        return false;
      }
    }

    [Inspect]
    protected Vector3 collapsedBlockAnchorPosition {
      get {
        float planeHeight = collapsedPlaneSize.y;
        // With a plane height of 0.866 (60 degree field of view at 0.75), y = -0.433 + 0.125 =
        // -0.308, just above the bottom edge.
        float positionY = -(planeHeight / 2.0f) + _collapsedBlocksVerticalOffset;
        float positionZ = -_collapsedBlocksDistanceOffset;
        if (nonCollapsibleBlockExpanded) {
          positionZ = -_collapsedBlocksHiddenDistanceOffset;
        }
        return Vector3.zero.SetZ(positionZ).SetY(positionY);
      }
    }

    [Inspect]
    protected float collapsedBlockTargetScale {
      get {
        return _collapsedBlocksMaxScale;
      }
    }

    [Inspect]
    protected float collapsedBlocksWidth {
      get {
        float blockScale = collapsedBlockTargetScale;
        int numBlocks = _collapsedBlocks.Count;
        float padding = _collapsedBlocksPadding;
        // With the defaults and three blocks: 3 * 0.0875 + 2 * 0.075 = 0.4125.
        return (numBlocks * blockScale) + ((numBlocks - 1) * padding);
      }
    }

    [Inspect]
    protected Vector2 collapsedPlaneSize {
      get {
        // Collapsed blocks sit closer to the camera, at 1.0 - 0.25 = 0.75 with the defaults, so
        // the frustum is measured there.
        return FrustumSizeAtDistance(_distanceFromCamera - _collapsedBlocksDistanceOffset);
      }
    }

    [Inspect]
    protected Vector3 expandedBlockAnchorPosition {
      get {
        return Vector3.zero;
      }
    }

    [Inspect]
    protected float expandedBlocksDepth {
      get {
        float blockScale = expandedBlockTargetScale;
        int numBlocks = _expandedBlocks.Count;
        float padding = _expandedBlocksDepthPadding;
        return (numBlocks * blockScale) + ((numBlocks - 1) * padding);
      }
    }

    [Inspect]
    protected float expandedBlocksHeight {
      get {
        float blockScale = expandedBlockTargetScale;
        int numBlocks = _expandedBlocks.Count;
        float padding = _expandedBlocksHeightPadding;
        return (numBlocks * blockScale) + ((numBlocks - 1) * padding);
      }
    }

    [Inspect]
    protected float expandedBlockTargetScale {
      get {
        // Uses the smaller side so a square block fits; with a 60 degree field of view at distance
        // 1.0 in landscape, 1.155 * 0.8 = 0.924.
        float size = Mathf.Min(expandedPlaneSize.x, expandedPlaneSize.y);
        size *= _expandedBlockScale;
        return size;
      }
    }

    [Inspect]
    protected Vector2 expandedPlaneSize {
      get {
        return FrustumSizeAtDistance(_distanceFromCamera);
      }
    }

    // Public

    public void AddBlock(UIBlock block) {
      // Spawned from the pool under _container; RemoveBlock returns it.
      UIBlockContainer container = PoolManager.instance.SpawnAndAttach<UIBlockContainer>("UI/BlockContainer", _container);
      container.Initialize(block);
      _blocks.Add(block);
      _blockContainers.Add(block, container);
      // A block in neither state gets a container but no slot in either list.
      if (block.state == UIBlock.State.Collapsed) {
        _collapsedBlocks.Add(block);
        InitCollapsedBlock(block);
      } else if (block.state == UIBlock.State.Expanded) {
        // A modal block stacks in front of the blocks already expanded; any other block first
        // collapses them.
        if (!block.modal) {
          CollapseAllExpandedBlocks();
        }
        _expandedBlocks.Add(block);
        InitExpandedBlock(block);
      }
      // Re-runs all layouts so existing blocks make room for the new one.
      UpdateCollapsedBlocksAnimated();
      UpdateExpandedBlocksAnimated();
      UpdateCloseButton();
    }

    public void CollapseAllExpandedBlocks() {
      // Iterates a copy so the loop is unaffected if Collapse changes _expandedBlocks.
      List<UIBlock> collapsedBlocks = new List<UIBlock> {};
      collapsedBlocks.AddRange(_expandedBlocks);
      foreach (UIBlock block in collapsedBlocks) {
        block.Collapse();
      }
    }

    public IPromise CollapseBlock(UIBlock block) {
      if (_collapsedBlocks.Contains(block)) {
        // Unlike ExpandBlock, an invalid request here rejects instead of resolving.
        return Promise.Rejected(new Exception("Block already collapsed: " + block.name));
      }
      if (!_expandedBlocks.Contains(block)) {
        return Promise.Rejected(new Exception("Block not expanded: " + block.name));
      }
      _collapsedBlocks.Add(block);
      _expandedBlocks.Remove(block);
      // The lists are updated first because the close button and both layout passes read them.
      UpdateCloseButton();
      UpdateExpandedBlocksAnimated();
      return UpdateCollapsedBlocksAnimated();
    }

    public void CollapseFrontExpandedBlock() {
      if (_expandedBlocks.Count == 0) {
        return;
      }
      // The front block is the last in the list; a non-collapsible one stays open.
      UIBlock lastBlock = _expandedBlocks[_expandedBlocks.Count - 1];
      if (!lastBlock.collapsible) {
        return;
      }
      lastBlock.Collapse();
    }

    public IPromise ExpandBlock(UIBlock block) {
      if (_expandedBlocks.Contains(block)) {
        LogE.Warning(this, "Block already expanded: " + block.name);
        return Promise.Resolved();
      }
      if (!_collapsedBlocks.Contains(block)) {
        LogE.Warning(this, "Block not collapsed: " + block.name);
        return Promise.Resolved();
      }
      if (!block.modal) {
        CollapseAllExpandedBlocks();
      }
      _expandedBlocks.Add(block);
      _collapsedBlocks.Remove(block);
      UpdateCloseButton();
      UpdateCollapsedBlocksAnimated();
      return UpdateExpandedBlocksAnimated();
    }

    [Inspect]
    public IPromise Hide() {
      // Killing the running visibility tween lets Hide interrupt Show partway, starting from the
      // current offset.
      return _visibilityTween
        .KillAndReset(false)
        .Append(DOTween.To(() => _planeDistanceOffset, x => _planeDistanceOffset = x, _hiddenDistanceOffset,
          _visibilityAnimationDuration
        )).Promise();
    }

    public void OnCloseButtonClicked() {
      CollapseFrontExpandedBlock();
    }

    public void RemoveBlock(UIBlock block) {
      UIBlockContainer container;
      _blockContainers.TryGetValue(block, out container);
      // Without a container nothing is removed and no layout runs.
      if (container == null) {
        LogE.ErrorFormat(this, "No container found for block: {0}", block.name);
        return;
      }
      if (block.state == UIBlock.State.Collapsed) {
        _collapsedBlocks.Remove(block);
      } else if (block.state == UIBlock.State.Expanded) {
        _expandedBlocks.Remove(block);
      }
      // Remaining blocks are re-laid out to close the gap, then the block and its container go
      // back to the pool.
      UpdateCollapsedBlocksAnimated();
      UpdateExpandedBlocksAnimated();
      UpdateCloseButton();
      _blockContainers.Remove(block);
      _blocks.Remove(block);
      PoolManager.instance.Reclaim(container);
      PoolManager.instance.Reclaim(block);
    }

    [Inspect]
    public IPromise Show() {
      return _visibilityTween
        .KillAndReset(false)
        .Append(DOTween.To(() => _planeDistanceOffset, x => _planeDistanceOffset = x, 0.0f,
          _visibilityAnimationDuration
        )).Promise();
    }

    // Protected

    protected UIBlockContainer ContainerForBlock(UIBlock block) {
      if (!_blockContainers.ContainsKey(block)) {
        LogE.ErrorFormat(this, "Could not find container for block: {0}", block.name);
        // Callers receive null when the block has no container.
        return null;
      }
      return _blockContainers[block];
    }

    protected Vector2 FrustumSizeAtDistance(float distance) {
      // Height is 2 * d * tan(fov / 2); at d = 1 with a 60 degree field of view that is 1.155, and
      // width is height times the aspect.
      float frustumHeight = 2.0f * distance * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
      float frustumWidth = frustumHeight * Camera.main.aspect;
      return new Vector2(frustumWidth, frustumHeight);
    }

    protected Vector3 GetCollapsedBlockPosition(int blockIndex) {
      float blockScale = collapsedBlockTargetScale;
      float padding = _collapsedBlocksPadding;
      // Centers the row on x = 0; with three default blocks the slots are at -0.1625, 0 and
      // 0.1625.
      float positionX = -(collapsedBlocksWidth / 2.0f) + (blockScale / 2.0f) + (blockScale * blockIndex) +
        (padding * blockIndex);
      return collapsedBlockAnchorPosition.SetX(positionX);
    }

    protected Vector3 GetExpandedBlockPosition(int blockIndex) {
      float blockScale = expandedBlockTargetScale;
      float depthPadding = _expandedBlocksDepthPadding;
      float heightPadding = _expandedBlocksHeightPadding;
      // Resolves to (n - 1 - i) * (scale + padding), so the front block sits at the anchor and
      // earlier ones step back and up; with two blocks of 0.924, block 0 is at z = 1.424, y =
      // 1.274.
      float positionZ = expandedBlocksDepth - blockScale - (blockScale * blockIndex) - (depthPadding * blockIndex);
      float positionY = expandedBlocksHeight - blockScale - (blockScale * blockIndex) - (heightPadding * blockIndex);
      return expandedBlockAnchorPosition.SetZ(positionZ).SetY(positionY);
    }

    protected void InitCollapsedBlock(UIBlock block) {
      UIBlockContainer container = ContainerForBlock(block);
      // Called right after the block is appended, so it takes the last slot.
      int blockIndex = _collapsedBlocks.Count - 1;
      container.position = GetCollapsedBlockPosition(blockIndex);
      container.scale = collapsedBlockTargetScale;
    }

    protected void InitExpandedBlock(UIBlock block) {
      UIBlockContainer container = ContainerForBlock(block);
      // Starts at the anchor at full size; the following animated pass moves it to its stacked
      // slot.
      container.position = expandedBlockAnchorPosition;
      container.scale = expandedBlockTargetScale;
    }

    protected IPromise UpdateCollapsedBlocksAnimated() {
      // Resolves at once when the list is empty; otherwise returns the last container's animation.
      IPromise promise = Promise.Resolved();
      int blockIndex = 0;
      foreach (UIBlock block in _collapsedBlocks) {
        block.interactive = true;
        UIBlockContainer container = ContainerForBlock(block);
        promise = container.AnimateTo(GetCollapsedBlockPosition(blockIndex), Vector3.zero,
          collapsedBlockTargetScale, 0.0f);
        blockIndex++;
      }
      return promise;
    }

    protected void UpdateCloseButton() {
      // Shown only when there is a front block that CollapseFrontExpandedBlock would actually
      // collapse.
      if (hasExpandedBlocks && _expandedBlocks[_expandedBlocks.Count - 1].collapsible) {
        _closeButton.ShowFade();
      } else {
        _closeButton.HideFade();
      }
    }

    protected void UpdateContainer() {
      // Reset to the camera position, then moved by the camera's forward vector times distance
      // plus the tweened offset.
      _plane.transform.position = Camera.main.transform.position;
      float combinedDistanceOffset = _distanceFromCamera + _planeDistanceOffset;
      _plane.transform.Translate(Camera.main.transform.forward * combinedDistanceOffset);
      // Looking at the point mirrored through the container, away from the camera, makes its
      // forward axis point the same way as the camera.
      _container.transform.LookAt((2.0f * _container.transform.position) - Camera.main.transform.position,
        Camera.main.transform.up
      );
    }

    protected IPromise UpdateExpandedBlocksAnimated() {
      IPromise promise = Promise.Resolved();
      int blockIndex = 0;
      foreach (UIBlock block in _expandedBlocks) {
        // Only the front block takes input.
        block.interactive = blockIndex == _expandedBlocks.Count - 1;
        UIBlockContainer container = ContainerForBlock(block);
        promise = container.AnimateTo(GetExpandedBlockPosition(blockIndex), Vector3.zero,
          expandedBlockTargetScale, 1.0f
        );
        blockIndex++;
      }
      // Blur tracks whether anything is expanded after each layout pass.
      if (_expandedBlocks.Count > 0) {
        ViewportManager.instance.AnimateMainCameraBlur();
      } else {
        ViewportManager.instance.AnimateMainCameraUnblur();
      }
      return promise;
    }

    // Events

    protected void OnInputEventRaised(InputEvent inputEvent, object sender) {
      if (inputEvent is BackButtonInputEvent && hasExpandedBlocks) {
        // CollapseFrontExpandedBlock checks the list again when the delayed call runs.
        DOVirtual.DelayedCall(0.1f, () => {
          CollapseFrontExpandedBlock();
        });
      }
    }

    // Lifecycle

    protected override void AwakeBehavior() {
      base.AwakeBehavior();

      // Events

      InputEventStream.instance.OnRaised += OnInputEventRaised;

      // Config

      ApplyConfig();
    }

    /// <summary>
    /// Runs after all Update calls, so the plane follows the camera's position for this frame.
    /// </summary>
    protected void LateUpdate() {
      UpdateContainer();
    }

    protected override void ApplyConfig() {
      base.ApplyConfig();
      // Each value falls back to the given default when the key is not configured.
      _collapsedBlocksDistanceOffset = ConfigManager.instance.Float("ui.manager.collapsedBlocksDistanceOffset", 0.25f);
      _collapsedBlocksHiddenDistanceOffset =
        ConfigManager.instance.Float("ui.manager.collapsedBlocksHiddenDistanceOffset", 0.75f);
      _collapsedBlocksMaxScale =
        ConfigManager.instance.Float("ui.manager.collapsedBlocksMaxScale", 0.0875f);
      _collapsedBlocksPadding = ConfigManager.instance.Float("ui.manager.collapsedBlocksPadding", 0.075f);
      _collapsedBlocksVerticalOffset =
        ConfigManager.instance.Float("ui.manager.collapsedBlocksVerticalOffset", 0.125f);
      _distanceFromCamera = ConfigManager.instance.Float("ui.manager.distanceFromCamera", 1.0f);
      _expandedBlocksDepthPadding = ConfigManager.instance.Float("ui.manager.expandedBlocksDepthPadding", 0.5f);
      _expandedBlocksHeightPadding = ConfigManager.instance.Float("ui.manager.expandedBlocksHeightPadding", 0.35f);
      _expandedBlockScale = ConfigManager.instance.Float("ui.manager.expandedBlockScale", 0.8f);
      _hiddenDistanceOffset = ConfigManager.instance.Float("ui.manager.hiddenDistanceOffset", -1.5f);
      _visibilityAnimationDuration =
        ConfigManager.instance.Float("ui.manager.visibilityAnimationDuration", 0.5f);
    }
  }
}
