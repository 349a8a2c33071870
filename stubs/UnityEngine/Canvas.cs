// Stand-in for UnityEngine (Unity engine): Canvas and CanvasGroup.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float _alpha = 1f;

        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}
