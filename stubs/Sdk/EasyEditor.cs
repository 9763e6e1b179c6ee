// Stand-in for the EasyEditor inspector extension: the attributes the scripts put on fields and buttons.
using System;

namespace EasyEditor
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public class InspectorAttribute : Attribute
    {
        public string group;
    }
}
