// Stand-in for System.Design's System.Drawing.Design.ToolboxService, which Mono's System.Design
// lacks: only GetToolboxItems(Assembly, string), listing an assembly's toolbox components.
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace System.Drawing.Design
{
    public static class ToolboxService
    {
        // A ToolboxItem for each public, non-abstract component type not marked [ToolboxItem(false)].
        public static ICollection GetToolboxItems(Assembly assembly, string newCodeBase)
        {
            ArrayList items = new ArrayList();
            foreach (Type type in assembly.GetTypes())
            {
                if (!type.IsPublic || type.IsAbstract || !typeof(IComponent).IsAssignableFrom(type))
                {
                    continue;
                }
                ToolboxItemAttribute attribute = (ToolboxItemAttribute)TypeDescriptor.GetAttributes(type)[typeof(ToolboxItemAttribute)];
                if (attribute != null && (attribute.Equals(ToolboxItemAttribute.None) || string.IsNullOrEmpty(attribute.ToolboxItemTypeName)))
                {
                    continue;
                }
                items.Add(new ToolboxItem(type));
            }
            return items;
        }
    }
}
