/*
 * Builds a small path scene and checks PathManager through its public calls. Scene wires a
 * manager, four nodes and a camera, and each test drives layout, scrolling, focus, selection,
 * visibility or input against that scene. The expected numbers follow from nodes standing 3 units
 * apart on y, so node i sits at y = 3·i.
 */
using PathSystem;
using RSG;
using UnityEngine;
using Xunit;

namespace Games.Tests {
  public class PathTests {
    // The scene: camera (the viewport), PathManager + PathInput wired before they wake, nodes n0..n3 (n3 lockable) added, then Initialize and Show.
    static (PathManager, PathNode[], Transform) Scene () {
      Host.Start();
      var cam = new GameObject("Main Camera").AddComponent<Camera>().transform;
      var go = Host.Inactive("Path");
      var box = new GameObject("Container"); box.transform.SetParent(go.transform);
      var nodes = new GameObject("Nodes"); nodes.transform.SetParent(box.transform);
      var canvas = new GameObject("Overlay"); canvas.transform.SetParent(box.transform);
      var m = go.AddComponent<PathManager>();
      go.AddComponent<PathInput>();
      // These names must match PathManager's private fields because they are set by string; the
      // overlay canvas set here is the parent that node overlays are later checked against.
      Host.Set(m, "_container", box); Host.Set(m, "_nodesContainer", nodes); Host.Set(m, "_overlayCanvas", canvas.AddComponent<Canvas>());
      go.SetActive(true);
      var list = new PathNode[4];
      for (var i = 0; i < 4; i++) {
        var o = new GameObject("n" + i);
        list[i] = i < 3 ? o.AddComponent<PathNode>() : o.AddComponent<LockablePathNode>();
        list[i].Initialize(new PathNodeResource { id = "n" + i });
        m.AddNode(list[i]);
      }
      m.Initialize(cam);
      m.Show();
      Engine.Frame();
      return (m, list, cam);
    }

    /// <summary>
    /// r stays 0 while the promise is pending and becomes 2 on rejection, so a promise still
    /// pending after the given seconds counts the same as one that failed.
    /// </summary>
    static bool Settles (IPromise p, float seconds = 1) { int r = 0; p.Then(() => r = 1).Catch(_ => r = 2); Engine.RunFor(seconds); return r == 1; }

    // AddNode places nodes and spawns their overlays; GetNode/GetIndexOfNode; RemoveAllNodes; LockablePathNode.Unlock.
    [Fact]
    public void BuildsThePath () {
      var (m, n, _) = Scene();
      Assert.True(m.GetNode(2) == n[2] && m.GetNode("n3") == n[3] && m.GetNode(4) == null && m.GetNode("zz") == null);
      Assert.True(m.GetIndexOfNode("n1") == 1 && m.GetIndexOfNode("zz") == -1 && n[2].index == 2);
      // Index 2 times 3 units gives y 6; x only has to stay near the centre line.
      Assert.Equal(6, n[2].transform.localPosition.y, 3);
      Assert.InRange(n[2].transform.localPosition.x, -0.5f, 0.5f);
      var overlay = Host.Get<PathNodeOverlay>(n[1], "_overlay");
      Assert.True(overlay.node == n[1] && overlay.transform.parent == m.overlayCanvas.transform);
      var lockable = (LockablePathNode)n[3];
      Assert.Equal(LockablePathNode.LockedState.Locked, lockable.lockedState);
      lockable.Unlock();
      Assert.Equal(LockablePathNode.LockedState.Unlocked, lockable.lockedState);
      m.RemoveAllNodes();
      Assert.True(m.GetNode(0) == null && m.GetIndexOfNode("n0") == -1);
    }

    // Show/Hide, viewPosition clamped to viewPositionRange, FocusNode, FocusNodeAnimated, SelectNode, FocusAndSelectNodeAnimated by node and id (unknown id rejects).
    [Fact]
    public void ScrollsFocusesAndSelects () {
      var (m, n, cam) = Scene();
      // 0 and 9 are the y positions of n0 and n3, so the view cannot scroll past the first or last
      // node.
      Assert.Equal(new Vector2(0, 9), m.viewPositionRange);
      Assert.Equal(-14, cam.localPosition.z, 3);
      m.viewPosition = 100;
      Assert.True(m.viewPosition == 9 && cam.localPosition.y == 9);
      m.viewPosition = -5;
      Assert.Equal(0, m.viewPosition);
      m.FocusNode(n[2]);
      Assert.Equal(6, cam.localPosition.y, 3);
      // n1 at index 1 gives viewPosition 3 once the animation finishes within the default second.
      Assert.True(Settles(m.FocusNodeAnimated(n[1])) && m.viewPosition == 3);
      // Selecting zooms fully in, which moves the camera from z -14 to -2.
      Assert.True(Settles(m.SelectNode(n[1])) && m.viewZoom == 1);
      Assert.Equal(-2, cam.localPosition.z, 3);
      Assert.True(Settles(m.FocusAndSelectNodeAnimated(n[3])) && m.viewPosition == 9);
      Assert.True(Settles(m.FocusAndSelectNodeAnimated("n0")) && m.viewPosition == 0);
      // The unknown id makes the promise reject, so Settles returns false.
      Assert.False(Settles(m.FocusAndSelectNodeAnimated("zz")));
      m.Hide();
      Assert.True(m.visibilityState == PathManager.VisibilityState.Hidden && !Host.Get<GameObject>(m, "_container").activeSelf && cam.position == Vector3.zero);
      m.Show();
      // Show brings zoom back to 0.75 and camera z back to -14 over time, so a second runs before
      // the check.
      Engine.RunFor(1);
      Assert.True(m.visibilityState == PathManager.VisibilityState.Visible && m.viewZoom == 0.75f && cam.localPosition.z == -14);
    }

    // PathInput drag scrolls the view; a tap on a node (its overlay stands on it) focuses and selects that node.
    [Fact]
    public void InputDragsAndTaps () {
      var (m, n, cam) = Scene();
      // A drag from screen y 800 to 300 moves the view about 5 units, so the test expects roughly
      // 100 pixels per unit.
      Host.Drag(new Vector2(900, 800), new Vector2(900, 300));
      Engine.RunFor(1);
      Assert.InRange(m.viewPosition, 4.9f, 5.1f);
      // The tap hits n2's overlay and gives the same result as FocusAndSelectNodeAnimated:
      // viewPosition 6 and full zoom.
      Host.TapWorld(n[2].transform.position);
      Engine.RunFor(1);
      Assert.True(m.viewPosition == 6 && m.viewZoom == 1);
    }
  }
}
