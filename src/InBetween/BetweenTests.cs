using UnityEngine;
using DG.Tweening;

namespace InBetween {
    /// <summary>
    /// Checks that joined tweens have both finished before the promise resolves. Also checks that a
    /// promise returned from Then chains a second Between.
    /// </summary>
    public class BetweenTests : TestSystem.TestBehavior {
        protected override void Start() {
            base.Start();

            // Create some vars.
            float x = 0f;
            float y = 0f;
            float z = 0f;

            // Animate some vars together.
            new Between(
                DOTween.To(() => x, (val) => x = val, 1f, 0.25f)
            ).Join(
                DOTween.To(() => y, (val) => y = val, 1f, 0.15f)
            ).Promise().Then(() => {
                // Make sure our results match.
                Assert(x == 1f);
                // The two tweens start together, so the sequence runs 0.25 s, the longer of the
                // two.
                Assert(y == 1f);

                // Animate an additional variable.
                return new Between(
                    DOTween.To(() => z, (val) => z = val, 1f, 0.1f)
                ).Promise();
            }).Then(() => {
                // Make sure our result matches.
                Assert(z == 1f);
                Pass();
            });
        }
    }
}
