/*
 * BasicUIBlock that shows one page at a time from its page list. It opens the first page whenever
 * the block is about to expand.
 */
using UnityEngine;
using RSG;
using InBetween;
using DG.Tweening;
using AdvancedInspector;

using FootageSystem;

namespace UserInterface {
public class MessageUIBlock : BasicUIBlock {
#region Inspector

#region Serialized

  [SerializeField]
  protected MessageUIBlockPage[] _pages;

#endregion

#endregion

#region Data

#region Variables

#region Serialized

#endregion

#region Controlled

  [Inspect]
  public int currentPage {
    get; protected set;
  }

#endregion
#endregion
#region Accessors
#endregion
#endregion
#region Lifecycle
#endregion
#region Logic

  public void OpenPage (int index) {
    // A null page array or an index outside 0..Length-1 logs an error and leaves the current page
    // as it was.
    if ( _pages == null || index < 0 || index > _pages.Length - 1 ){
      LogE.Error( this, "Page " + index + " not found." );
      return;
    }

    // currentPage starts at 0. When index equals currentPage, Show's KillAndReset on that page's
    // tween replaces the fade-out with a fade-in from 0.
    if ( currentPage >= 0 ){
      _pages[currentPage].Hide();
    }

    _pages[index].Show();

    currentPage = index;
  }

  protected override void OnWillExpand () {
    base.OnWillExpand();

    OpenPage( 0 );
  }


#endregion
}
}
