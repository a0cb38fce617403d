// Stand-in for RoboRyanTron.SearchableEnum: the attribute that gives an enum field a searchable dropdown in
// the Unity inspector; here a plain marker.
using System;

namespace RoboRyanTron.SearchableEnum
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class SearchableEnumAttribute : Attribute { }
}
