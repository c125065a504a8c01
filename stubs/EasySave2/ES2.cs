// Stand-in for Easy Save 2 (ES2, ES2Reader, ES2Writer): plain, only what the game calls; tagged values in real files under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

public static class ES2
{
    public static bool Exists(string path)
    {
        return File.Exists(ES2File.FullPath(path));
    }

    public static byte[] LoadRaw(string path)
    {
        return File.ReadAllBytes(ES2File.FullPath(path));
    }
}

public sealed class ES2Reader : IDisposable
{
    private readonly string _path;
    private readonly Dictionary<string, string[]> _tags = new Dictionary<string, string[]>();

    private ES2Reader(string path)
    {
        _path = path;
        string file = ES2File.FullPath(path);
        if (!File.Exists(file))
        {
            return;
        }
        string text = Encoding.UTF8.GetString(ES2File.Xor(File.ReadAllBytes(file), ES2File.Password(path)));
        foreach (string line in text.Split('\n'))
        {
            string[] parts = line.Split('\t');
            if (parts.Length == 3 && !_tags.ContainsKey(parts[0]))
            {
                _tags[parts[0]] = parts;
            }
        }
    }

    public static ES2Reader Create(string path)
    {
        return new ES2Reader(path);
    }

    public bool TagExists(string tag)
    {
        return _tags.ContainsKey(tag);
    }

    public T Read<T>(string tag)
    {
        string[] parts;
        if (!_tags.TryGetValue(tag, out parts))
        {
            throw new KeyNotFoundException("ES2: tag '" + tag + "' not found in " + _path);
        }
        return (T)ES2File.Decode(typeof(T), parts[1], parts[2]);
    }

    public List<T> ReadList<T>(string tag)
    {
        return Read<List<T>>(tag);
    }

    public void Dispose()
    {
    }

    public override string ToString()
    {
        return "ES2Reader(" + _path.Split('?')[0] + ", " + _tags.Count + " tags)";
    }
}

public sealed class ES2Writer : IDisposable
{
    private readonly string _path;
    private readonly StringBuilder _text = new StringBuilder();

    private ES2Writer(string path)
    {
        _path = path;
    }

    public static ES2Writer Create(string path)
    {
        return new ES2Writer(path);
    }

    public void Write<T>(T value, string tag)
    {
        string code;
        string text = ES2File.Encode(typeof(T), value, out code);
        _text.Append(tag).Append('\t').Append(code).Append('\t').Append(text).Append('\n');
    }

    public void Write<T>(List<T> value, string tag)
    {
        Write<List<T>>(value, tag);
    }

    public void Save()
    {
        string file = ES2File.FullPath(_path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, ES2File.Xor(Encoding.UTF8.GetBytes(_text.ToString()), ES2File.Password(_path)));
    }

    public void Dispose()
    {
    }
}

// File format: UTF-8 lines "tag<TAB>type<TAB>value"; with ?encrypt=true the bytes are XORed with the password's bytes.
internal static class ES2File
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static string FullPath(string path)
    {
        int q = path.IndexOf('?');
        string rel = q < 0 ? path : path.Substring(0, q);
        return Path.Combine(UnityEngine.Application.persistentDataPath, rel);
    }

    public static byte[] Password(string path)
    {
        int q = path.IndexOf('?');
        if (q < 0)
        {
            return null;
        }
        bool encrypt = false;
        string pw = null;
        foreach (string kv in path.Substring(q + 1).Split('&'))
        {
            int e = kv.IndexOf('=');
            string key = e < 0 ? kv : kv.Substring(0, e);
            string val = e < 0 ? string.Empty : kv.Substring(e + 1);
            if (key == "encrypt")
            {
                encrypt = val == "true";
            }
            else if (key == "password")
            {
                pw = val;
            }
        }
        return encrypt && !string.IsNullOrEmpty(pw) ? Encoding.UTF8.GetBytes(pw) : null;
    }

    public static byte[] Xor(byte[] data, byte[] key)
    {
        if (key != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= key[i % key.Length];
            }
        }
        return data;
    }

    public static string Encode(Type type, object value, out string code)
    {
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type elem = type.GetGenericArguments()[0];
            var items = new List<string>();
            string elemCode = Code(elem);
            if (value != null)
            {
                foreach (object item in (IList)value)
                {
                    items.Add(Scalar(elemCode, item));
                }
            }
            code = "L" + elemCode;
            return string.Join(",", items);
        }
        code = Code(type);
        return Scalar(code, value);
    }

    private static string Code(Type t)
    {
        if (t == typeof(bool)) return "b";
        if (t == typeof(int)) return "i";
        if (t == typeof(long)) return "l";
        if (t == typeof(float)) return "f";
        if (t == typeof(double)) return "d";
        if (t == typeof(string)) return "s";
        if (t == typeof(DateTime)) return "t";
        throw new NotSupportedException("ES2 stand-in: type " + t + " is not supported");
    }

    private static string Scalar(string code, object v)
    {
        switch (code)
        {
            case "b": return (bool)v ? "1" : "0";
            case "i": return Convert.ToInt32(v, Inv).ToString(Inv);
            case "l": return Convert.ToInt64(v, Inv).ToString(Inv);
            case "f": return ((float)v).ToString("R", Inv);
            case "d": return ((double)v).ToString("R", Inv);
            case "s": return v == null ? "-" : Convert.ToBase64String(Encoding.UTF8.GetBytes((string)v));
            default:
                DateTime dt = (DateTime)v;
                return dt.Ticks.ToString(Inv) + ":" + (int)dt.Kind;
        }
    }

    private static object Parse(string code, string s)
    {
        switch (code)
        {
            case "b": return s == "1";
            case "i": return int.Parse(s, Inv);
            case "l": return long.Parse(s, Inv);
            case "f": return float.Parse(s, Inv);
            case "d": return double.Parse(s, Inv);
            case "s": return s == "-" ? null : Encoding.UTF8.GetString(Convert.FromBase64String(s));
            case "t":
                string[] p = s.Split(':');
                return new DateTime(long.Parse(p[0], Inv), (DateTimeKind)int.Parse(p[1], Inv));
            default: throw new FormatException("ES2 stand-in: unknown type code " + code);
        }
    }

    public static object Decode(Type type, string code, string s)
    {
        if (code.StartsWith("L"))
        {
            Type elem = type.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(type);
            if (s.Length > 0)
            {
                foreach (string item in s.Split(','))
                {
                    list.Add(ConvertTo(elem, Parse(code.Substring(1), item)));
                }
            }
            return list;
        }
        return ConvertTo(type, Parse(code, s));
    }

    private static object ConvertTo(Type type, object v)
    {
        if (v == null || type.IsInstanceOfType(v))
        {
            return v;
        }
        return Convert.ChangeType(v, type, Inv);
    }
}
