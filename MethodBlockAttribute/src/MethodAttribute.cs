/*
 * Marks a method with an optional name and description, both stored as public fields that callers
 * can also set directly.
 */
using System;

namespace MethodBlockAttribute
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MethodAttribute : Attribute
    {
        public string Name;
        public string Description;
        public MethodAttribute(string name = null, string description = null)
        {
            // An omitted or null argument skips the assignment, so that field keeps its default
            // null.
            if (name != null)
                Name = name;

            if (description != null)
                Description = description;
        }
    }
}
