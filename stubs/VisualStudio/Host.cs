// Plays Visual Studio's part for the package: the service provider a package is sited on, the DTE
// with its version, the resource manager that reads a package's "@nnn" strings, and a toolbox that
// keeps items per tab. Used by the example and the tests that host the package here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell.Host
{
    public class HostServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type serviceType, object service)
        {
            services[serviceType] = service;
        }

        public object GetService(Type serviceType)
        {
            object service;
            services.TryGetValue(serviceType, out service);
            return service;
        }
    }

    public class HostDte : EnvDTE.DTE
    {
        public HostDte(string version)
        {
            Version = version;
        }

        public string Version { get; set; }
    }

    // Reads resource strings from the package assembly's managed "...VSPackage.resources".
    public class HostResourceManager : IVsResourceManager
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        private readonly Assembly packageAssembly;

        public HostResourceManager(Assembly packageAssembly)
        {
            this.packageAssembly = packageAssembly;
        }

        /// <summary>
        /// guidPackage and culture are ignored: the string comes from the one assembly given to the
        /// constructor, in the current UI culture that ResourceManager uses, whereas the shell
        /// finds the package by its guid and loads for the requested culture.
        /// </summary>
        public int LoadResourceString(ref Guid guidPackage, int culture, string resourceId, out string value)
        {
            value = null;
            if (resourceId == null)
            {
                return E_FAIL;
            }
            string name = resourceId.StartsWith("@", StringComparison.Ordinal) ? resourceId.Substring(1) : resourceId;
            foreach (string manifestName in packageAssembly.GetManifestResourceNames())
            {
                if (manifestName.EndsWith("VSPackage.resources", StringComparison.Ordinal))
                {
                    string baseName = manifestName.Substring(0, manifestName.Length - ".resources".Length);
                    value = new ResourceManager(baseName, packageAssembly).GetString(name);
                    if (value != null)
                    {
                        return 0;
                    }
                }
            }
            return E_FAIL;
        }
    }

    // A toolbox keeping its items per tab (category).
    public class HostToolboxService : IToolboxService
    {
        private readonly Dictionary<string, List<ToolboxItem>> tabs = new Dictionary<string, List<ToolboxItem>>();

        public CategoryNameCollection CategoryNames
        {
            get { return new CategoryNameCollection(new List<string>(tabs.Keys).ToArray()); }
        }

        public string SelectedCategory { get; set; }

        public void AddToolboxItem(ToolboxItem toolboxItem, string category)
        {
            List<ToolboxItem> items;
            if (!tabs.TryGetValue(category, out items))
            {
                items = new List<ToolboxItem>();
                tabs[category] = items;
            }
            items.Add(toolboxItem);
        }

        public void AddToolboxItem(ToolboxItem toolboxItem)
        {
            AddToolboxItem(toolboxItem, SelectedCategory ?? string.Empty);
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem)
        {
            foreach (List<ToolboxItem> items in tabs.Values)
            {
                items.RemoveAll(item => item.TypeName == toolboxItem.TypeName);
            }
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category)
        {
            List<ToolboxItem> items;
            if (tabs.TryGetValue(category, out items))
            {
                items.RemoveAll(item => item.TypeName == toolboxItem.TypeName);
            }
        }

        public ToolboxItemCollection GetToolboxItems(string category)
        {
            List<ToolboxItem> items;
            if (!tabs.TryGetValue(category, out items))
            {
                items = new List<ToolboxItem>();
            }
            return new ToolboxItemCollection(items.ToArray());
        }

        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host)
        {
            return GetToolboxItems(category);
        }

        public ToolboxItemCollection GetToolboxItems()
        {
            List<ToolboxItem> all = new List<ToolboxItem>();
            foreach (List<ToolboxItem> items in tabs.Values)
            {
                all.AddRange(items);
            }
            return new ToolboxItemCollection(all.ToArray());
        }

        public ToolboxItemCollection GetToolboxItems(IDesignerHost host)
        {
            return GetToolboxItems();
        }

        /// <summary>
        /// Creators, linked items, serialization and selection are not kept in this stub: these
        /// members do nothing or give null or false, where Visual Studio's toolbox service carries
        /// them out.
        /// </summary>
        public void AddCreator(ToolboxItemCreatorCallback creator, string format)
        {
        }

        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host)
        {
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host)
        {
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host)
        {
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject)
        {
            return null;
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
        {
            return null;
        }

        public ToolboxItem GetSelectedToolboxItem()
        {
            return null;
        }

        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host)
        {
            return null;
        }

        public bool IsSupported(object serializedObject, IDesignerHost host)
        {
            return false;
        }

        public bool IsSupported(object serializedObject, ICollection filterAttributes)
        {
            return false;
        }

        public bool IsToolboxItem(object serializedObject)
        {
            return false;
        }

        public bool IsToolboxItem(object serializedObject, IDesignerHost host)
        {
            return false;
        }

        public void Refresh()
        {
        }

        public void RemoveCreator(string format)
        {
        }

        public void RemoveCreator(string format, IDesignerHost host)
        {
        }

        public void SelectedToolboxItemUsed()
        {
        }

        public object SerializeToolboxItem(ToolboxItem toolboxItem)
        {
            return null;
        }

        public bool SetCursor()
        {
            return false;
        }

        public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
        {
        }
    }
}
