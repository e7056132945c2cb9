// Stand-in for the FairyGUI UI library: the base UI object, click events and relations.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>Event handler without arguments.</summary>
    public delegate void EventCallback0();

    /// <summary>Relation kinds; relations have no effect here.</summary>
    public enum RelationType
    {
        Width,
        Height,
        Size
    }

    /// <summary>A list of handlers for one event.</summary>
    public class EventListener
    {
        readonly List<EventCallback0> _handlers = new List<EventCallback0>();

        /// <summary>Adds a handler.</summary>
        public void Add(EventCallback0 callback) => _handlers.Add(callback);

        /// <summary>Replaces all handlers with this one.</summary>
        public void Set(EventCallback0 callback)
        {
            _handlers.Clear();
            _handlers.Add(callback);
        }

        /// <summary>Runs every handler, in the order added.</summary>
        public void Call()
        {
            foreach (EventCallback0 handler in _handlers.ToArray())
            {
                handler();
            }
        }
    }

    /// <summary>Base of every UI object.</summary>
    public class GObject
    {
        public string name = "";
        public Vector3 position;
        public Vector2 scale = Vector2.one;
        public float width;
        public float height;
        public int sortingOrder;
        public bool visible = true;
        string _text = "";
        EventListener _onClick;
        internal List<(string controller, int[] pages)> gears;
        internal string groupName;
        internal UIPanel ownerPanel;

        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }

        /// <summary>Text shown by the object.</summary>
        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        public EventListener onClick => _onClick ?? (_onClick = new EventListener());

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GTextField asTextField => this as GTextField;
        public GLoader asLoader => this as GLoader;
        public GGraph asGraph => this as GGraph;
        public GList asList => this as GList;
        public GProgressBar asProgress => this as GProgressBar;

        /// <summary>Relations are not simulated.</summary>
        public void AddRelation(GObject target, RelationType relationType)
        {
        }

        /// <summary>Takes the size of the root.</summary>
        public void MakeFullScreen()
        {
            width = GRoot.inst.width;
            height = GRoot.inst.height;
        }

        /// <summary>Removes the object from its parent and disposes its children.</summary>
        public virtual void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            if (parent != null && !parent.isDisposed)
            {
                parent.RemoveChild(this);
            }
        }

        /// <summary>Clicks the object: a Check button flips, then the handlers run.</summary>
        public void FireClick()
        {
            GButton button = this as GButton;
            if (button != null && button.mode == ButtonMode.Check)
            {
                button.selected = !button.selected;
            }
            _onClick?.Call();
        }

        /// <summary>Shown by itself: visible, allowed by its gears and its group.</summary>
        internal bool SelfShown
        {
            get
            {
                if (isDisposed || !visible)
                {
                    return false;
                }
                if (gears != null && parent != null)
                {
                    foreach (var gear in gears)
                    {
                        Controller c = parent.GetController(gear.controller);
                        if (c != null && System.Array.IndexOf(gear.pages, c.selectedIndex) < 0)
                        {
                            return false;
                        }
                    }
                }
                if (groupName != null && parent != null)
                {
                    GObject group = parent.GetChild(groupName);
                    if (group != null && group != this && !group.SelfShown)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Effectively visible: shown itself and every ancestor up to a live root.</summary>
        public bool IsVisibleOnScreen
        {
            get
            {
                if (!SelfShown)
                {
                    return false;
                }
                if (parent != null)
                {
                    return parent.IsVisibleOnScreen;
                }
                if (this is GRoot)
                {
                    return this == GRoot.inst;
                }
                return ownerPanel && ownerPanel.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Adds this object's line for the view, if it has one.</summary>
        internal virtual void DumpTo(string path, List<string> lines)
        {
        }
    }
}
