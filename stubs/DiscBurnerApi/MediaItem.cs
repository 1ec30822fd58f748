// Stand-in for the disc-burning library: the compilation tree, read from the file system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlnoZa.DiscBurnerApi.DiscSpec;

namespace AlnoZa.DiscBurnerApi
{
    public static class MediaItem
    {
        public interface IMediaItem
        {
            string Path { get; }
            string DisplayName { get; }
            string NameDefinedByUser { get; set; }
            bool IsDirectory { get; }

            /// <summary>
            /// Null for a file.
            /// </summary>
            MediaItemList SubItems { get; }

            /// <summary>
            /// Bytes rounded up to whole sectors; a folder's is the sum of its children.
            /// </summary>
            long SizeOnDisc { get; }

            int Tag { get; set; }
        }

        public class MediaItemList : List<IMediaItem>
        {
            public int Length => Count;
        }

        private class Item : IMediaItem
        {
            private readonly long fileSize;

            public Item(string path, bool directory)
            {
                Path = path;
                string name = System.IO.Path.GetFileName(path.TrimEnd('/', '\\'));
                DisplayName = name.Length == 0 ? path : name;
                NameDefinedByUser = DisplayName;
                if (!directory)
                {
                    fileSize = AllDiscSpec.RoundUp(new FileInfo(path).Length);
                    return;
                }
                SubItems = new MediaItemList();
                SubItems.AddRange(Directory.GetDirectories(path).OrderBy(p => p, StringComparer.Ordinal).Select(p => new Item(p, true)));
                SubItems.AddRange(Directory.GetFiles(path).OrderBy(p => p, StringComparer.Ordinal).Select(p => new Item(p, false)));
            }

            public string Path { get; }
            public string DisplayName { get; }
            public string NameDefinedByUser { get; set; }
            public bool IsDirectory => SubItems != null;
            public MediaItemList SubItems { get; }
            public long SizeOnDisc => IsDirectory ? SubItems.Sum(i => i.SizeOnDisc) : fileSize;
            public int Tag { get; set; }
        }

        /// <summary>
        /// The compilation: root items added by path, each folder read with all its children.
        /// </summary>
        public class MediaFileLayout
        {
            private readonly MediaItemList roots = new MediaItemList();

            public IMediaItem AddFile(string path) => Add(new Item(path, false));

            public IMediaItem AddDirectory(string path) => Add(new Item(path, true));

            public IMediaItem SearchAnyItem(IMediaItem item) => All(roots, true).FirstOrDefault(i => i == item);

            public IMediaItem SearchAnyItem(string path, bool recursive) =>
                All(roots, recursive).FirstOrDefault(i => i.Path == path);

            public void DelAnyItem(IMediaItem item) => Remove(roots, item);

            public void DelAll() => roots.Clear();

            public int GetRootItemCount() => roots.Count;

            public IMediaItem GetRootItemByIndex(int index) => roots[index];

            public long GetSizeOnDisc() => roots.Sum(i => i.SizeOnDisc);

            private IMediaItem Add(IMediaItem item)
            {
                roots.Add(item);
                return item;
            }

            private static IEnumerable<IMediaItem> All(IEnumerable<IMediaItem> items, bool recursive) =>
                items.SelectMany(i => recursive && i.IsDirectory ? new[] { i }.Concat(All(i.SubItems, true)) : new[] { i });

            private static bool Remove(MediaItemList list, IMediaItem item) =>
                list.Remove(item) || list.Any(i => i.IsDirectory && Remove(i.SubItems, item));
        }
    }
}
