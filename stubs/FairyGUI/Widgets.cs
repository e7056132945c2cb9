// Stand-in for the FairyGUI UI library: buttons, text, loaders, graphs, lists, progress bars, groups.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Renders list item number index into item.
    /// </summary>
    public delegate void ListItemRenderer(int index, GObject item);

    /// <summary>
    /// A button; in Check mode a click flips selected.
    /// </summary>
    public class GButton : GObject
    {
        public string title = "";
        public bool selected;
        internal bool checkMode;

        public override string text
        {
            get { return title; }
            set { title = value ?? ""; }
        }

        internal override void DumpTo(string path, List<string> lines)
        {
            lines.Add(path + " title=" + title + (checkMode ? " selected=" + selected : ""));
        }
    }

    /// <summary>
    /// A text label.
    /// </summary>
    public class GTextField : GObject
    {
        internal override void DumpTo(string path, List<string> lines)
        {
            lines.Add(path + " text=" + text);
        }
    }

    public class GTextInput : GTextField
    {
    }

    /// <summary>
    /// Shows an image by url, tinted by color.
    /// </summary>
    public class GLoader : GObject
    {
        public string url = "";
        public Color color = Color.white;

        internal override void DumpTo(string path, List<string> lines)
        {
            lines.Add(path + " url=" + url + " color=#" + Hex(color.r) + Hex(color.g) + Hex(color.b));
        }

        static string Hex(float v)
        {
            return ((int)Math.Round(Math.Clamp(v, 0f, 1f) * 255)).ToString("X2");
        }
    }

    /// <summary>
    /// Holds a 3D object shown inside the UI.
    /// </summary>
    public class GGraph : GObject
    {
        internal GoWrapper wrapper;

        public void SetNativeObject(GoWrapper wrapper)
        {
            this.wrapper = wrapper;
        }
    }

    /// <summary>
    /// Wraps a GameObject for display in a GGraph.
    /// </summary>
    public class GoWrapper
    {
        GameObject target;

        public GoWrapper(GameObject target)
        {
            this.target = target;
        }

        /// <summary>
        /// Destroys the wrapped GameObject.
        /// </summary>
        public void Dispose()
        {
            if (target)
            {
                UnityEngine.Object.Destroy(target);
            }
            target = null;
        }
    }

    /// <summary>
    /// A list whose items are built from one package component, named "0", "1", ...
    /// </summary>
    public class GList : GComponent
    {
        public ListItemRenderer itemRenderer;
        internal string packageName;
        internal string itemName;
        int itemCount;

        /// <summary>
        /// Virtual lists are not simulated; items are always built.
        /// </summary>
        public void SetVirtual()
        {
        }

        /// <summary>
        /// Setting it rebuilds the items and renders each.
        /// </summary>
        public int numItems
        {
            get { return itemCount; }
            set
            {
                Array.ForEach(GetChildren(), item => item.Dispose());
                itemCount = value;
                for (int i = 0; i < value; i++)
                {
                    GObject item = UIPackage.CreateObject(packageName, itemName);
                    item.name = i.ToString(CultureInfo.InvariantCulture);
                    AddChild(item);
                }
                RefreshVirtualList();
            }
        }

        /// <summary>
        /// Renders every item again.
        /// </summary>
        public void RefreshVirtualList()
        {
            GObject[] items = GetChildren();
            for (int i = 0; i < items.Length; i++)
            {
                itemRenderer?.Invoke(i, items[i]);
            }
        }
    }

    public class GProgressBar : GObject
    {
        public double value;

        internal override void DumpTo(string path, List<string> lines)
        {
            lines.Add(path + " value=" + value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// A named group; members shown only while it shows.
    /// </summary>
    public class GGroup : GObject
    {
    }
}
