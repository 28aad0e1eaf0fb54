// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell): the
// Package base class with its services and toolbox events, the registration attribute base with a
// context that records keys for the host to print, the attributes a package carries, and the menu
// command service.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;

namespace Microsoft.VisualStudio.Shell
{
    public abstract class Package : IServiceContainer, IServiceProvider, IDisposable
    {
        private static IServiceProvider globalProvider;

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private IServiceProvider site;
        private OleMenuCommandService menuCommandService;

        public event EventHandler ToolboxInitialized;

        public event EventHandler ToolboxUpgraded;

        public static object GetGlobalService(Type serviceType)
        {
            return globalProvider == null ? null : globalProvider.GetService(serviceType);
        }

        // Called by the host: the site becomes this package's parent provider and the global one.
        public int SetSite(IServiceProvider site)
        {
            this.site = site;
            globalProvider = site;
            Initialize();
            return 0;
        }

        protected virtual void Initialize()
        {
        }

        public object GetService(Type serviceType)
        {
            object service;
            if (services.TryGetValue(serviceType, out service))
            {
                ServiceCreatorCallback callback = service as ServiceCreatorCallback;
                if (callback != null)
                {
                    service = callback(this, serviceType);
                    services[serviceType] = service;
                }
                return service;
            }
            if (serviceType == typeof(IMenuCommandService))
            {
                if (menuCommandService == null)
                {
                    menuCommandService = new OleMenuCommandService();
                }
                return menuCommandService;
            }
            return site == null ? null : site.GetService(serviceType);
        }

        /// <summary>
        /// Here the host fires these events itself, whereas Visual Studio's Package fires
        /// ToolboxInitialized and ToolboxUpgraded from ResetDefaults, according to the toolbox
        /// flags the shell passes.
        /// </summary>
        public void RaiseToolboxInitialized()
        {
            if (ToolboxInitialized != null)
            {
                ToolboxInitialized(this, EventArgs.Empty);
            }
        }

        public void RaiseToolboxUpgraded()
        {
            if (ToolboxUpgraded != null)
            {
                ToolboxUpgraded(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            services.Clear();
        }

        void IServiceContainer.AddService(Type serviceType, object serviceInstance)
        {
            services[serviceType] = serviceInstance;
        }

        /// <summary>
        /// promote is ignored here and in the callback overload below: the service stays in this
        /// package only, whereas the real package proffers a promoted service to the shell for
        /// other packages.
        /// </summary>
        void IServiceContainer.AddService(Type serviceType, object serviceInstance, bool promote)
        {
            services[serviceType] = serviceInstance;
        }

        void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            services[serviceType] = callback;
        }

        void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            services[serviceType] = callback;
        }

        void IServiceContainer.RemoveService(Type serviceType)
        {
            services.Remove(serviceType);
        }

        void IServiceContainer.RemoveService(Type serviceType, bool promote)
        {
            services.Remove(serviceType);
        }
    }

    public abstract class RegistrationAttribute : Attribute
    {
        public abstract void Register(RegistrationContext context);

        public abstract void Unregister(RegistrationContext context);

        public abstract class RegistrationContext
        {
            public abstract Key CreateKey(string name);

            public abstract void RemoveKey(string name);
        }

        public abstract class Key : IDisposable
        {
            public abstract void SetValue(string valueName, object value);

            public abstract Key CreateSubkey(string name);

            public abstract void Close();

            public void Dispose()
            {
                Close();
            }
        }
    }

    // The host's registration context: keeps every key as a path ("parent\child") with its values,
    // so that what Register and Unregister did can be printed.
    public class RecordingRegistrationContext : RegistrationAttribute.RegistrationContext
    {
        private readonly SortedDictionary<string, SortedDictionary<string, object>> keys =
            new SortedDictionary<string, SortedDictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        public override RegistrationAttribute.Key CreateKey(string name)
        {
            if (!keys.ContainsKey(name))
            {
                keys[name] = new SortedDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            }
            return new RecordingKey(this, name);
        }

        public override void RemoveKey(string name)
        {
            List<string> removed = new List<string>();
            foreach (string path in keys.Keys)
            {
                if (string.Equals(path, name, StringComparison.OrdinalIgnoreCase) ||
                    path.StartsWith(name + "\\", StringComparison.OrdinalIgnoreCase))
                {
                    removed.Add(path);
                }
            }
            foreach (string path in removed)
            {
                keys.Remove(path);
            }
        }

