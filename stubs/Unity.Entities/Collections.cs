// Stand-in for Unity.Collections (Unity's native containers package): NativeArray/NativeSlice over a managed array,
// the Allocator kinds and the [ReadOnly] marker used on [Inject] group fields.
using System;

namespace Unity.Collections
{
    public enum Allocator { Temp = 2 }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed partial class ReadOnlyAttribute : Attribute { }

    public partial struct NativeArray<T> : IDisposable where T : struct
    {
        internal T[] Items;

        public NativeArray(int length, Allocator allocator) { Items = new T[length]; }

        public int Length => Items?.Length ?? 0;
        public T this[int index] { get => Items[index]; set => Items[index] = value; }

        public void Dispose() { Items = null; }
    }

    public partial struct NativeSlice<T> where T : struct
    {
        private readonly T[] _items;

        public NativeSlice(NativeArray<T> array) { _items = array.Items; }

        public T this[int index] { get => _items[index]; set => _items[index] = value; }
    }
}
