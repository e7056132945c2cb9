// Stand-in for the FairyGUI UI library: components, controllers and transitions.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Called when a transition has finished playing.
    /// </summary>
    public delegate void PlayCompleteCallback();

    /// <summary>
    /// An object holding children, controllers and transitions.
    /// </summary>
    public class GComponent : GObject
    {
        readonly List<GObject> children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren { get { return children.Count; } }

        /// <summary>
        /// Adds a child at the end, taking it from its old parent.
        /// </summary>
        public GObject AddChild(GObject child)
        {
            child.parent?.RemoveChild(child);
            children.Add(child);
            child.parent = this;
            return child;
        }

        /// <summary>
        /// Removes a child without disposing it.
        /// </summary>
        public void RemoveChild(GObject child)
        {
            if (children.Remove(child))
            {
                child.parent = null;
            }
        }

        public GObject[] GetChildren()
        {
            return children.ToArray();
        }

        /// <summary>
        /// The first child with this name, or null.
        /// </summary>
        public GObject GetChild(string name)
        {
            return children.Find(c => c.name == name);
        }

        public Controller GetController(string name)
        {
            return controllers.Find(c => c.name == name);
        }

        public Transition GetTransition(string name)
        {
            return transitions.Find(t => t.name == name);
        }

        /// <summary>
        /// Called after the children exist; extensions override it.
        /// </summary>
        public virtual void ConstructFromXML(XML cxml)
        {
        }

        public override void Dispose()
        {
            if (!isDisposed)
            {
                base.Dispose();
                Array.ForEach(children.ToArray(), c => c.Dispose());
            }
        }

        /// <summary>
        /// Lists controller pages and every shown child under this path.
        /// </summary>
        public void Dump(string path, List<string> lines)
        {
            DumpTo(path, lines);
        }

        internal override void DumpTo(string path, List<string> lines)
        {
            foreach (Controller c in controllers)
            {
                lines.Add(path + " page " + c.name + "=" + c.selectedIndex);
            }
            DumpChildren(path, lines);
        }

        /// <summary>
        /// Lists every shown child under the prefix (none for the root).
        /// </summary>
        internal void DumpChildren(string prefix, List<string> lines)
        {
            foreach (GObject child in children.ToArray())
            {
                if (child.SelfShown)
                {
                    child.DumpTo(prefix == null ? child.name : prefix + "/" + child.name, lines);
                }
            }
        }
    }

    /// <summary>
    /// A page switch of a component.
    /// </summary>
    public class Controller
    {
        public string name;
        public int pageCount;
        public readonly EventListener onChanged = new EventListener();
        int page;

        /// <summary>
        /// The current page; onChanged fires when it changes.
        /// </summary>
        public int selectedIndex
        {
            get { return page; }
            set
            {
                if (page != value)
                {
                    page = value;
                    onChanged.Call();
                }
            }
        }
    }

    /// <summary>
    /// An animation of a component; only its duration is simulated.
    /// </summary>
    public class Transition
    {
        public string name;
        public float duration;
        int lastRun;

        public void Play()
        {
            Play(null);
        }

        /// <summary>
        /// Plays backwards; takes the same time.
        /// </summary>
        public void PlayReverse()
        {
            Play(null);
        }

        /// <summary>
        /// Plays; onComplete runs once the duration has passed. A new run replaces one still
        /// playing.
        /// </summary>
        public void Play(PlayCompleteCallback onComplete)
        {
            int run = ++lastRun;
            float start = Time.time;
            UpdateLoop.Add(() =>
            {
                if (run != lastRun)
                {
                    return true;
                }
                if (Time.time - start < duration - UpdateLoop.Epsilon)
                {
                    return false;
                }
                onComplete?.Invoke();
                return true;
            });
        }
    }
}
