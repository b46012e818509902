using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Serialization;

namespace ToolManager.Model
{
    /// <summary>
    /// A named list of library items, kept in one file. Adding an item makes this its library.
    /// ListOrderChar orders the libraries of a folder ('A', 'B', ...).
    /// </summary>
    public class Library : IList<LibraryItem>
    {
        private readonly List<LibraryItem> items = new List<LibraryItem>();

        public string Name { get; set; }
        public string Path { get; set; }
        public char ListOrderChar { get; set; } = 'A';

        /// <summary>False while only the library's file is listed and its items are not read yet.</summary>
        public bool ContentsLoaded { get; set; } = true;

        /// <summary>What went wrong while this library was read from its file.</summary>
        public DeserializeErrorInformation DeserializeErrorInformation { get; }

        public Library() : this(new DeserializeErrorInformation(null))
        {
        }

        public Library(DeserializeErrorInformation errors)
        {
            DeserializeErrorInformation = errors;
        }

        public LibraryItem this[int index]
        {
            get => items[index];
            set
            {
                items[index] = value;
                value.Library = this;
            }
        }

        public int Count => items.Count;
        public bool IsReadOnly => false;

        public void Add(LibraryItem item)
        {
            items.Add(item);
            item.Library = this;
        }

        public void Insert(int index, LibraryItem item)
        {
            items.Insert(index, item);
            item.Library = this;
        }

        public bool Remove(LibraryItem item)
        {
            bool removed = items.Remove(item);
            if (removed && item.Library == this)
                item.Library = null;
            return removed;
        }

        public void RemoveAt(int index) => Remove(items[index]);

        public void Clear()
        {
            foreach (var item in items.ToList())
                Remove(item);
        }

        public bool Contains(LibraryItem item) => items.Contains(item);
        public int IndexOf(LibraryItem item) => items.IndexOf(item);
        public void CopyTo(LibraryItem[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<LibraryItem> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The item with this guid, or null.</summary>
        public LibraryItem GetItemByGuid(Guid guid) =>
            items.FirstOrDefault(i => i.Parameters.Has<ItemGuid>() && i.Parameters.Get<ItemGuid>(default(Guid)) == guid);

        /// <summary>
        /// One more than the highest item number among the items of the same kind (assemblies among
        /// assemblies, components among components); 1 in an empty library.
        /// </summary>
        public int GetNextItemNumber(LibraryItem item)
        {
            bool isAssembly = item is Assembly;
            var used = new HashSet<int>(items
                .Where(i => (i is Assembly) == isAssembly && i != item && i.Parameters.Has<ItemNumber>())
                .Select(i => i.Parameters.Get<ItemNumber>(0)));

            return used.Count == 0 ? 1 : used.Max() + 1;
        }
    }
}
