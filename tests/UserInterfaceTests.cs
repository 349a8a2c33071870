/*
 * Drives both user-interface layers. The new one uses blocks that UIManager keeps collapsed in a
 * row or expanded in a stack, with blur, a close button, the back key and taps. The old one uses
 * windows, a menu button and icon buttons, and elements, pages and transitions are checked one at
 * a time. Components are built inactive, their private fields are set by name, and only then are
 * they activated, so they wake already wired. Checks read positions, scales and alphas after
 * enough engine time for the animations to finish.
 */
using System.Linq;
using InputSystem;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.Elements;
using UserInterface.Examples;
using UIIconButton = UserInterface_Old.UIIconButton;
using UIMenuButtonManager = UserInterface_Old.UIMenuButtonManager;
using UIWindow = UserInterface_Old.UIWindow;
using UIManager = UserInterface.UIManager;
using UserInterface_Old.Examples;
using ViewportSystem;
using Xunit;
using State = UserInterface.UIBlock.State;
using OldButton = UserInterface_Old.Elements.UIButton;

namespace Games.Tests {
  public class UserInterfaceTests {
    static CanvasGroup Group (string name = "Group") => new GameObject(name).AddComponent<CanvasGroup>();
    static Button NewButton () => new GameObject("Button").AddComponent<Button>();
    /// <summary>
    /// Block layout lives on the parent UIBlockContainer, so position and scale checks read it
    /// rather than the block.
    /// </summary>
    static UIBlockContainer Box (UIBlock block) => block.transform.parent.GetComponent<UIBlockContainer>();
    /// <summary>
    /// Spawns from the UIBlocks/Test resource path; modal and collapsible default to a non-modal
    /// block that can collapse.
    /// </summary>
    static TestUIBlock Spawn (State state, bool modal = false, bool collapsible = true) => UIBlock.SpawnAndShow<TestUIBlock>("UIBlocks/Test", state, modal, collapsible);

    /// <summary>
    /// fields must come in name/value pairs; each pair is written by name while the object is
    /// inactive, before its components wake.
    /// </summary>
    static T Make<T> (string name, params object[] fields) where T : Component {
      var go = Host.Inactive(name);
      var component = go.AddComponent<T>();
      for (var i = 0; i < fields.Length; i += 2) Host.Set(component, (string)fields[i], fields[i + 1]);
      go.SetActive(true);
      return component;
    }

    /// <summary>
    /// The close button's visibility is read from its CanvasGroup alpha: 1 when shown, 0 when
    /// hidden.
    /// </summary>
    static float CloseAlpha (UIManager ui) => Host.Get<OldButton>(ui, "_closeButton").GetComponent<CanvasGroup>().alpha;

    // Escape → InputListener → InputEventStream → UIManager collapses the front block after 0.1 s; a non-collapsible one stays.
    [Fact]
    public void BackButton_CollapsesFrontBlock () {
      Host.StartUI();
      new GameObject("Input").AddComponent<InputListener>();
      var block = Spawn(State.Expanded);
      Engine.RunFor(1);
      Input.PressKey(KeyCode.Escape);
      // One frame after Escape the block is still expanded, because the collapse waits its delay.
      Engine.Frame();
      Assert.Equal(State.Expanded, block.state);
      Engine.RunFor(0.15f);
      Assert.Equal(State.Collapsed, block.state);
      var fixedBlock = Spawn(State.Expanded, false, false);
      Input.PressKey(KeyCode.Escape);
      // The close request reaches the non-collapsible block but leaves it expanded.
      Engine.RunFor(0.3f);
      Assert.Equal(State.Expanded, fixedBlock.state);
    }

    // UIExampleManager spawns test blocks; collapsed row and expanded stack, blur and close button; clicking close collapses.
    [Fact]
    public void Blocks_SpawnLayOutAndClose () {
      var ui = Host.StartUI();
      var examples = UIExampleManager.instance;
      examples.SpawnCollapsedTestBlock();
      examples.SpawnCollapsedTestBlock();
      examples.SpawnExpandedTestBlock();
      Engine.RunFor(2);
      // The index checks below assume the blocks come back in spawn order.
      var blocks = Object.FindObjectsOfType<TestUIBlock>();
      Assert.Equal(new[] { State.Collapsed, State.Collapsed, State.Expanded }, blocks.Select(b => b.state));
      // The two collapsed blocks sit side by side at x -0.08125 and +0.08125, z -0.25, each scaled
      // to 0.0875.
      Assert.Equal(new Vector3(-0.08125f, Box(blocks[0]).position.y, -0.25f), Box(blocks[0]).position);
      Assert.Equal(0.08125f, Box(blocks[1]).position.x, 3);
      Assert.Equal(0.0875f, Box(blocks[1]).scale, 4);
      // The expanded block sits at the origin at scale 0.9238, and its transition has reached 1
      // while the collapsed ones stay at 0.
      Assert.Equal(Vector3.zero, Box(blocks[2]).position);
      Assert.Equal(0.9238f, Box(blocks[2]).scale, 4);
      Assert.Equal(new[] { 0f, 0f, 1f }, blocks.Select(b => b.transition));
      Assert.Equal(1f, blocks[2].transform.localScale.x);
      // An expanded block turns full blur on; the close click collapses it and brings blur and the
      // close button back to 0.
      Assert.Equal(1f, ViewportManager.instance.blur);
      Assert.Equal(1f, CloseAlpha(ui));
      Host.Click(ui, "CloseButton");
      Engine.RunFor(1);
      Assert.Equal(State.Collapsed, blocks[2].state);
      Assert.Equal(0f, ViewportManager.instance.blur);
      Assert.Equal(0f, CloseAlpha(ui));
    }

