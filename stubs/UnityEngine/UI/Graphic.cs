// Stand-in for UnityEngine.UI (Unity UI): Graphic, Image and Text.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
