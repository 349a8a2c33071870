/*
 * Base for a pooled overlay bound to one map node through Initialize.
 */
namespace MapSystem
{
    public abstract class MapNodeOverlay : PooledBehavior
    {
        protected MapNode _node;

        public virtual void Initialize(MapNode node)
        {
            _node = node;
        }
    }
}
