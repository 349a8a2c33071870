/*
 * Exercises the map: a MapManager with its camera, input and canvases, over a small tree of map
 * nodes. Every node and the manager are built inactive, their private fields are set by
 * reflection, and only then are they activated. After that the tests select nodes directly,
 * through animated promises or through simulated taps, drags and pinches. They then check
 * selection, node states, colliders, overlays and the camera's pose.
 */
using MapSystem;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using UserInterface_Old;
using Xunit;

namespace Games.Tests {
  public class MapTests {
    /// <summary>
    /// Records overlay and selection callbacks as counters, so tests can see when the base class
    /// calls them.
    /// </summary>
    class Node : MapNode {
      public int selected, overlay;
      protected override void ShowOverlay () => overlay = 1;
      protected override void HideOverlay () => overlay = 0;
      public override void OnSelected () => selected++;
    }

    /// <summary>
    /// The collider and children container are wired while the object is inactive, before it wakes.
    /// The position is set after AddChild, so x is local to the parent's children container.
    /// </summary>
    static Node NewNode (string id, float x, MapNode parent = null) {
      var o = Host.Inactive(id);
      var c = new GameObject("Collider"); c.transform.SetParent(o.transform);
      var children = new GameObject("Children"); children.transform.SetParent(o.transform);
      var n = o.AddComponent<Node>();
      // Colliders start disabled; the tests expect only the children of the selected node to have
      // them enabled.
      var collider = c.AddComponent<SphereCollider>(); collider.enabled = false;
      Host.Set(n, "_collider", collider);
      Host.Set(n, "_childrenContainer", children);
      o.SetActive(true);
      n.Initialize(id);
      parent?.AddChild(n);
      o.transform.localPosition = new Vector3(x, 0, 0);
      return n;
    }

    static GameObject Child (string name, GameObject parent) { var o = new GameObject(name); o.transform.SetParent(parent.transform); return o; }

    // The scene: camera, MapManager wired before it wakes, tree r → (a → a1, b), Initialize, Show.
    static (MapManager, Node, Node, Node, Node) Scene () {
      // Host.Start registers the asset source, so node and manager setup can load what they need.
      Host.Start();
      var cam = new GameObject("Main Camera").AddComponent<Camera>();
      var go = Host.Inactive("Map");
      var back = Child("Back", go);
      var bb = back.AddComponent<UIIconButton>();
      Host.Set(bb, "_canvasGroup", back.AddComponent<CanvasGroup>());
      Host.Set(bb, "_button", back.AddComponent<Button>());
      var m = go.AddComponent<MapManager>();
      var box = Child("Container", go); var outer = Child("Outer", box); var inner = Child("Inner", outer); var view = Child("View", inner);
      view.transform.localPosition = new Vector3(0, 0, -5);
      // Field names are looked up by reflection exactly as written, so each must match a private
      // field of MapManager.
      foreach (var (f, v) in new (string, object)[] { ("_backButton", bb), ("_container", box), ("_input", go.AddComponent<MapInput>()),
          ("_map", Child("Map", box)), ("_overlayCanvas", Child("Overlay", go).AddComponent<Canvas>()), ("_uiCanvas", Child("UI", go).AddComponent<Canvas>()),
          ("_viewOuter", outer), ("_viewInner", inner), ("_viewContaner", view) }) Host.Set(m, f, v);
      back.GetComponent<Button>().onClick.AddListener(m.OnBackButtonPressed);
      // The map object is activated only after all fields are set, so MapManager wakes fully
      // wired.
      go.SetActive(true);
      var r = NewNode("r", 0); var a = NewNode("a", -2, r); var a1 = NewNode("a1", 0.5f, a); var b = NewNode("b", 2, r);
      m.Initialize(r, cam.transform);
      m.Show();
      // One frame lets Show and the initial selection of r take effect before the tests read
      // state.
      Engine.Frame();
      return (m, r, a, a1, b);
    }

    /// <summary>
    /// The result is read straight after Catch, so only a promise already rejected at call time
    /// counts.
    /// </summary>
    static bool Rejects (IPromise p) { var r = false; p.Catch(_ => r = true); return r; }

    /// <summary>
    /// Two fingers sit symmetric about the screen centre (960, 540), each moving from an offset of
    /// `from` to `to` over frames 1 to 10. Frame 11 lifts both at the final spread, because Min(i,
    /// 10) holds the last step.
    /// </summary>
    static void Pinch (float from, float to) {
      var c = new Vector2(960, 540);
      for (var i = 0; i <= 11; i++) {
        var s = Mathf.Lerp(from, to, Mathf.Min(i, 10) / 10f);
        var ph = i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved;
        Input.SetTouches(new Touch { fingerId = 0, position = c - new Vector2(s, 0), phase = ph }, new Touch { fingerId = 1, position = c + new Vector2(s, 0), phase = ph });
        Engine.Frame();
      }
    }

