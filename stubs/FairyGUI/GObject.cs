// Stand-in for the FairyGUI UI library: the base UI object, click events and relations.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Event handler without arguments.
    /// </summary>
    public delegate void EventCallback0();

    /// <summary>
    /// Relation kinds; relations have no effect here.
    /// </summary>
    public enum RelationType
    {
        Size
    }

    /// <summary>
    /// A list of handlers for one event.
    /// </summary>
    public class EventListener
    {
        readonly List<EventCallback0> handlers = new List<EventCallback0>();

        public void Add(EventCallback0 callback)
        {
            handlers.Add(callback);
        }

        /// <summary>
        /// Replaces all handlers with this one.
        /// </summary>
        public void Set(EventCallback0 callback)
        {
            handlers.Clear();
            handlers.Add(callback);
        }

        /// <summary>
        /// Runs every handler, in the order added; one that throws is logged and the rest still run.
        /// </summary>
        public void Call()
        {
            Array.ForEach(handlers.ToArray(), h => PlayerLoop.Guard(() => h()));
        }
    }

    /// <summary>
    /// Base of every UI object.
    /// </summary>
    public class GObject
    {
        public string name = "";
        public Vector3 position;
        public Vector2 scale = Vector2.one;
        public float width;
        public float height;
        public int sortingOrder;
        public bool visible = true;
        string shownText = "";
        EventListener clickListener;
        internal List<(string controller, int[] pages)> gears;
        internal string groupName;
        internal UIPanel ownerPanel;

        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }

        public virtual string text
        {
            get { return shownText; }
            set { shownText = value ?? ""; }
        }

        public EventListener onClick
        {
            get { return clickListener ?? (clickListener = new EventListener()); }
        }

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GList asList { get { return this as GList; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }

        /// <summary>
        /// Relations are not simulated.
        /// </summary>
        public void AddRelation(GObject target, RelationType relationType)
        {
        }

        /// <summary>
        /// Takes the size of the root.
        /// </summary>
        public void MakeFullScreen()
        {
            width = GRoot.inst.width;
            height = GRoot.inst.height;
        }

        /// <summary>
        /// Removes the object from its parent; a component also disposes its children.
        /// </summary>
        public virtual void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;
                if (parent != null && !parent.isDisposed)
                {
                    parent.RemoveChild(this);
                }
            }
        }

        /// <summary>
        /// Clicks the object: a Check button flips, then the handlers run.
        /// </summary>
        public void FireClick()
        {
            if (this is GButton button && button.checkMode)
            {
                button.selected = !button.selected;
            }
            clickListener?.Call();
        }

        /// <summary>
        /// Every gear allows its controller's current page.
        /// </summary>
        bool GearsAllow
        {
            get
            {
                return gears == null || parent == null || gears.TrueForAll(g =>
                    !(parent.GetController(g.controller) is Controller c) || Array.IndexOf(g.pages, c.selectedIndex) >= 0);
            }
        }

        /// <summary>
        /// The group this object belongs to, if any, shows.
        /// </summary>
        bool GroupShown
        {
            get
            {
                return groupName == null || parent == null
                    || !(parent.GetChild(groupName) is GObject group) || group == this || group.SelfShown;
            }
        }

        /// <summary>
        /// Shown by itself: visible, allowed by its gears and its group.
        /// </summary>
        internal bool SelfShown { get { return !isDisposed && visible && GearsAllow && GroupShown; } }

        /// <summary>
        /// Effectively visible: shown itself and every ancestor up to a live root.
        /// </summary>
        public bool IsVisibleOnScreen
        {
            get
            {
                return SelfShown && (parent != null ? parent.IsVisibleOnScreen
                    : this is GRoot ? this == GRoot.inst : ownerPanel && ownerPanel.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Adds this object's line for the view, if it has one.
        /// </summary>
        internal virtual void DumpTo(string path, List<string> lines)
        {
        }
    }
}