    // Non-modal expand replaces, modal stacks (front only interactive), non-collapsible front hides close, HideAndRemove.
    [Fact]
    public void Blocks_ModalStacksAndRemove () {
      var ui = Host.StartUI();
      var a = Spawn(State.Collapsed);
      var b = Spawn(State.Expanded);
      // Expanding a non-modal block collapses the expanded non-modal one.
      a.Expand();
      Engine.RunFor(1);
      Assert.Equal(State.Collapsed, b.state);
      var modal = Spawn(State.Expanded, true);
      Engine.RunFor(1);
      // A modal block stacks on top instead, so a stays expanded but is no longer interactive.
      Assert.Equal(State.Expanded, a.state);
      Assert.True(modal.interactive && !a.interactive);
      // The block behind is pushed back and up relative to the front scale: z by +0.5 and y by
      // +0.35.
      Assert.Equal(Box(modal).scale + 0.5f, Box(a).position.z, 4);
      Assert.Equal(Box(modal).scale + 0.35f, Box(a).position.y, 4);
      var fixedBlock = Spawn(State.Expanded, true, false);
      Engine.RunFor(1);
      // A non-collapsible front block hides the close button, and the collapsed row moves back to
      // z -0.75 while three blocks are stacked.
      Assert.Equal(0f, CloseAlpha(ui));
      Assert.Equal(-0.75f, Box(b).position.z, 4);
      // The close click leaves the non-collapsible block expanded.
      ui.OnCloseButtonClicked();
      Assert.Equal(State.Expanded, fixedBlock.state);
      fixedBlock.HideAndRemove();
      Engine.RunFor(2);
      Assert.False(fixedBlock.gameObject.activeSelf);
      // After removal the collapsible modal is in front again, so the close button returns and the
      // row goes back to z -0.25.
      Assert.Equal(1f, CloseAlpha(ui));
      Assert.Equal(-0.25f, Box(b).position.z, 4);
    }

    // A tap on a collapsed block expands it, on an expanded one does nothing, on empty space collapses; Hide/Show move the plane.
    [Fact]
    public void Blocks_TapsAndPlaneVisibility () {
      var ui = Host.StartUI();
      var block = Spawn(State.Collapsed);
      // The block needs time to animate into place before a world tap can hit its container.
      Engine.RunFor(1.5f);
      Host.TapWorld(Box(block).transform.position);
      Engine.RunFor(1);
      Assert.Equal(State.Expanded, block.state);
      Host.TapWorld(Box(block).transform.position);
      Engine.RunFor(1);
      Assert.Equal(State.Expanded, block.state);
      // A screen point away from any block collapses whatever is expanded.
      Host.Tap(new Vector2(5, 1075));
      Engine.RunFor(1);
      Assert.Equal(State.Collapsed, block.state);
      var plane = Host.Get<GameObject>(ui, "_plane").transform;
      ui.Hide();
      Engine.RunFor(1);
      // Hide moves the plane to z -0.5 and Show moves it to z 1.
      Assert.Equal(-0.5f, plane.position.z, 4);
      ui.Show();
      Engine.RunFor(1);
      Assert.Equal(1f, plane.position.z, 4);
    }

    // MessageUIBlock pages fade across, the new page's FadeInTransition waits then fades in, bad index ignored, expand opens page 0.
    [Fact]
    public void MessageBlock_PagesAndFadeIn () {
      Host.StartUI();
      var fadeGroup = Group();
      // Only page 1 carries the fade, which waits 0.5 s before fading its own group.
      var fade = Make<FadeInTransition>("Fade", "_canvasGroup", fadeGroup);
      fade.fadeDelay = 0.5f;
      var g0 = Group("Page0");
      var g1 = Group("Page1");
      var pages = new[] { Make<MessageUIBlockPage>("P0", "_canvasGroup", g0), Make<MessageUIBlockPage>("P1", "_canvasGroup", g1, "_transitions", new[] { fade }) };
      var expanded = Group("Expanded");
      var block = Make<MessageUIBlock>("Message", "_canvasGroup", Group(), "_collapsedGroup", Group(), "_expandedGroup", expanded, "_pages", pages);
      block.OpenPage(1);
      Engine.RunFor(0.6f);
      Assert.False(g0.gameObject.activeSelf);
      // At 0.6 s page 0 is off and page 1 is fully shown, but the delayed fade group is still at
      // 0.
      Assert.Equal((1f, 0f), (g1.alpha, fadeGroup.alpha));
      Engine.RunFor(1.5f);
      Assert.Equal(1f, fadeGroup.alpha);
      // There are only two pages, so index 2 is logged and ignored and page 1 stays current.
      block.OpenPage(2);
      Assert.Equal(1, block.currentPage);
      Assert.Contains(Debug.logs, l => l.Contains("Page 2 not found"));
      UIManager.instance.AddBlock(block);
      // Expanding the block through the manager reopens page 0 and hides page 1.
      block.Expand();
      Engine.RunFor(1);
      Assert.Equal(0, block.currentPage);
      Assert.True(g0.gameObject.activeSelf && !g1.gameObject.activeSelf);
      Assert.Equal(1f, expanded.alpha);
    }