    // Initialize/Show/Hide, SelectNode by node and id, animated select moves the view, back button.
    [Fact]
    public void SelectsNodesAndMovesTheView () {
      var (m, r, a, a1, b) = Scene();
      Assert.Same(r, m.selectedNode);
      Assert.Equal(MapNode.SelectedState.Selected, r.selectedState);
      // Selecting r enables the collider and overlay of its child a, but not of the grandchild a1.
      Assert.True(a.collider.enabled && a.overlay == 1 && !a1.collider.enabled);
      Assert.Equal(MapManager.VisibilityState.Visible, m.visibilityState);
      var back = Host.Get<CanvasGroup>(Host.Get<UIIconButton>(m, "_backButton"), "_canvasGroup");
      Engine.RunFor(0.5f);
      // At the root, the back button's group has faded to alpha 0.
      Assert.Equal(0, back.alpha);
      m.SelectNode(b);
      Assert.Same(b, m.selectedNode);
      Assert.Same(r, m.prevSelectedNode);
      Assert.True(r.selectedState == MapNode.SelectedState.Unselected && !a.collider.enabled && a.overlay == 0);
      m.SelectNode("r");
      Assert.Same(r, m.selectedNode);
      // The synchronous SelectNode throws for an unknown id, while the animated variants reject
      // their promise instead.
      Assert.ThrowsAny<System.Exception>(() => m.SelectNode("zz"));
      a.Unlock();
      var done = false;
      m.SelectNodeAnimated("a").Then(() => done = true);
      Engine.RunFor(3);
      Assert.True(done && a.selected == 1 && back.alpha == 1);
      // The animated select moves the camera to node a's x of -2 and pulls it back along z.
      Assert.Equal(-2, Camera.main.transform.position.x, 3);
      Assert.True(Camera.main.transform.position.z < -1);
      back.GetComponent<Button>().onClick.Invoke();
      Engine.RunFor(3);
      Assert.Same(r, m.selectedNode);
      m.Hide();
      Assert.False(Host.Get<GameObject>(m, "_container").activeSelf);
      Assert.Equal(MapManager.VisibilityState.Hidden, m.visibilityState);
      // Hide puts the camera back at the origin.
      Assert.Equal(Vector3.zero, Camera.main.transform.position);
    }

    // Through the hierarchy (up then down), unknown ids reject, SelectParentNode rejects at the root.
    [Fact]
    public void WalksTheHierarchyAndRejects () {
      var (m, r, a, a1, b) = Scene();
      Assert.True(Rejects(m.SelectParentNode()));
      Assert.True(Rejects(m.SelectNodeAnimated("zz")) && Rejects(m.SelectNodeThroughHierarchyAnimated("zz")));
      // A second animated select while the first is running does not reject, but after 3 seconds
      // the first target, b, is the one selected.
      m.SelectNodeAnimated(b);
      Assert.False(Rejects(m.SelectNodeAnimated(a)));
      Engine.RunFor(3);
      Assert.Same(b, m.selectedNode);
      var done = false;
      // From b, the walk goes up to r within 2 seconds, then down to a, and reaches a1 by the end,
      // calling a1's OnSelected once.
      m.SelectNodeThroughHierarchyAnimated("a1").Then(() => done = true);
      Engine.RunFor(2);
      Assert.Same(r, m.selectedNode);
      Engine.RunFor(2);
      Assert.Same(a, m.selectedNode);
      Engine.RunFor(4);
      Assert.True(done && m.selectedNode == a1 && a1.selected == 1);
    }

    // MapInput tap ignores a locked node and selects an unlocked one; drag rotates; pinch zooms, full zoom-out goes to the parent.
    [Fact]
    public void InputTapsDragsAndPinches () {
      var (m, r, a, a1, b) = Scene();
      // a is still locked, so this tap leaves r selected.
      Host.TapWorld(a.transform.position);
      Assert.Same(r, m.selectedNode);
      a.Unlock();
      Host.TapWorld(a.transform.position);
      Assert.Same(a, m.selectedNode);
      Engine.RunFor(3);
      // Pinching the fingers together from 500 to 10 zooms fully out, which selects the parent r
      // again.
      Pinch(500, 10);
      Engine.RunFor(1);
      Assert.Same(r, m.selectedNode);
      Engine.RunFor(3);
      Pinch(100, 400);
      Assert.True(m.zoom > 0.1f);
      // A 400-pixel horizontal drag rotates the map by more than 30 degrees.
      Host.Drag(new Vector2(200, 100), new Vector2(600, 100));
      Engine.RunFor(2);
      Assert.True(Quaternion.Angle(m.rotation, Quaternion.identity) > 30);
    }

    // MapNode AddChild/RemoveChild/ContainsDescendant/Select/Unselect/Unlock/ShowWithChildren.
    [Fact]
    public void NodeTree () {
      Engine.Reset();
      var r = NewNode("r", 0); var a = NewNode("a", 1, r); var a1 = NewNode("a1", 0, a);
      Assert.True(r.ContainsDescendant(a1) && !a.ContainsDescendant(r) && a1.parent == a);
      // AddChild parents the child's transform under the parent's Children object, one level below
      // the parent itself.
      Assert.Same(a.transform, a1.transform.parent.parent);
      a.Select();
      // A node added under an already selected parent becomes interactive with its collider
      // enabled immediately.
      var x = NewNode("x", 2, a);
      Assert.True(x.collider.enabled && x.interactiveState == MapNode.InteractiveState.Interactive);
      a.Unselect();
      Assert.True(!a1.collider.enabled && a1.overlay == 0 && a.selectedState == MapNode.SelectedState.Unselected);
      a.Select();
      a.RemoveChild(a1);
      // RemoveChild disables the removed node's collider, hides its overlay and detaches it from
      // the tree.
      Assert.True(!a1.collider.enabled && a1.overlay == 0 && !r.ContainsDescendant(a1));
      r.ShowWithChildren();
      Assert.True(r.visibilityState == MapNode.VisibilityState.Visible && x.visibilityState == MapNode.VisibilityState.Visible);
      // a1 was removed, so ShowWithChildren no longer reaches it.
      Assert.Equal(MapNode.VisibilityState.Hidden, a1.visibilityState);
      // Nodes start locked until Unlock is called.
      Assert.Equal(MapNode.LockedState.Locked, a.lockedState);
      a.Unlock();
      Assert.Equal(MapNode.LockedState.Unlocked, a.lockedState);
    }
  }
}
