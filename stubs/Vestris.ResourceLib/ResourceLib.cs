// Replacement for the Win32 resource library, which no registry here serves. It reads the
// RT_STRING tables of a PE file (a DLL or EXE), and holds only the members the program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Vestris.ResourceLib
{
    public static class Kernel32
    {
        public enum ResourceTypes
        {
            /// <summary>
            /// Only this value exists here, whereas the library's enum lists the standard resource
            /// types.
            /// </summary>
            RT_STRING = 6
        }
    }

    public class Resource
    {
    }

    /// <summary>
    /// One string table block: block n holds the ids (n - 1) * 16 to n * 16 - 1.
    /// </summary>
    public class StringResource : Resource
    {
        public Dictionary<ushort, string> Strings = new Dictionary<ushort, string>();

        internal StringResource(ushort blockId, byte[] data)
        {
            int pos = 0;
            for (int i = 0; i < 16 && pos + 2 <= data.Length; i++)
            {
                int length = BitConverter.ToUInt16(data, pos);
                pos += 2;
                if (length > 0)
                    Strings[(ushort)((blockId - 1) * 16 + i)] = Encoding.Unicode.GetString(data, pos, length * 2);
                pos += length * 2;
            }
        }
    }

    public class ResourceInfo : IDisposable
    {
        readonly Dictionary<Kernel32.ResourceTypes, List<Resource>> _resources = new Dictionary<Kernel32.ResourceTypes, List<Resource>>();
        byte[] _image;

        public List<Resource> this[Kernel32.ResourceTypes type]
        {
            get
            {
                List<Resource> list;
                return _resources.TryGetValue(type, out list) ? list : new List<Resource>();
            }
        }

        /// <summary>
        /// Only RT_STRING blocks are kept and every other resource type is skipped, unlike the
        /// library, which loads all types.
        /// </summary>
        public void Load(string filename)
        {
            _image = File.ReadAllBytes(filename);
            int pe = ReadInt(0x3C);
            if (ReadInt(pe) != 0x4550)
                throw new BadImageFormatException(filename);
            int sections = ReadShort(pe + 6);
            int optional = pe + 24;
            int directories = optional + (ReadShort(optional) == 0x20B ? 112 : 96);
            int resourceRva = ReadInt(directories + 2 * 8);
            if (resourceRva == 0)
                return;
            int sectionTable = optional + ReadShort(pe + 20);
            int root = RvaToOffset(resourceRva, sectionTable, sections);

            var strings = new List<Resource>();
            foreach (var type in Entries(root, root))
            {
                if (type.Key != (int)Kernel32.ResourceTypes.RT_STRING)
                    continue;
                foreach (var block in Entries(root, type.Value))
                    foreach (var language in Entries(root, block.Value))
                    {
                        int dataRva = ReadInt(language.Value);
                        byte[] data = new byte[ReadInt(language.Value + 4)];
                        Array.Copy(_image, RvaToOffset(dataRva, sectionTable, sections), data, 0, data.Length);
                        strings.Add(new StringResource((ushort)block.Key, data));
                    }
            }
            _resources[Kernel32.ResourceTypes.RT_STRING] = strings;
        }

        /// <summary>
        /// The id and file offset of each entry of the resource directory at dir.
        /// </summary>
        IEnumerable<KeyValuePair<int, int>> Entries(int root, int dir)
        {
            int count = ReadShort(dir + 12) + ReadShort(dir + 14);
            for (int i = 0; i < count; i++)
            {
                int entry = dir + 16 + i * 8;
                yield return new KeyValuePair<int, int>(ReadInt(entry), root + (ReadInt(entry + 4) & 0x7FFFFFFF));
            }
        }

        int RvaToOffset(int rva, int sectionTable, int sections)
        {
            for (int i = 0; i < sections; i++)
            {
                int section = sectionTable + i * 40;
                int address = ReadInt(section + 12);
                if (rva >= address && rva < address + Math.Max(ReadInt(section + 8), ReadInt(section + 16)))
                    return rva - address + ReadInt(section + 20);
            }
            throw new BadImageFormatException("RVA outside every section");
        }

        int ReadInt(int offset) { return BitConverter.ToInt32(_image, offset); }

        int ReadShort(int offset) { return BitConverter.ToUInt16(_image, offset); }

        public void Dispose()
        {
            _image = null;
        }
    }
}
