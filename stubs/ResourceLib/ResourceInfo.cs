// Stand-in for the PE resource library that 004_ResourceLibTest calls (namespace Vestris.ResourceLib).
// Own code written from the form's calls only: it reads the resource directory of a PE32 or PE32+
// file (types, names/ids, languages, raw bytes); RcText.cs turns the text-like kinds into RC text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Vestris.ResourceLib
{
    public static class ResourceUtil
    {
        /// <summary>The neutral language: LoadFrom then takes the first language under the name.</summary>
        public const UInt16 NEUTRALLANGID = 0;
    }

    /// <summary>A resource type or name: an integer id or a string name (kept as a name even if all digits).</summary>
    public class ResourceId
    {
        private static readonly string[] StdTypes = { null, "RT_CURSOR", "RT_BITMAP", "RT_ICON", "RT_MENU",
            "RT_DIALOG", "RT_STRING", "RT_FONTDIR", "RT_FONT", "RT_ACCELERATOR", "RT_RCDATA", "RT_MESSAGETABLE",
            "RT_GROUP_CURSOR", null, "RT_GROUP_ICON", null, "RT_VERSION", "RT_DLGINCLUDE", null, "RT_PLUGPLAY",
            "RT_VXD", "RT_ANICURSOR", "RT_ANIICON", "RT_HTML", "RT_MANIFEST" };
        private readonly string name;
        private readonly UInt32 id;

        public ResourceId(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            this.name = name;
        }

        public ResourceId(UInt32 id)
        {
            this.id = id;
        }

        public bool IsIntResource()
        {
            return name == null;
        }

        internal UInt32 Id { get { return id; } }

        /// <summary>RT_ name of a standard type, else the name, else the number.</summary>
        public string TypeName
        {
            get
            {
                if (name != null)
                    return name;
                return id < StdTypes.Length && StdTypes[id] != null ? StdTypes[id] : id.ToString();
            }
        }

        public override string ToString()
        {
            return name ?? id.ToString();
        }

        public override bool Equals(object obj)
        {
            ResourceId o = obj as ResourceId;
            return o != null && o.name == name && o.id == id;
        }

        public override int GetHashCode()
        {
            return name == null ? (int)id : name.GetHashCode();
        }
    }

    /// <summary>One resource: type, name, language and its raw bytes.</summary>
    public class Resource
    {
        private readonly ResourceId type;
        protected byte[] data = new byte[0];
        private string text;

        protected Resource(ResourceId type)
        {
            this.type = type;
        }

        internal Resource(ResourceId type, ResourceId name, UInt16 language, byte[] data)
        {
            this.type = type;
            Name = name;
            Language = language;
            this.data = data;
        }

        public ResourceId Name { get; set; }
        public ResourceId Type { get { return type; } }
        public string TypeName { get { return type.TypeName; } }
        public UInt16 Language { get; set; }
        public int Size { get { return data.Length; } }

        public byte[] WriteAndGetBytes()
        {
            return (byte[])data.Clone();
        }

        /// <summary>
        /// Reads this type and Name from a PE file: the entry in Language, or, when Language is
        /// neutral and no neutral entry exists, the first language under the name.
        /// </summary>
        public void LoadFrom(string filename)
        {
            Resource found = null;
            using (ResourceInfo ri = new ResourceInfo())
            {
                ri.Load(filename);
                foreach (Resource r in ri)
                {
                    if (!r.type.Equals(type) || !r.Name.Equals(Name))
                        continue;
                    if (r.Language == Language)
                    {
                        found = r;
                        break;
                    }
                    if (found == null && Language == ResourceUtil.NEUTRALLANGID)
                        found = r;
                }
            }
            if (found == null)
                throw new KeyNotFoundException(string.Format("Resource {0} {1} (language {2}) not found in {3}",
                    type.TypeName, Name, Language, filename));
            Language = found.Language;
            data = found.data;
            text = Decode();
        }

        /// <summary>The RC text of a text-like kind, made from the bytes when they load, so that a bad resource fails there.</summary>
        protected virtual string Decode()
        {
            return null;
        }

        public override string ToString()
        {
            return text ?? base.ToString();
        }
    }

    public class GenericResource : Resource
    {
        public GenericResource(ResourceId type, ResourceId name, UInt16 language)
            : base(type)
        {
            Name = name;
            Language = language;
        }
    }

    /// <summary>All resources of a PE file, grouped by type in directory order.</summary>
    public class ResourceInfo : IDisposable, IEnumerable<Resource>
    {
        private readonly List<ResourceId> types = new List<ResourceId>();
        private readonly Dictionary<ResourceId, List<Resource>> resources = new Dictionary<ResourceId, List<Resource>>();

        public List<ResourceId> ResourceTypes { get { return types; } }
        public Dictionary<ResourceId, List<Resource>> Resources { get { return resources; } }

        /// <summary>Throws for a missing file or one that is not PE; a PE without resources loads empty.</summary>
        public void Load(string filename)
        {
            types.Clear();
            resources.Clear();
            byte[] b = File.ReadAllBytes(filename);
            if (b.Length < 0x40 || U16(b, 0) != 0x5A4D)
                throw new InvalidDataException(filename + " is not a PE file (no MZ header)");
            int pe = (int)U32(b, 0x3C);
            if (pe < 0 || pe > b.Length - 26 || U32(b, pe) != 0x4550)
                throw new InvalidDataException(filename + " is not a PE file (no PE signature)");
            int sections = U16(b, pe + 6);
            int opt = pe + 24;
            int dirs;
            if (U16(b, opt) == 0x10B)
                dirs = opt + 96;
            else if (U16(b, opt) == 0x20B)
                dirs = opt + 112;
            else
                throw new InvalidDataException(filename + " has an unknown optional header");
            if (U32(b, dirs - 4) < 3 || U32(b, dirs + 16) == 0)
                return;
            int sectionTable = opt + U16(b, pe + 20);
            int root = Offset(b, U32(b, dirs + 16), sectionTable, sections);
            foreach (KeyValuePair<ResourceId, int> t in Entries(b, root, root))
                foreach (KeyValuePair<ResourceId, int> n in Entries(b, root, t.Value))
                    foreach (KeyValuePair<ResourceId, int> l in Entries(b, root, n.Value))
                    {
                        int entry = l.Value;
                        int size = (int)U32(b, entry + 4);
                        byte[] data = new byte[size];
                        if (size > 0)
                            Array.Copy(b, Offset(b, U32(b, entry), sectionTable, sections), data, 0, size);
                        if (!resources.ContainsKey(t.Key))
                        {
                            types.Add(t.Key);
                            resources.Add(t.Key, new List<Resource>());
                        }
                        resources[t.Key].Add(new Resource(t.Key, n.Key, (UInt16)l.Key.Id, data));
                    }
        }

        /// <summary>The entries of one directory level: id or name, and the offset of the level or data entry below.</summary>
        private static IEnumerable<KeyValuePair<ResourceId, int>> Entries(byte[] b, int root, int dir)
        {
            int count = U16(b, dir + 12) + U16(b, dir + 14);
            for (int i = 0; i < count; i++)
            {
                UInt32 name = U32(b, dir + 16 + i * 8);
                int off = root + (int)(U32(b, dir + 20 + i * 8) & 0x7FFFFFFF);
                ResourceId id;
                if ((name & 0x80000000) != 0)
                {
                    int p = root + (int)(name & 0x7FFFFFFF);
                    id = new ResourceId(Encoding.Unicode.GetString(b, p + 2, U16(b, p) * 2));
                }
                else
                    id = new ResourceId(name);
                yield return new KeyValuePair<ResourceId, int>(id, off);
            }
        }

        /// <summary>File offset of an RVA, through the section table.</summary>
        private static int Offset(byte[] b, UInt32 rva, int table, int count)
        {
            for (int i = 0; i < count; i++)
            {
                int s = table + i * 40;
                UInt32 va = U32(b, s + 12);
                UInt32 size = Math.Max(U32(b, s + 8), U32(b, s + 16));
                if (rva >= va && rva < va + size)
                    return (int)(rva - va + U32(b, s + 20));
            }
            throw new InvalidDataException("RVA 0x" + rva.ToString("X") + " lies in no section");
        }

        internal static UInt16 U16(byte[] b, int p)
        {
            return BitConverter.ToUInt16(b, p);
        }

        internal static UInt32 U32(byte[] b, int p)
        {
            return BitConverter.ToUInt32(b, p);
        }

        public IEnumerator<Resource> GetEnumerator()
        {
            foreach (ResourceId t in types)
                foreach (Resource r in resources[t])
                    yield return r;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            types.Clear();
            resources.Clear();
        }
    }
}
