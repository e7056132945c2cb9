// Stand-in for the FairyGUI UI library: the root, screen scaling and windows.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    /// <summary>
    /// Screen scaling settings.
    /// </summary>
    public static class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight
        }
    }

    /// <summary>
    /// The top of the UI tree; a fresh one replaces a disposed one.
    /// </summary>
    public class GRoot : GComponent
    {
        static GRoot instance;

        public static GRoot inst
        {
            get { return instance != null && !instance.isDisposed ? instance : (instance = new GRoot()); }
        }

        GRoot()
        {
            name = "GRoot";
            width = 1080;
            height = 1920;
        }

        /// <summary>
        /// Sets the root size to the design size.
        /// </summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            width = designResolutionX;
            height = designResolutionY;
        }

        /// <summary>
        /// The shown object at a path like "MainUI/battle/txt_pipei", or null; a window gives its
        /// content pane.
        /// </summary>
        public GObject FindPath(string path)
        {
            string[] parts = path.Split('/');
            GObject found = Array.FindLast(GetChildren(), c => c.name == parts[0]);
            for (int i = 1; i < parts.Length && found != null; i++)
            {
                found = (found is Window window ? window.contentPane : found as GComponent)?.GetChild(parts[i]);
            }
            found = found is Window w ? w.contentPane : found;
            return found != null && found.IsVisibleOnScreen ? found : null;
        }

        /// <summary>
        /// One line per shown text, title, loader, progress bar and controller page.
        /// </summary>
        public void Dump(List<string> lines)
        {
            DumpChildren(null, lines);
        }
    }

    /// <summary>
    /// A component shown on the root with a content pane.
    /// </summary>
    public class Window : GComponent
    {
        GComponent pane;
        bool inited;
        bool updating;

        /// <summary>
        /// Adds the pane as the only content and takes its name.
        /// </summary>
        public GComponent contentPane
        {
            get { return pane; }
            set
            {
                if (pane != null)
                {
                    RemoveChild(pane);
                }
                pane = value;
                if (value != null)
                {
                    AddChild(value);
                    name = value.name;
                }
            }
        }

        /// <summary>
        /// Shown while it is a child of the root.
        /// </summary>
        public bool isShowing { get { return parent != null && parent == GRoot.inst; } }

        /// <summary>
        /// Runs OnInit the first time, adds the window to the root, then OnShown; a window
        /// already showing stays as it is.
        /// </summary>
        public void Show()
        {
            if (isShowing)
            {
                return;
            }
            if (!inited)
            {
                inited = true;
                OnInit();
            }
            if (!isShowing)
            {
                GRoot.inst.AddChild(this);
            }
            OnShown();
            if (!updating)
            {
                updating = true;
                UpdateLoop.Add(() =>
                {
                    if (!isShowing)
                    {
                        updating = false;
                        return true;
                    }
                    OnUpdate();
                    return false;
                });
            }
        }

        /// <summary>
        /// Removes the window from the root, then OnHide.
        /// </summary>
        public void Hide()
        {
            if (isShowing)
            {
                GRoot.inst.RemoveChild(this);
                OnHide();
            }
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        internal override void DumpTo(string path, List<string> lines)
        {
            if (pane?.SelfShown == true)
            {
                pane.DumpTo(path, lines);
            }
        }
    }
}
