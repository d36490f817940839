// Stand-in for the cloud file service (a server that cannot be had): the service's data, kept on
// a folder on disk. Each top folder is one sync point (and so is a folder shared inside one); the
// index of ids, versions, hashes, the sync points' participants and tags, the machines, the wipe
// requests and the event log (the news feed) are kept beside the folder, in "<folder>.cloudservice".
// A change made in the folder on disk by hand is found by Rescan and enters the event log as a
// change the service made would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Dordalor.CloudService
{
    public class Item
    {
        public long Id;
        public long SyncPointId;
        public bool IsFolder;
        /// <summary>The path below the service's folder, '/' separated; its first part is the sync point's folder.</summary>
        public string Path;
        public long Version;
        public string Hash;
        public long Length;
        public DateTime Written;
        public DateTime Created;
        public DateTime Added;
        public bool Active = true;
        public Guid LockDevice;
        public Guid LockUser;
        public DateTime LockStart;
        public DateTime LockExpires;

        public Item Copy() => (Item)MemberwiseClone();

        public string Name => Path.Substring(Path.LastIndexOf('/') + 1);
        public string ParentPath => Path.Contains("/") ? Path.Substring(0, Path.LastIndexOf('/')) : null;
    }

    public class SyncPointRecord
    {
        public long Id;
        public string Name;
        public long RootFolderId;
        /// <summary>The sync point a shared folder lies in; 0 for a top folder.</summary>
        public long ParentId;
        /// <summary>The users it is shared with (its owner aside).</summary>
        public List<ParticipantRecord> Participants = new List<ParticipantRecord>();
        /// <summary>Its tags, as the extended metadata service keeps them.</summary>
        public List<string> Tags = new List<string>();
    }

    public class ParticipantRecord
    {
        public string Email;
        public string Permission;
    }

    /// <summary>A computer asked to wipe a sync point's data, or all of its own when SyncPointId is 0.</summary>
    public class WipeRecord
    {
        public Guid MachineId;
        public long SyncPointId;
    }

    public class EventRecord
    {
        public long Id;
        public long SyncPointId;
        public string Type;
        public long EventDate;
        public Item Item;
        public string VirtualPath;
        public long ParentId;
    }

    public class MachineRecord
    {
        public Guid Id;
        public string Name;
        public string Token;
        public string Email;
    }

    public class State
    {
        public long NextId = 1000;
        public long NextEventId = 1;
        public Guid StorageEndpointId = Guid.NewGuid();
        public List<SyncPointRecord> SyncPoints = new List<SyncPointRecord>();
        public List<Item> Items = new List<Item>();
        public List<EventRecord> Events = new List<EventRecord>();
        public List<MachineRecord> Machines = new List<MachineRecord>();
        public List<WipeRecord> Wipes = new List<WipeRecord>();
    }

    /// <summary>
    /// The folder on disk and its index. Every member is called under the service's lock.
    /// </summary>
    public class Store
    {
        /// <summary>The event log keeps this many events; a feed asked from before them is outdated.</summary>
        public int EventsKept = 10000;
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(State));

        public readonly string Root;
        public readonly string IndexFolder;
        public State State;
        /// <summary>Counts the changes to the set of sync points.</summary>
        public int SyncPointsVersion;

        public Store(string root)
        {
            Root = System.IO.Path.GetFullPath(root).TrimEnd(System.IO.Path.DirectorySeparatorChar);
            IndexFolder = Root + ".cloudservice";
            Directory.CreateDirectory(Root);
            Directory.CreateDirectory(System.IO.Path.Combine(IndexFolder, "blobs"));
            var indexFile = System.IO.Path.Combine(IndexFolder, "index.xml");
            if (File.Exists(indexFile))
            {
                using (var stream = File.OpenRead(indexFile))
                {
                    State = (State)serializer.Deserialize(stream);
                }
            }
            else
            {
                State = new State();
            }
        }

        public void Save()
        {
            var indexFile = System.IO.Path.Combine(IndexFolder, "index.xml");
            using (var stream = File.Create(indexFile + ".new"))
            {
                serializer.Serialize(stream, State);
            }
            File.Copy(indexFile + ".new", indexFile, true);
            File.Delete(indexFile + ".new");
        }

        public string Disk(string path) => System.IO.Path.Combine(Root, path.Replace('/', System.IO.Path.DirectorySeparatorChar));

        public string BlobPath(string hash) => System.IO.Path.Combine(IndexFolder, "blobs", hash.ToUpperInvariant());

        public Item Find(long id) => State.Items.FirstOrDefault(i => i.Id == id && i.Active);

        public Item FindPath(string path) => State.Items.FirstOrDefault(i => i.Active && i.Path == path);

        public SyncPointRecord SyncPoint(long id) => State.SyncPoints.FirstOrDefault(s => s.Id == id);

        public IEnumerable<Item> Children(Item folder) => State.Items.Where(i => i.Active && i.ParentPath == folder.Path);

        /// <summary>The path of the sync point's root folder: a top folder, or a folder shared inside another sync point.</summary>
        public string RootPath(SyncPointRecord syncPoint) => State.Items.First(i => i.Id == syncPoint.RootFolderId).Path;

        /// <summary>
        /// A file's virtual path names its folder; a folder's names the folder itself, "\\" the root
        /// of the sync point it lies in (the innermost one).
        /// </summary>
        public string VirtualPath(string path)
        {
            var root = State.SyncPoints.Select(RootPath).Where(r => path == r || path.StartsWith(r + "/")).OrderBy(r => r.Length).LastOrDefault() ?? path;
            return path == root ? "\\" : path.Substring(root.Length).Replace('/', '\\');
        }

        /// <summary>A folder inside a sync point becomes a sync point of its own: it and what it holds move to it.</summary>
        public SyncPointRecord AddSharedFolder(SyncPointRecord parent, Item folder, string name)
        {
            var syncPoint = new SyncPointRecord { Id = State.NextId++, Name = name, RootFolderId = folder.Id, ParentId = parent.Id };
            foreach (var item in State.Items.Where(i => i.Active && (i == folder || i.Path.StartsWith(folder.Path + "/"))))
                item.SyncPointId = syncPoint.Id;
            State.SyncPoints.Add(syncPoint);
            SyncPointsVersion++;
            Save();
            return syncPoint;
        }

        public long NewestEventId(long syncPointId)
        {
            var last = State.Events.LastOrDefault(e => e.SyncPointId == syncPointId);
            return last == null ? 0 : last.Id;
        }

        public static string HashOf(string file)
        {
            using (var sha = SHA256.Create())
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                return string.Concat(sha.ComputeHash(stream).Select(b => b.ToString("X2")));
            }
        }

        /// <summary>Whether content with this hash is held: uploaded before, or a file of the folder.</summary>
        public string ContentOf(string hash)
        {
            if (string.IsNullOrEmpty(hash))
                return null;
            if (File.Exists(BlobPath(hash)))
                return BlobPath(hash);
            var item = State.Items.FirstOrDefault(i => i.Active && !i.IsFolder && string.Equals(i.Hash, hash, StringComparison.OrdinalIgnoreCase) && File.Exists(Disk(i.Path)));
            return item == null ? null : Disk(item.Path);
        }

        public void AddEvent(string type, Item item)
        {
            var parent = item.ParentPath == null ? null : FindPath(item.ParentPath);
            State.Events.Add(new EventRecord
            {
                Id = State.NextEventId++,
                SyncPointId = item.SyncPointId,
                Type = type,
                EventDate = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds,
                Item = item.Copy(),
                VirtualPath = VirtualPath(item.IsFolder ? item.Path : item.ParentPath),
                ParentId = parent?.Id ?? 0,
            });
            if (State.Events.Count > EventsKept)
                State.Events.RemoveRange(0, State.Events.Count - EventsKept);
        }

        /// <summary>Takes a file or folder that is on disk at path into the index, as a new item.</summary>
        public Item Add(long syncPointId, string path, bool isFolder)
        {
            var item = new Item { Id = State.NextId++, SyncPointId = syncPointId, Path = path, IsFolder = isFolder, Added = DateTime.UtcNow };
            State.Items.Add(item);
            if (isFolder)
            {
                item.Created = Directory.GetCreationTimeUtc(Disk(path));
            }
            else
            {
                Refresh(item);
            }
            AddEvent(isFolder ? "DirCreated" : "FileCreated", item);
            return item;
        }

        /// <summary>Reads a file's length, times and hash from disk; a new content is a new version.</summary>
        public bool Refresh(Item item)
        {
            var info = new FileInfo(Disk(item.Path));
            if (item.Version != 0 && info.Length == item.Length && info.LastWriteTimeUtc == item.Written)
                return false;
            var hash = HashOf(info.FullName);
            var changed = hash != item.Hash;
            item.Length = info.Length;
            item.Written = info.LastWriteTimeUtc;
            item.Created = info.CreationTimeUtc;
            if (changed)
            {
                item.Hash = hash;
                item.Version = State.NextId++;
            }
            return changed && item.Version != 0;
        }

        /// <summary>Moves the item (and what lies below a folder) to newPath in the index, telling it as a move, rename or both.</summary>
        public void Move(Item item, string newPath)
        {
            var oldPath = item.Path;
            var sameParent = item.ParentPath == (newPath.Contains("/") ? newPath.Substring(0, newPath.LastIndexOf('/')) : null);
            var sameName = item.Name == newPath.Substring(newPath.LastIndexOf('/') + 1);
            foreach (var below in State.Items.Where(i => i.Active && i.Path.StartsWith(oldPath + "/")))
                below.Path = newPath + below.Path.Substring(oldPath.Length);
            item.Path = newPath;
            var kind = sameParent ? "Renamed" : sameName ? "Moved" : "MovedAndRenamed";
            AddEvent((item.IsFolder ? "Dir" : "File") + kind, item);
        }

        /// <summary>Takes the item (and what lies below a folder) out of the index, telling it as deleted.</summary>
        public void Remove(Item item)
        {
            foreach (var below in State.Items.Where(i => i.Active && i.Path.StartsWith(item.Path + "/")))
                below.Active = false;
            item.Active = false;
            AddEvent(item.IsFolder ? "DirDeleted" : "FileDeleted", item);
        }

        /// <summary>
        /// Brings the index up to what is on disk: new top folders become sync points, and in each
        /// the new, changed, moved and vanished files and folders enter the event log.
        /// </summary>
        public void Rescan()
        {
            var changed = false;
            var tops = Directory.GetDirectories(Root).Select(System.IO.Path.GetFileName).ToList();
            foreach (var gone in State.SyncPoints.Where(s => s.ParentId == 0 ? !tops.Contains(s.Name) : !Directory.Exists(Disk(RootPath(s)))).ToList())
            {
                State.SyncPoints.Remove(gone);
                foreach (var item in State.Items.Where(i => i.SyncPointId == gone.Id))
                    item.Active = false;
                SyncPointsVersion++;
                changed = true;
            }
            foreach (var name in tops.Where(t => State.SyncPoints.All(s => s.ParentId != 0 || s.Name != t)))
            {
                var syncPoint = new SyncPointRecord { Id = State.NextId++, Name = name };
                var root = new Item { Id = State.NextId++, SyncPointId = syncPoint.Id, Path = name, IsFolder = true, Added = DateTime.UtcNow };
                syncPoint.RootFolderId = root.Id;
                State.SyncPoints.Add(syncPoint);
                State.Items.Add(root);
                SyncPointsVersion++;
                changed = true;
            }
            foreach (var syncPoint in State.SyncPoints)
                changed |= Rescan(syncPoint);
            if (changed)
                Save();
        }

        private bool Rescan(SyncPointRecord syncPoint)
        {
            var onDisk = new Dictionary<string, bool>();
            var root = RootPath(syncPoint);
            var rootDisk = Disk(root);
            // What the folders shared inside it hold is theirs.
            var shared = State.SyncPoints.Where(s => s.ParentId == syncPoint.Id).Select(RootPath).ToList();
            foreach (var entry in new DirectoryInfo(rootDisk).EnumerateFileSystemInfos("*", SearchOption.AllDirectories))
            {
                var path = root + entry.FullName.Substring(rootDisk.Length).Replace(System.IO.Path.DirectorySeparatorChar, '/');
                if (!shared.Any(f => path == f || path.StartsWith(f + "/")))
                    onDisk[path] = entry is DirectoryInfo;
            }
            var known = State.Items.Where(i => i.Active && i.SyncPointId == syncPoint.Id && i.Id != syncPoint.RootFolderId).ToList();
            var vanished = known.Where(i => !onDisk.TryGetValue(i.Path, out var isFolder) || isFolder != i.IsFolder).OrderBy(i => i.Path.Length).ToList();
            var added = onDisk.Where(e => known.All(i => i.Path != e.Key || i.IsFolder != e.Value)).OrderBy(e => e.Key.Length).ToList();
            var changed = vanished.Count + added.Count > 0;

            foreach (var entry in added)
            {
                if (FindPath(entry.Key) != null)
                    continue;
                Item from;
                if (entry.Value)
                {
                    // A folder whose contents are those of one that vanished was moved or renamed.
                    var names = Directory.EnumerateFileSystemEntries(Disk(entry.Key)).Select(System.IO.Path.GetFileName).OrderBy(n => n).ToArray();
                    from = vanished.FirstOrDefault(v => v.Active && v.IsFolder
                        && (names.Length > 0 ? State.Items.Where(i => i.Active && i.ParentPath == v.Path).Select(i => i.Name).OrderBy(n => n).SequenceEqual(names)
                                             : v.ParentPath == entry.Key.Substring(0, entry.Key.LastIndexOf('/')) && !State.Items.Any(i => i.Active && i.ParentPath == v.Path)));
                }
                else
                {
                    var hash = HashOf(Disk(entry.Key));
                    from = vanished.FirstOrDefault(v => v.Active && !v.IsFolder && v.Hash == hash);
                }
                if (from != null)
                {
                    vanished.Remove(from);
                    Move(from, entry.Key);
                    if (!from.IsFolder)
                        Refresh(from);
                }
                else
                {
                    Add(syncPoint.Id, entry.Key, entry.Value);
                }
            }
            // What a folder's move took along is on disk at its new path.
            foreach (var item in vanished.Where(v => v.Active && !(onDisk.TryGetValue(v.Path, out var isFolder) && isFolder == v.IsFolder)))
                Remove(item);
            foreach (var item in known.Where(i => i.Active && !i.IsFolder && onDisk.ContainsKey(i.Path)))
            {
                if (Refresh(item))
                {
                    AddEvent("FileUpdated", item);
                    changed = true;
                }
            }
            return changed;
        }
    }
}
