// Stand-in for the FairyGUI UI library: packages read from the XML view, the object factory and config.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// A sound item of a package.
    /// </summary>
    public class NAudioClip
    {
        public string name;
    }

    /// <summary>
    /// Global UI settings.
    /// </summary>
    public static class UIConfig
    {
        public static NAudioClip buttonSound;
    }

    /// <summary>
    /// Registers classes to build for package components.
    /// </summary>
    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();

        public static void SetPackageItemExtension(string url, Type type)
        {
            extensions[url] = type;
        }
    }

    /// <summary>
    /// A UI package: components and sounds from a Resources XML file.
    /// </summary>
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> packages = new Dictionary<string, UIPackage>();

        public string name;
        Dictionary<string, XElement> components;
        Dictionary<string, NAudioClip> sounds;

        /// <summary>
        /// Reads the package XML at a Resources path, once.
        /// </summary>
        public static UIPackage AddPackage(string assetPath)
        {
            TextAsset asset = Resources.Load<TextAsset>(assetPath);
            if (asset == null)
            {
                throw new ArgumentException("UI package not found: " + assetPath);
            }
            XElement root = XDocument.Parse(asset.text).Root;
            string pkgName = (string)root.Attribute("name");
            if (packages.TryGetValue(pkgName, out UIPackage existing))
            {
                return existing;
            }
            return packages[pkgName] = new UIPackage
            {
                name = pkgName,
                components = root.Elements("component").ToDictionary(e => (string)e.Attribute("name")),
                sounds = root.Elements("sound").Select(e => (string)e.Attribute("name")).ToDictionary(n => n, n => new NAudioClip { name = n })
            };
        }

        /// <summary>
        /// The asset at "ui://Package/Item" (sounds only), or null.
        /// </summary>
        public static object GetItemAssetByURL(string url)
        {
            string[] parts = url.Replace("ui://", "").Split('/');
            return parts.Length == 2 && packages.TryGetValue(parts[0], out UIPackage pkg)
                && pkg.sounds.TryGetValue(parts[1], out NAudioClip clip) ? clip : null;
        }

        /// <summary>
        /// Builds a fresh object tree for a package component.
        /// </summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            if (!packages.TryGetValue(pkgName ?? "", out UIPackage pkg) || !pkg.components.TryGetValue(resName ?? "", out XElement e))
            {
                throw new ArgumentException("UI component not found: " + pkgName + "/" + resName);
            }
            UIObjectFactory.extensions.TryGetValue("ui://" + pkgName + "/" + resName, out Type type);
            GComponent com = type != null ? (GComponent)Activator.CreateInstance(type) : new GComponent();
            com.name = resName;
            pkg.Fill(com, e).ConstructFromXML(new XML(e));
            return com;
        }

        /// <summary>
        /// Adds controllers, transitions and children from a component element.
        /// </summary>
        GComponent Fill(GComponent com, XElement e)
        {
            foreach (XElement c in e.Elements())
            {
                string tag = c.Name.LocalName;
                if (tag == "controller")
                {
                    com.controllers.Add(new Controller { name = (string)c.Attribute("name"), pageCount = (int)c.Attribute("pages") });
                }
                else if (tag == "transition")
                {
                    com.transitions.Add(new Transition { name = (string)c.Attribute("name"), duration = (float)c.Attribute("duration") });
                }
                else
                {
                    com.AddChild(CreateChild(c));
                }
            }
            return com;
        }

        /// <summary>
        /// Builds one child element with its name, visibility, text, gears and group.
        /// </summary>
        GObject CreateChild(XElement c)
        {
            string src = (string)c.Attribute("src");
            GObject obj = c.Name.LocalName switch
            {
                "text" => new GTextField(),
                "input" => new GTextInput(),
                "loader" => new GLoader(),
                "graph" => new GGraph(),
                "progress" => new GProgressBar(),
                "group" => new GGroup(),
                "button" => new GButton { checkMode = (string)c.Attribute("mode") == "Check" },
                "list" => new GList { packageName = name, itemName = (string)c.Attribute("item") },
                "component" when src != null => CreateObject(name, src),
                "component" => Fill(new GComponent(), c),
                _ => throw new FormatException("Unknown UI element: " + c.Name.LocalName)
            };
            obj.name = (string)c.Attribute("name") ?? "";
            obj.visible = (string)c.Attribute("visible") != "false";
            obj.text = (string)c.Attribute("text") ?? (string)c.Attribute("title") ?? obj.text;
            obj.groupName = (string)c.Attribute("group");
            obj.gears = ((string)c.Attribute("gear"))?.Split(';').Select(g => g.Split(':'))
                .Select(g => (g[0], g[1].Split(',').Select(int.Parse).ToArray())).ToList();
            return obj;
        }
    }

    /// <summary>
    /// Display settings of a UIPanel.
    /// </summary>
    public class Container
    {
        public RenderMode renderMode;
        public Vector2 scale = Vector2.one;
        public float rotationX;
    }

    /// <summary>
    /// Shows a package component on a GameObject, e.g. a head bar.
    /// </summary>
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        public Container container = new Container();
        GComponent view;

        /// <summary>
        /// Built from the package on first access.
        /// </summary>
        public GComponent ui
        {
            get
            {
                if (view == null && packageName != null && componentName != null)
                {
                    view = UIPackage.CreateObject(packageName, componentName).asCom;
                    view.ownerPanel = this;
                }
                return view;
            }
        }

        void OnDestroy()
        {
            view?.Dispose();
        }
    }
}

namespace FairyGUI.Utils
{
    /// <summary>
    /// An element of the package XML.
    /// </summary>
    public class XML
    {
        readonly XElement element;

        public XML(XElement element)
        {
            this.element = element;
        }

        public string name { get { return element.Name.LocalName; } }

        /// <summary>
        /// An attribute value, or null.
        /// </summary>
        public string GetAttribute(string attrName)
        {
            return (string)element.Attribute(attrName);
        }
    }
}
