/*
 * Base for nodes of the map tree. Each node holds its children list and parent link and tracks
 * visibility, selection, interactivity and lock state. Selecting a node enables the colliders and
 * overlays of its direct children, and unselecting turns them off again, so only one level of the
 * tree is tappable at a time. Show, Hide and Unlock only record state here. Subclasses add the
 * visuals and must supply ShowOverlay and HideOverlay, which Interactive and Noninteractive call.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

namespace MapSystem
{
    public abstract class MapNode : PooledBehavior
    {
        public enum VisibilityState
        {
            Hidden, Visible
        }

        public enum SelectedState
        {
            Unselected, Selected
        }

        public enum InteractiveState
        {
            Noninteractive, Interactive
        }

        public enum LockedState
        {
            Locked, Unlocked
        }

        [SerializeField, NotNull]
        protected GameObject _childrenContainer;
        
        [SerializeField, NotNull]
        protected SphereCollider _collider;

        public SphereCollider collider
        {
            get { return _collider; }
        }

        protected MapNodeOverlay _overlay;

        public MapNode parent { get; set; }

        public List<MapNode> children { get; protected set; }

        [Inspect]
        public string id { get; protected set; }

        public InteractiveState interactiveState { get; protected set; }
        public LockedState lockedState { get; protected set; }
        public SelectedState selectedState { get; protected set; }
        public VisibilityState visibilityState { get; protected set; }

        public virtual void AddChild(MapNode child)
        {
            // Parented without keeping world position, so the child's local transform places it
            // inside the children container.
            child.transform.SetParent(_childrenContainer.transform, false);
            children.Add(child);
            child.parent = this;
            
            // A child added under an already selected node is made tappable at once, matching what
            // Select did for the existing children.
            if (selectedState == SelectedState.Selected)
            {
                child.collider.enabled = true;
                child.Interactive();
            }
        }

        /// <summary>
        /// Searches the whole subtree depth-first, not only the direct children.
        /// </summary>
        public bool ContainsDescendant(MapNode node)
        {
            foreach (var child in children)
            {
                if (child == node)
                    return true;

                if (child.ContainsDescendant(node))
                    return true;
            }

            return false;
        }

        public virtual void Hide(bool immediately = false)
        {
            visibilityState = VisibilityState.Hidden;
        }

        public virtual void Initialize(string id)
        {
            this.id = id;
        }

        public virtual void Interactive()
        {
            interactiveState = InteractiveState.Interactive;
            ShowOverlay();
        }

        protected abstract void HideOverlay();

        public virtual void Noninteractive()
        {
            interactiveState = InteractiveState.Noninteractive;
            HideOverlay();
        }

        public virtual void OnSelected()
        {
        }

        public virtual void RemoveChild(MapNode child)
        {
            // The child is disabled and dropped from the list; its parent link and transform
            // parent are left as they are here.
            child.collider.enabled = false;
           
            child.Noninteractive();
            children.Remove(child);
        }

        public virtual void Select()
        {
            foreach (var child in children)
            {
                child.collider.enabled = true;
                child.Interactive();
            }
            
            selectedState = SelectedState.Selected;
        }

        public virtual void Show(bool immediately = false)
        {
            visibilityState = VisibilityState.Visible;
        }

        public void ShowWithChildren(bool immediately = false)
        {
            Show(immediately);
            foreach (var child in children)
            {
                // Recurses through the whole subtree, unlike ShowChildren and HideChildren, which
                // touch only direct children.
                child.ShowWithChildren(immediately);
            }
        }

        protected void HideChildren()
        {
            foreach (var child in children)
            {
                child.Hide();
            }
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();
            
            // Created on awake, so AddChild and the child loops rely on the node having awoken
            // first.
            children = new List<MapNode>();
        }

        protected void ShowChildren()
        {
            foreach (var child in children)
            {
                child.Show();
            }
        }

        protected abstract void ShowOverlay();

        public virtual void Unlock(bool immediately = false)
        {
            lockedState = LockedState.Unlocked;
        }

        public virtual void Unselect()
        {
            // Reverses Select for every direct child and leaves deeper descendants as they were.
            foreach (var child in children)
            {
                child.collider.enabled = false;
                child.Noninteractive();
            }

            selectedState = SelectedState.Unselected;
        }
    }
}
