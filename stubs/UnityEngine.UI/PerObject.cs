// Part of the UnityEngine.UI stand-in: keeps one listener list per component. Instantiate copies a component field by
// field, so an event held in a field would be shared by the copy and the original; in Unity a copy starts with none
// of the listeners added in code.
using System.Runtime.CompilerServices;

namespace UnityEngine.UI
{
    internal sealed class PerObject<TOwner, T> where TOwner : class where T : class, new()
    {
        readonly ConditionalWeakTable<TOwner, T> table = new ConditionalWeakTable<TOwner, T>();
        public T Get(TOwner owner) => table.GetValue(owner, _ => new T());
        public void Set(TOwner owner, T value) => table.AddOrUpdate(owner, value ?? new T());
    }
}
