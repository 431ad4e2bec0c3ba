// Part of the stand-in for the PE resource library (see ResourceInfo.cs): the text-like resource
// kinds, each decoded from its bytes into resource-script (RC) text with CRLF line ends.
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Vestris.ResourceLib
{
    public class DialogResource : Resource
    {
        public DialogResource() : base(new ResourceId(5)) { }

        protected override string Decode() { return RcText.Dialog(Name, data); }
    }

    public class MenuResource : Resource
    {
        public MenuResource() : base(new ResourceId(4)) { }

        protected override string Decode() { return RcText.Menu(Name, data); }
    }

    public class StringResource : Resource
    {
        public StringResource() : base(new ResourceId(6)) { }

        protected override string Decode() { return RcText.StringTable(Name, data); }
    }

    public class AcceleratorResource : Resource
    {
        public AcceleratorResource() : base(new ResourceId(9)) { }

        protected override string Decode() { return RcText.Accelerators(Name, data); }
    }

    public class VersionResource : Resource
    {
        public VersionResource() : base(new ResourceId(16)) { }

        protected override string Decode() { return RcText.Version(Name, data); }
    }

    public class ManifestResource : Resource
    {
        public ManifestResource() : base(new ResourceId(24)) { }

        /// <summary>The manifest bytes parsed as XML (encoding from its BOM or declaration).</summary>
        public XmlDocument Manifest
        {
            get
            {
                // Trailing zeros are cut a whole character at a time: two bytes for UTF-16 (BOM FF FE).
                int step = data.Length >= 2 && data[0] == 0xFF && data[1] == 0xFE ? 2 : 1;
                int n = data.Length;
                while (n >= step && data[n - 1] == 0 && data[n - step] == 0)
                    n -= step;
                XmlDocument doc = new XmlDocument();
                doc.Load(new MemoryStream(data, 0, n));
                return doc;
            }
        }
    }

    /// <summary>Little-endian reader over one resource's bytes.</summary>
    internal class ByteReader
    {
        private readonly byte[] b;
        public int Pos;

        public ByteReader(byte[] b) { this.b = b; }

        public bool End { get { return Pos >= b.Length; } }
        public byte U8() { return b[Pos++]; }
        public UInt16 U16() { Pos += 2; return BitConverter.ToUInt16(b, Pos - 2); }
        public UInt32 U32() { Pos += 4; return BitConverter.ToUInt32(b, Pos - 4); }
        public void Align4() { Pos = (Pos + 3) & ~3; }

        /// <summary>A zero-terminated UTF-16 string.</summary>
        public string Sz()
        {
            StringBuilder s = new StringBuilder();
            for (char c; (c = (char)U16()) != 0; )
                s.Append(c);
            return s.ToString();
        }

        /// <summary>A string, or 0xFFFF and an ordinal (returned as its number), or 0 for none (null).</summary>
        public string SzOrOrd(bool quote)
        {
            UInt16 first = BitConverter.ToUInt16(b, Pos);
            if (first == 0xFFFF)
            {
                Pos += 2;
                return U16().ToString();
            }
            if (first == 0)
            {
                Pos += 2;
                return null;
            }
            return quote ? RcText.Quote(Sz()) : Sz();
        }
    }

    internal static class RcText
    {
        private static readonly string[] Classes = { "BUTTON", "EDIT", "STATIC", "LISTBOX", "SCROLLBAR", "COMBOBOX" };

        internal static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\"\"").Replace("\r", "\\r").Replace("\n", "\\n")
                .Replace("\t", "\\t").Replace("\0", "\\0") + "\"";
        }

        private static string Hex(UInt32 v)
        {
            return "0x" + v.ToString("X8");
        }

        /// <summary>DIALOG (DLGTEMPLATE) or DIALOGEX (DLGTEMPLATEEX, marked by version 1 and 0xFFFF).</summary>
        internal static string Dialog(ResourceId name, byte[] data)
        {
            ByteReader r = new ByteReader(data);
            bool ex = BitConverter.ToUInt32(data, 0) == 0xFFFF0001;
            UInt32 style, exStyle;
            if (ex)
            {
                r.Pos = 8;
                exStyle = r.U32();
                style = r.U32();
            }
            else
            {
                style = r.U32();
                exStyle = r.U32();
            }
            int count = r.U16();
            StringBuilder s = new StringBuilder();
            s.AppendFormat("{0} {1} {2}, {3}, {4}, {5}\r\n", name, ex ? "DIALOGEX" : "DIALOG",
                (short)r.U16(), (short)r.U16(), (short)r.U16(), (short)r.U16());
            s.Append("STYLE " + Hex(style) + "\r\n");
            if (exStyle != 0)
                s.Append("EXSTYLE " + Hex(exStyle) + "\r\n");
            string menu = r.SzOrOrd(false), cls = r.SzOrOrd(true), caption = r.Sz();
            if (caption.Length > 0)
                s.Append("CAPTION " + Quote(caption) + "\r\n");
            if (menu != null)
                s.Append("MENU " + menu + "\r\n");
            if (cls != null)
                s.Append("CLASS " + cls + "\r\n");
            if ((style & 0x40) != 0)
            {
                s.Append("FONT " + r.U16());
                if (ex)
                {
                    int weight = r.U16(), italic = r.U8(), charset = r.U8();
                    s.AppendFormat(", {0}, {1}, {2}, {3}\r\n", Quote(r.Sz()), weight, italic, charset);
                }
                else
                    s.Append(", " + Quote(r.Sz()) + "\r\n");
            }
            s.Append("BEGIN\r\n");
            for (int i = 0; i < count; i++)
            {
                r.Align4();
                UInt32 itemStyle, itemEx;
                if (ex)
                {
                    r.Pos += 4;
                    itemEx = r.U32();
                    itemStyle = r.U32();
                }
                else
                {
                    itemStyle = r.U32();
                    itemEx = r.U32();
                }
                short x = (short)r.U16(), y = (short)r.U16(), cx = (short)r.U16(), cy = (short)r.U16();
                int id = ex ? (int)r.U32() : (short)r.U16();
                string cls2;
                if (BitConverter.ToUInt16(data, r.Pos) == 0xFFFF)
                {
                    int ord = int.Parse(r.SzOrOrd(false));
                    cls2 = ord >= 0x80 && ord < 0x86 ? Classes[ord - 0x80] : ord.ToString();
                }
                else
                    cls2 = r.SzOrOrd(true);
                string text = r.SzOrOrd(true) ?? "\"\"";
                int extra = r.U16();
                r.Pos += extra;
                s.AppendFormat("    CONTROL {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", text, id, cls2, Hex(itemStyle), x, y, cx, cy);
                s.Append(itemEx != 0 ? ", " + Hex(itemEx) + "\r\n" : "\r\n");
            }
            s.Append("END\r\n");
            return s.ToString();
        }

        /// <summary>MENU (version 0) or MENUEX (version 1, items after the header's offset).</summary>
        internal static string Menu(ResourceId name, byte[] data)
        {
            ByteReader r = new ByteReader(data);
            int version = r.U16(), offset = r.U16();
            StringBuilder s = new StringBuilder();
            s.Append(name + (version == 1 ? " MENUEX\r\n" : " MENU\r\n"));
            if (version == 1)
            {
                r.Pos += offset;
                MenuExItems(r, s, "    ");
            }
            else
                MenuItems(r, s, "    ");
            return s.ToString();
        }

        private static void MenuItems(ByteReader r, StringBuilder s, string indent)
        {
            s.Append(indent.Substring(4) + "BEGIN\r\n");
            UInt16 flags;
            do
            {
                flags = r.U16();
                if ((flags & 0x10) != 0)
                {
                    s.Append(indent + "POPUP " + Quote(r.Sz()) + Options(flags) + "\r\n");
                    MenuItems(r, s, indent + "    ");
                    continue;
                }
                UInt16 id = r.U16();
                string text = r.Sz();
                if (id == 0 && text.Length == 0 && (flags & ~0x80) == 0)
                    s.Append(indent + "MENUITEM SEPARATOR\r\n");
                else
                    s.Append(indent + "MENUITEM " + Quote(text) + ", " + id + Options(flags) + "\r\n");
            } while ((flags & 0x80) == 0);
            s.Append(indent.Substring(4) + "END\r\n");
        }

        private static string Options(UInt16 flags)
        {
            string o = "";
            string[] names = { "GRAYED", "INACTIVE", null, "CHECKED", null, "MENUBARBREAK", "MENUBREAK" };
            for (int i = 0; i < names.Length; i++)
                if (names[i] != null && (flags & (1 << i)) != 0)
                    o += ", " + names[i];
            return (flags & 0x4000) != 0 ? o + ", HELP" : o;
        }

        private static void MenuExItems(ByteReader r, StringBuilder s, string indent)
        {
            s.Append(indent.Substring(4) + "BEGIN\r\n");
            UInt16 resInfo;
            do
            {
                r.Align4();
                UInt32 type = r.U32(), state = r.U32(), id = r.U32();
                resInfo = r.U16();
                string text = Quote(r.Sz());
                string tail = type != 0 || state != 0 ? ", " + Hex(type) + ", " + Hex(state) : "";
                if ((resInfo & 0x01) != 0)
                {
                    r.Align4();
                    UInt32 help = r.U32();
                    if (help != 0)
                        tail = ", " + Hex(type) + ", " + Hex(state) + ", " + help;
                    s.Append(indent + "POPUP " + text + ", " + id + tail + "\r\n");
                    MenuExItems(r, s, indent + "    ");
                }
                else if ((type & 0x800) != 0)
                    s.Append(indent + "MENUITEM SEPARATOR\r\n");
                else
                    s.Append(indent + "MENUITEM " + text + ", " + id + tail + "\r\n");
            } while ((resInfo & 0x80) == 0);
            s.Append(indent.Substring(4) + "END\r\n");
        }

        /// <summary>One STRINGTABLE block: block n holds the ids (n-1)*16 .. (n-1)*16+15.</summary>
        internal static string StringTable(ResourceId name, byte[] data)
        {
            if (!name.IsIntResource() || name.Id == 0)
                throw new InvalidDataException("A string table block needs a numeric id above 0, not " + name);
            ByteReader r = new ByteReader(data);
            StringBuilder s = new StringBuilder("STRINGTABLE\r\nBEGIN\r\n");
            for (UInt32 i = 0; i < 16 && !r.End; i++)
            {
                int length = r.U16();
                if (length == 0)
                    continue;
                s.AppendFormat("    {0} {1}\r\n", (name.Id - 1) * 16 + i, Quote(Encoding.Unicode.GetString(data, r.Pos, length * 2)));
                r.Pos += length * 2;
            }
            s.Append("END\r\n");
            return s.ToString();
        }

        /// <summary>ACCELERATORS: 8-byte entries (flags, key, id, padding); flag 0x80 ends the table.</summary>
        internal static string Accelerators(ResourceId name, byte[] data)
        {
            ByteReader r = new ByteReader(data);
            StringBuilder s = new StringBuilder(name + " ACCELERATORS\r\nBEGIN\r\n");
            string[] names = { null, "NOINVERT", "SHIFT", "CONTROL", "ALT" };
            UInt16 flags;
            do
            {
                flags = r.U16();
                UInt16 key = r.U16(), id = r.U16();
                r.Pos += 2;
                string k;
                if ((flags & 1) != 0)
                    k = (key >= '0' && key <= '9') || (key >= 'A' && key <= 'Z') ? Quote(((char)key).ToString()) : "0x" + key.ToString("X2");
                else
                    k = Quote(key < 0x20 ? "^" + (char)(key + 0x40) : ((char)key).ToString());
                s.Append("    " + k + ", " + id + ((flags & 1) != 0 ? ", VIRTKEY" : ", ASCII"));
                for (int i = 1; i < names.Length; i++)
                    if ((flags & (1 << i)) != 0)
                        s.Append(", " + names[i]);
                s.Append("\r\n");
            } while ((flags & 0x80) == 0 && !r.End);
            s.Append("END\r\n");
            return s.ToString();
        }

        /// <summary>VERSIONINFO: the fixed part, then its StringFileInfo and VarFileInfo blocks.</summary>
        internal static string Version(ResourceId name, byte[] data)
        {
            if (data.Length < 92 || BitConverter.ToUInt32(data, 40) != 0xFEEF04BD)
                throw new InvalidDataException("The version resource holds no VS_FIXEDFILEINFO");
            UInt32[] f = new UInt32[13];
            for (int i = 0; i < 13; i++)
                f[i] = BitConverter.ToUInt32(data, 40 + i * 4);
            StringBuilder s = new StringBuilder(name + " VERSIONINFO\r\n");
            s.AppendFormat("FILEVERSION {0},{1},{2},{3}\r\n", f[2] >> 16, f[2] & 0xFFFF, f[3] >> 16, f[3] & 0xFFFF);
            s.AppendFormat("PRODUCTVERSION {0},{1},{2},{3}\r\n", f[4] >> 16, f[4] & 0xFFFF, f[5] >> 16, f[5] & 0xFFFF);
            string[] keys = { "FILEFLAGSMASK", "FILEFLAGS", "FILEOS", "FILETYPE", "FILESUBTYPE" };
            for (int i = 0; i < keys.Length; i++)
                s.AppendFormat("{0} 0x{1:X}L\r\n", keys[i], f[6 + i]);
            ByteReader r = new ByteReader(data);
            int end = Math.Min((int)BitConverter.ToUInt16(data, 0), data.Length);
            r.Pos = 40 + BitConverter.ToUInt16(data, 2);
            r.Align4();
            s.Append("BEGIN\r\n");
            while (r.Pos < end)
                VersionNode(r, s, "    ");
            s.Append("END\r\n");
            return s.ToString();
        }

        /// <summary>A node (length, value length, type, key, value, children): BLOCK if it has children, else VALUE.</summary>
        private static void VersionNode(ByteReader r, StringBuilder s, string indent)
        {
            int start = r.Pos;
            int length = r.U16(), valueLength = r.U16(), type = r.U16();
            if (length < 6)
                throw new InvalidDataException("Bad version block at offset " + start);
            string key = r.Sz();
            r.Align4();
            string value = null;
            if (valueLength > 0 && type == 1)
                value = Quote(r.Sz());
            else if (valueLength > 0)
            {
                value = "";
                for (int i = 0; i + 1 < valueLength; i += 2)
                    value += (i > 0 ? ", " : "") + "0x" + r.U16().ToString("X4");
            }
            r.Align4();
            if (r.Pos >= start + length)
                s.Append(indent + "VALUE " + Quote(key) + ", " + (value ?? "\"\"") + "\r\n");
            else
            {
                s.Append(indent + "BLOCK " + Quote(key) + "\r\n" + indent + "BEGIN\r\n");
                while (r.Pos < start + length)
                    VersionNode(r, s, indent + "    ");
                s.Append(indent + "END\r\n");
            }
            r.Pos = start + length;
            r.Align4();
        }
    }
}
