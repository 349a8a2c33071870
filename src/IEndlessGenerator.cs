/// <summary>
/// Makes and removes the content of an endless strip for EndlessWatcher, which finds it on its own
/// GameObject. Ranges are [start, end) and may be infinite.
/// </summary>
public interface IEndlessGenerator {
    void CreateElementsInRange (float start, float end);
    void DestroyElementsInRange (float start, float end);
}
