// Stand-in for NaughtyAttributes: the inspector attributes the game puts on fields and methods. They only
// shape the Unity editor's inspector, so here they are plain markers that keep their arguments.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class BoxGroupAttribute : Attribute
    {
        public string Name { get; }
        public BoxGroupAttribute(string name = "") { Name = name; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ShowIfAttribute : Attribute
    {
        /// <summary>Name of the bool field, property or method that decides whether the member is shown.</summary>
        public string Condition { get; }
        public ShowIfAttribute(string condition) { Condition = condition; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ButtonAttribute : Attribute
    {
        public string Text { get; }
        public ButtonAttribute(string text = null) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class OnValueChangedAttribute : Attribute
    {
        /// <summary>Name of the method the inspector calls after the value is edited.</summary>
        public string CallbackName { get; }
        public OnValueChangedAttribute(string callbackName) { CallbackName = callbackName; }
    }
}
