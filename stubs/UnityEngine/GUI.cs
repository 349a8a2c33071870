// Stand-in for UnityEngine (Unity engine): immediate-mode GUI buttons hit by the frame's mouse click.
namespace UnityEngine
{
    public static class GUI
    {
        // True when the click given for this frame (Input.ClickMouse, GUI coordinates) lies inside the rect.
        public static bool Button(Rect position, string text) => Input.mouseClick is Vector2 p && position.Contains(p);
    }
}