    // UIElement fades (a new fade stops the other), UIButton.interactable dims its contents, UISpinner turns in a loop.
    [Fact]
    public void Elements_FadeDimAndSpin () {
      Host.Start();
      var group = Group();
      var element = Make<UIElement>("Element", "_canvasGroup", group);
      element.HideFade();
      Engine.RunFor(0.1f);
      // Partway through the hide, alpha is between the ends; the show that follows still reaches 1
      // within 0.3 s.
      Assert.InRange(group.alpha, 0.1f, 0.9f);
      element.ShowFade();
      Engine.RunFor(0.3f);
      Assert.Equal(1f, group.alpha);
      var contents = Group();
      var button = Make<UserInterface.Elements.UIButton>("Button", "_canvasGroup", Group(), "_button", NewButton(), "_contents", contents);
      button.interactable = false;
      // Turning interaction off dims the contents group to 0.33, and turning it back on restores
      // 1.
      Assert.Equal((false, 0.33f), (button.interactable, contents.alpha));
      button.interactable = true;
      Assert.Equal(1f, contents.alpha);
      var icon = new GameObject("Icon").AddComponent<Image>();
      Make<UISpinner>("Spinner", "_canvasGroup", Group(), "_icon", icon);
      Engine.RunFor(0.25f);
      // The angle is 270 after 0.25 s and again one second later, which fits a loop whose length
      // divides one second.
      Assert.Equal(270f, icon.transform.localEulerAngles.z, 0);
      Engine.RunFor(1);
      Assert.Equal(270f, icon.transform.localEulerAngles.z, 0);
    }

    // The menu button's callback opens the CubeUI window; ColorUI's button hides the cube; the close button returns the window to the pool.
    [Fact]
    public void Window_CubeColorUIHidesCube () {
      Host.Start();
      var menuButton = NewButton();
      var menu = Make<UIMenuButtonManager>("Menu", "_button", Make<OldButton>("MenuButton", "_canvasGroup", Group(), "_button", menuButton));
      var cube = Make<Cube>("Cube", "_meshRenderer", new GameObject("Mesh").AddComponent<MeshRenderer>());
      // Invoking the wrapped Button's onClick runs the menu callback that opens the window holding
      // ColorUI.
      menuButton.onClick.Invoke();
      var color = Assert.Single(Object.FindObjectsOfType<ColorUI>());
      var window = color.GetComponent<UIWindow>();
      Assert.Same(UserInterface_Old.UIManager.instance.transform, window.transform.parent);
      Host.Click(color, "ColorButton");
      Assert.False(cube.gameObject.activeSelf);
      Host.Click(color, "CloseButton");
      Assert.False(window.gameObject.activeSelf);
      // CreateAndShowWindow hands back the same window object that the close button deactivated.
      Assert.Same(window, UserInterface_Old.UIManager.instance.CreateAndShowWindow("CubeUI"));
      window.hasCloseButton = false;
      // Turning hasCloseButton off deactivates the window's CloseButton child at once.
      Assert.False(window.transform.Find("CloseButton").gameObject.activeSelf);
    }

    // UIIconButton visibility shows/hides by fade or at once; setting at once stops a running fade.
    [Fact]
    public void IconButton_Visibility () {
      Host.Start();
      var group = Group();
      var icon = Make<UIIconButton>("Icon", "_canvasGroup", group, "_button", NewButton());
      // Hide(true) sets alpha straight to 0, while Show(false) fades it in over time.
      icon.visibility.Hide(true);
      Assert.Equal(0f, group.alpha);
      icon.visibility.Show(false);
      Engine.RunFor(0.1f);
      Assert.InRange(group.alpha, 0.1f, 0.9f);
      // An immediate Hide during a running fade stops that fade, so alpha stays at 0 afterwards.
      icon.visibility.Hide(true);
      Engine.RunFor(0.3f);
      Assert.Equal(0f, group.alpha);
      icon.visibility.Show(false);
      Engine.RunFor(0.3f);
      Assert.Equal(1f, group.alpha);
    }
  }
}
