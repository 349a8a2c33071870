/*
 * Inspector-callable helpers that spawn the "UIBlocks/Test" prefab as a TestUIBlock through
 * UIBlock.SpawnAndShow. Both spawn it non-modal and collapsible: one starts collapsed, the other
 * expanded.
 */
using UnityEngine;
using InBetween;
using AdvancedInspector;

namespace UserInterface.Examples {
public class UIExampleManager : Singleton<UIExampleManager> {
#region Logic

  [Inspect]
  public void SpawnCollapsedTestBlock () {
    UIBlock.SpawnAndShow<TestUIBlock>( "UIBlocks/Test", UIBlock.State.Collapsed, false, true );
  }

  [Inspect]
  public void SpawnExpandedTestBlock () {
    UIBlock.SpawnAndShow<TestUIBlock>( "UIBlocks/Test", UIBlock.State.Expanded, false, true );
  }

  protected override void AwakeBehavior () {
    base.AwakeBehavior();
  }

#endregion
}
}
