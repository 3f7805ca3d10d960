/*
 * Stands in for FullSerializer's attributes: [fsObject] marks a saved type (its version string is not
 * used here), [fsProperty("name")] saves a member (also a non-public one) under the given JSON name.
 */
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class fsObjectAttribute : Attribute
    {
        public fsObjectAttribute(string versionString = null)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute
    {
        public string Name;

        public fsPropertyAttribute(string name = null)
        {
            Name = name;
        }
    }
}
