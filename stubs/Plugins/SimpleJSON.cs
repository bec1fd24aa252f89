// Stand-in for the SimpleJSON plug-in: a small real JSON parser (objects, arrays, strings, numbers, true/false/null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal readonly List<JSONNode> m_items = new List<JSONNode>();
		internal readonly Dictionary<string, JSONNode> m_keys = new Dictionary<string, JSONNode>();
		// A missing key or index answers an empty node (Value "", AsInt 0).
		public string Value = "";

		/// <summary>
		/// These indexers are read-only, unlike SimpleJSON, whose indexers also assign values and
		/// add keys, so a node here is filled only by JSON.Parse.
		/// </summary>
		public JSONNode this[string key] { get { JSONNode n; return m_keys.TryGetValue(key, out n) ? n : new JSONNode(); } }
		public JSONNode this[int index] { get { return index >= 0 && index < m_items.Count ? m_items[index] : new JSONNode(); } }
		public int Count { get { return m_items.Count; } }
		public int AsInt { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }
		public JSONArray AsArray { get { return this as JSONArray; } }

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
		public override string ToString() { return Value; }
	}

	public class JSONArray : JSONNode { }
	public class JSONClass : JSONNode { }

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int pos = 0;
			JSONNode node = ParseValue(text, ref pos);
			Skip(text, ref pos);
			if (pos != text.Length) throw new FormatException("JSON: trailing text at " + pos);
			return node;
		}

		static void Skip(string s, ref int p) { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }

		static void Expect(string s, ref int p, char c)
		{
			Skip(s, ref p);
			if (p >= s.Length || s[p] != c) throw new FormatException("JSON: '" + c + "' expected at " + p);
			p++;
		}

		static JSONNode ParseValue(string s, ref int p)
		{
			Skip(s, ref p);
			if (p >= s.Length) throw new FormatException("JSON: value expected at " + p);
			char c = s[p];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				p++; Skip(s, ref p);
				if (p < s.Length && s[p] == '}') { p++; return obj; }
				do
				{
					Skip(s, ref p);
					string key = ParseString(s, ref p);
					Expect(s, ref p, ':');
					JSONNode item = ParseValue(s, ref p);
					if (!obj.m_keys.ContainsKey(key)) obj.m_items.Add(item); else obj.m_items[obj.m_items.IndexOf(obj.m_keys[key])] = item;
					obj.m_keys[key] = item;
					Skip(s, ref p);
				} while (p < s.Length && s[p] == ',' && ++p > 0);
				Expect(s, ref p, '}');
				return obj;
			}
			if (c == '[')
			{
				JSONArray arr = new JSONArray();
				p++; Skip(s, ref p);
				if (p < s.Length && s[p] == ']') { p++; return arr; }
				do { arr.m_items.Add(ParseValue(s, ref p)); Skip(s, ref p); } while (p < s.Length && s[p] == ',' && ++p > 0);
				Expect(s, ref p, ']');
				return arr;
			}
			if (c == '"') return new JSONNode { Value = ParseString(s, ref p) };
			int start = p;
			while (p < s.Length && (char.IsLetterOrDigit(s[p]) || s[p] == '-' || s[p] == '+' || s[p] == '.')) p++;
			string word = s.Substring(start, p - start);
			double d;
			if (word == "true" || word == "false") return new JSONNode { Value = word };
			if (word == "null") return new JSONNode();
			if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return new JSONNode { Value = word };
			throw new FormatException("JSON: bad value at " + start);
		}

		static string ParseString(string s, ref int p)
		{
			if (p >= s.Length || s[p] != '"') throw new FormatException("JSON: string expected at " + p);
			StringBuilder sb = new StringBuilder();
			for (p++; p < s.Length; p++)
			{
				char c = s[p];
				if (c == '"') { p++; return sb.ToString(); }
				if (c != '\\') { sb.Append(c); continue; }
				if (++p >= s.Length) break;
				switch (s[p])
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(p + 1, 4), NumberStyles.HexNumber)); p += 4; break;
					default: sb.Append(s[p]); break;
				}
			}
			throw new FormatException("JSON: unterminated string");
		}
	}
}
