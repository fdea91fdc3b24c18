// Stands in for Windows' reg.exe (not here): "reg EXPORT <key> <file> [/y]" writes the key and all its
// subkeys to a .reg file (Windows Registry Editor Version 5.00, UTF-16), "reg IMPORT <file>" writes the
// keys and values of such a file into the registry. Exit code 0 on success, 1 on an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace Reg
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                string command = args.Length > 0 ? args[0].ToUpperInvariant() : "";
                if (command == "EXPORT" && args.Length >= 3)
                {
                    if (File.Exists(args[2]) && !args.Skip(3).Any(a => a.Equals("/y", StringComparison.OrdinalIgnoreCase)))
                    {
                        Console.Error.WriteLine("ERROR: The file exists; use /y to overwrite it.");
                        return 1;
                    }
                    using (RegistryKey key = Open(args[1], false))
                    {
                        if (key == null)
                        {
                            Console.Error.WriteLine("ERROR: The system was unable to find the specified registry key or value.");
                            return 1;
                        }
                        var text = new StringBuilder("Windows Registry Editor Version 5.00\r\n");
                        Export(key, args[1].TrimEnd('\\'), text);
                        File.WriteAllText(args[2], text.ToString(), Encoding.Unicode);
                    }
                    Console.WriteLine("The operation completed successfully.");
                    return 0;
                }
                if (command == "IMPORT" && args.Length >= 2)
                {
                    Import(File.ReadAllText(args[1]));
                    Console.WriteLine("The operation completed successfully.");
                    return 0;
                }
                Console.Error.WriteLine("ERROR: Invalid syntax. Use REG EXPORT <key> <file> [/y] or REG IMPORT <file>.");
                return 1;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ERROR: " + e.Message);
                return 1;
            }
        }

        private static RegistryKey Hive(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "HKEY_CURRENT_USER": case "HKCU": return Registry.CurrentUser;
                case "HKEY_LOCAL_MACHINE": case "HKLM": return Registry.LocalMachine;
                case "HKEY_CLASSES_ROOT": case "HKCR": return Registry.ClassesRoot;
                case "HKEY_USERS": case "HKU": return Registry.Users;
                default: throw new ArgumentException("unknown hive " + name);
            }
        }

        private static RegistryKey Open(string path, bool create)
        {
            int slash = path.IndexOf('\\');
            RegistryKey hive = Hive(slash < 0 ? path : path.Substring(0, slash));
            string sub = slash < 0 ? "" : path.Substring(slash + 1).Trim('\\');
            if (sub == "") return hive;
            return create ? hive.CreateSubKey(sub) : hive.OpenSubKey(sub);
        }

        private static void Export(RegistryKey key, string path, StringBuilder text)
        {
            text.Append("\r\n[").Append(path).Append("]\r\n");
            foreach (string name in key.GetValueNames())
            {
                text.Append(name == "" ? "@" : Quote(name)).Append('=');
                object value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                switch (key.GetValueKind(name))
                {
                    case RegistryValueKind.DWord: text.Append("dword:").Append(((uint)(int)value).ToString("x8")); break;
                    case RegistryValueKind.QWord: text.Append("hex(b):").Append(Hex(BitConverter.GetBytes((long)value))); break;
                    case RegistryValueKind.Binary: text.Append("hex:").Append(Hex((byte[])value ?? new byte[0])); break;
                    case RegistryValueKind.MultiString: text.Append("hex(7):").Append(Hex(Encoding.Unicode.GetBytes(string.Concat(((string[])value).Select(s => s + "\0")) + "\0"))); break;
                    case RegistryValueKind.ExpandString: text.Append("hex(2):").Append(Hex(Encoding.Unicode.GetBytes((string)value + "\0"))); break;
                    default: text.Append(Quote(Convert.ToString(value))); break;
                }
                text.Append("\r\n");
            }
            foreach (string sub in key.GetSubKeyNames().OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
            {
                using (RegistryKey child = key.OpenSubKey(sub))
                    if (child != null) Export(child, path + "\\" + sub, text);
            }
        }

        private static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";

        private static string Hex(byte[] bytes) => string.Join(",", bytes.Select(b => b.ToString("x2")));

        private static void Import(string content)
        {
            // Lines ending in a backslash continue on the next line (long hex values).
            var lines = new List<string>();
            var current = new StringBuilder();
            foreach (string raw in content.Replace("\r\n", "\n").Split('\n'))
            {
                string line = current.Length > 0 ? raw.TrimStart() : raw;
                if (line.EndsWith("\\") && !line.TrimEnd().EndsWith("\"")) { current.Append(line, 0, line.Length - 1); continue; }
                current.Append(line);
                lines.Add(current.ToString());
                current.Clear();
            }
            RegistryKey key = null;
            try
            {
                foreach (string line in lines)
                {
                    if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("Windows Registry Editor") || line.StartsWith("REGEDIT")) continue;
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        key?.Dispose();
                        key = null;
                        string path = line.Substring(1, line.Length - 2);
                        if (path.StartsWith("-"))
                        {
                            int slash = path.IndexOf('\\');
                            Hive(path.Substring(1, slash - 1)).DeleteSubKeyTree(path.Substring(slash + 1), false);
                        }
                        else key = Open(path, true);
                        continue;
                    }
                    if (key == null) continue;
                    int pos = 0;
                    string name = line[0] == '@' ? "" : ReadQuoted(line, ref pos);
                    if (line[0] == '@') pos = 1;
                    string data = line.Substring(line.IndexOf('=', pos) + 1);
                    if (data == "-") key.DeleteValue(name, false);
                    else if (data.StartsWith("\"")) { int p = 0; key.SetValue(name, ReadQuoted(data, ref p), RegistryValueKind.String); }
                    else if (data.StartsWith("dword:")) key.SetValue(name, unchecked((int)Convert.ToUInt32(data.Substring(6), 16)), RegistryValueKind.DWord);
                    else if (data.StartsWith("hex(b):")) key.SetValue(name, BitConverter.ToInt64(Bytes(data.Substring(7), 8), 0), RegistryValueKind.QWord);
                    else if (data.StartsWith("hex(7):")) key.SetValue(name, Encoding.Unicode.GetString(Bytes(data.Substring(7), 0)).TrimEnd('\0').Split('\0'), RegistryValueKind.MultiString);
                    else if (data.StartsWith("hex(2):")) key.SetValue(name, Encoding.Unicode.GetString(Bytes(data.Substring(7), 0)).TrimEnd('\0'), RegistryValueKind.ExpandString);
                    else if (data.StartsWith("hex:")) key.SetValue(name, Bytes(data.Substring(4), 0), RegistryValueKind.Binary);
                }
            }
            finally
            {
                key?.Dispose();
            }
        }

        private static string ReadQuoted(string s, ref int pos)
        {
            var value = new StringBuilder();
            pos = s.IndexOf('"', pos) + 1;
            for (; pos < s.Length && s[pos] != '"'; pos++)
            {
                if (s[pos] == '\\' && pos + 1 < s.Length)
                {
                    pos++;
                    value.Append(s[pos] == 'n' ? '\n' : s[pos] == 'r' ? '\r' : s[pos]);
                }
                else value.Append(s[pos]);
            }
            pos++;
            return value.ToString();
        }

        private static byte[] Bytes(string hex, int minLength)
        {
            var bytes = hex.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Convert.ToByte(b.Trim(), 16)).ToList();
            while (bytes.Count < minLength) bytes.Add(0);
            return bytes.ToArray();
        }
    }
}
