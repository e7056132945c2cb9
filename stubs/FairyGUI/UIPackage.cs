// Stand-in for the FairyGUI UI library: packages read from the XML view, the object factory and config.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>A sound item of a package.</summary>
    public class NAudioClip
    {
        public string name;
    }

    /// <summary>Global UI settings.</summary>
    public static class UIConfig
    {
        public static NAudioClip buttonSound;
    }

    /// <summary>Registers classes to build for package components.</summary>
    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();

        public static void SetPackageItemExtension(string url, Type type) => extensions[url] = type;
    }

    /// <summary>A UI package: components and sounds from a Resources XML file.</summary>
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();

        public string name;
        readonly Dictionary<string, XElement> _components = new Dictionary<string, XElement>();
        readonly Dictionary<string, NAudioClip> _sounds = new Dictionary<string, NAudioClip>();

        /// <summary>Reads the package XML at a Resources path, once.</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            TextAsset asset = Resources.Load<TextAsset>(assetPath);
            if (asset == null)
            {
                throw new ArgumentException("UI package not found: " + assetPath);
            }
            XElement root = XDocument.Parse(asset.text).Root;
            string pkgName = (string)root.Attribute("name");
            if (_packages.TryGetValue(pkgName, out UIPackage existing))
            {
                return existing;
            }
            UIPackage pkg = new UIPackage { name = pkgName };
            foreach (XElement e in root.Elements("component"))
            {
                pkg._components[(string)e.Attribute("name")] = e;
            }
            foreach (XElement e in root.Elements("sound"))
            {
                string sound = (string)e.Attribute("name");
                pkg._sounds[sound] = new NAudioClip { name = sound };
            }
            _packages[pkgName] = pkg;
            return pkg;
        }

        /// <summary>The asset at "ui://Package/Item" (sounds only), or null.</summary>
        public static object GetItemAssetByURL(string url)
        {
            string[] parts = url.Replace("ui://", "").Split('/');
            if (parts.Length == 2 && _packages.TryGetValue(parts[0], out UIPackage pkg)
                && pkg._sounds.TryGetValue(parts[1], out NAudioClip clip))
            {
                return clip;
            }
            return null;
        }

        /// <summary>Builds a fresh object tree for a package component.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            if (!_packages.TryGetValue(pkgName ?? "", out UIPackage pkg) || !pkg._components.TryGetValue(resName ?? "", out XElement e))
            {
                throw new ArgumentException("UI component not found: " + pkgName + "/" + resName);
            }
            UIObjectFactory.extensions.TryGetValue("ui://" + pkgName + "/" + resName, out Type type);
            GComponent com = type != null ? (GComponent)Activator.CreateInstance(type) : new GComponent();
            com.name = resName;
            pkg.Fill(com, e);
            com.ConstructFromXML(new XML(e));
            return com;
        }

        /// <summary>Adds controllers, transitions and children from a component element.</summary>
        void Fill(GComponent com, XElement e)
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
                    float duration = float.Parse((string)c.Attribute("duration"), CultureInfo.InvariantCulture);
                    com.transitions.Add(new Transition { name = (string)c.Attribute("name"), duration = duration });
                }
                else
                {
                    com.AddChild(CreateChild(c));
                }
            }
        }

        /// <summary>Builds one child element.</summary>
        GObject CreateChild(XElement c)
        {
            GObject obj;
            switch (c.Name.LocalName)
            {
                case "text": obj = new GTextField(); break;
                case "input": obj = new GTextInput(); break;
                case "loader": obj = new GLoader(); break;
                case "graph": obj = new GGraph(); break;
                case "progress": obj = new GProgressBar(); break;
                case "group": obj = new GGroup(); break;
                case "button":
                    obj = new GButton { mode = (string)c.Attribute("mode") == "Check" ? ButtonMode.Check : ButtonMode.Common };
                    break;
                case "list":
                    obj = new GList { packageName = name, itemName = (string)c.Attribute("item") };
                    break;
                case "component":
                    string src = (string)c.Attribute("src");
                    if (src != null)
                    {
                        obj = CreateObject(name, src);
                    }
                    else
                    {
                        GComponent com = new GComponent();
                        Fill(com, c);
                        obj = com;
                    }
                    break;
                default:
                    throw new FormatException("Unknown UI element: " + c.Name.LocalName);
            }
            obj.name = (string)c.Attribute("name") ?? "";
            obj.visible = (string)c.Attribute("visible") != "false";
            string text = (string)c.Attribute("text") ?? (string)c.Attribute("title");
            if (text != null)
            {
                obj.text = text;
            }
            obj.groupName = (string)c.Attribute("group");
            string gear = (string)c.Attribute("gear");
            if (gear != null)
            {
                obj.gears = gear.Split(';').Select(g => g.Split(':')).Select(g =>
                    (g[0], g[1].Split(',').Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToArray())).ToList();
            }
            return obj;
        }
    }

    /// <summary>Display settings of a UIPanel.</summary>
    public class Container
    {
        public RenderMode renderMode;
        public Vector2 scale = Vector2.one;
        public float rotationX;
    }

    /// <summary>Shows a package component on a GameObject, e.g. a head bar.</summary>
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        public Container container = new Container();
        GComponent _ui;

        /// <summary>Built from the package on first access.</summary>
        public GComponent ui
        {
            get
            {
                if (_ui == null && packageName != null && componentName != null)
                {
                    _ui = UIPackage.CreateObject(packageName, componentName).asCom;
                    _ui.ownerPanel = this;
                }
                return _ui;
            }
        }

        void OnDestroy()
        {
            _ui?.Dispose();
        }
    }
}

namespace FairyGUI.Utils
{
    /// <summary>An element of the package XML.</summary>
    public class XML
    {
        readonly XElement _element;

        public XML(XElement element) => _element = element;

        public string name => _element.Name.LocalName;

        /// <summary>An attribute value, or null.</summary>
        public string GetAttribute(string attrName) => (string)_element.Attribute(attrName);
    }
}