        // "[path]" for each key, then "name = value" for each of its values ("@" is the default value).
        public IEnumerable<string> Lines
        {
            get
            {
                foreach (KeyValuePair<string, SortedDictionary<string, object>> key in keys)
                {
                    yield return "[" + key.Key + "]";
                    foreach (KeyValuePair<string, object> value in key.Value)
                    {
                        yield return value.Key + " = " + Convert.ToString(value.Value, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, Lines);
        }

        private class RecordingKey : RegistrationAttribute.Key
        {
            private readonly RecordingRegistrationContext context;
            private readonly string path;

            public RecordingKey(RecordingRegistrationContext context, string path)
            {
                this.context = context;
                this.path = path;
            }

            public override void SetValue(string valueName, object value)
            {
                context.keys[path][valueName ?? "@"] = value;
            }

            public override RegistrationAttribute.Key CreateSubkey(string name)
            {
                return context.CreateKey(path + "\\" + name);
            }

            public override void Close()
            {
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PackageRegistrationAttribute : Attribute
    {
        public bool UseManagedResourcesOnly { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstalledProductRegistrationAttribute : Attribute
    {
        public InstalledProductRegistrationAttribute(bool useInterface, string productName, string productDetails, string productId)
        {
            UseInterface = useInterface;
            ProductName = productName;
            ProductDetails = productDetails;
            ProductId = productId;
        }

        public bool UseInterface { get; private set; }

        public string ProductName { get; private set; }

        public string ProductDetails { get; private set; }

        public string ProductId { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideMenuResourceAttribute : Attribute
    {
        public ProvideMenuResourceAttribute(int resourceId, int version)
        {
            ResourceId = resourceId;
            Version = version;
        }

        public int ResourceId { get; private set; }

        public int Version { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideLoadKeyAttribute : Attribute
    {
        public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName, string companyName, int resourceId)
        {
            MinimumEdition = minimumEdition;
            ProductVersion = productVersion;
            ProductName = productName;
            CompanyName = companyName;
            ResourceId = resourceId;
        }

        public string MinimumEdition { get; private set; }

        public string ProductVersion { get; private set; }

        public string ProductName { get; private set; }

        public string CompanyName { get; private set; }

        public int ResourceId { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideServiceAttribute : Attribute
    {
        public ProvideServiceAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; private set; }

        public string ServiceName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultRegistryRootAttribute : Attribute
    {
        public DefaultRegistryRootAttribute(string root)
        {
            Root = root;
        }

        public string Root { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideToolboxItemsAttribute : Attribute
    {
        public ProvideToolboxItemsAttribute(int version)
        {
            Version = version;
        }

        public int Version { get; private set; }
    }

    // A plain menu command service: the package adds its commands, the host finds and invokes them.
    public class OleMenuCommandService : IMenuCommandService
    {
        private readonly List<MenuCommand> commands = new List<MenuCommand>();

        public DesignerVerbCollection Verbs
        {
            get { return new DesignerVerbCollection(); }
        }

        public void AddCommand(MenuCommand command)
        {
            commands.Add(command);
        }

        public void RemoveCommand(MenuCommand command)
        {
            commands.Remove(command);
        }

        public MenuCommand FindCommand(CommandID commandID)
        {
            foreach (MenuCommand command in commands)
            {
                if (command.CommandID.Equals(commandID))
                {
                    return command;
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown id just gives false; nothing is passed on to the shell's command dispatcher,
        /// as the real service does for commands it does not hold.
        /// </summary>
        public bool GlobalInvoke(CommandID commandID)
        {
            MenuCommand command = FindCommand(commandID);
            if (command == null)
            {
                return false;
            }
            command.Invoke();
            return true;
        }

        /// <summary>
        /// Verbs are not kept: AddVerb and RemoveVerb do nothing and Verbs is a new empty
        /// collection on each read, while the real service keeps the verbs added to it.
        /// </summary>
        public void AddVerb(DesignerVerb verb)
        {
        }

        public void RemoveVerb(DesignerVerb verb)
        {
        }

        /// <summary>
        /// Shows nothing in this stub, where the real service displays the context menu.
        /// </summary>
        public void ShowContextMenu(CommandID menuID, int x, int y)
        {
        }
    }
}
