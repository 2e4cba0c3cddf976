/*
 * Turns game values into a byte array and back, each value as a tag byte followed by its data.
 * BeginWrite/EndWrite and BeginRead/EndRead bracket one pass, and both sides must get the same row
 * lists, because rows are stored as list and element indices. Objects, arrays and vectors are
 * numbered in the order first met, on both sides, so a later meeting, including a cycle, becomes a
 * reference. Fields are matched by name when read, so a field added since saving keeps its
 * constructed or default value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using java.lang;
using java.util;

namespace main
{
	/// <summary>
	/// AppData の基底: holds the game's save (save_) and the system save (sysSave_), and turns the values a save holds
	/// into bytes and back. Objects of the game (game.*, data.*, SaveRecord, DelayEvent) are written with all their
	/// instance fields by name; an object met twice is written once and referred to after; a row of a data list is
	/// written as its list and index.
	/// </summary>
	public class SaveRecorder
	{
		public SaveRecord save_;
		public SaveRecord sysSave_;

		// 値の種類
		private const byte TAG_NULL = 0;
		/// <summary>
		/// These byte values are stored in the data, so renumbering one makes earlier bytes
		/// unreadable; TAG_NULL and any unknown tag read back as null.
		/// </summary>
		private const byte TAG_INT = 1;
		private const byte TAG_LONG = 2;
		private const byte TAG_BOOL = 3;
		private const byte TAG_STRING = 4;
		private const byte TAG_FLOAT = 5;
		private const byte TAG_DOUBLE = 6;
		private const byte TAG_SHORT = 7;
		private const byte TAG_BYTE = 8;
		private const byte TAG_SBYTE = 9;
		private const byte TAG_ARRAY = 10;
		private const byte TAG_VECTOR = 11;
		private const byte TAG_INTEGER = 12;		// JInteger
		private const byte TAG_OBJECT = 13;			// 初めて書く物
		private const byte TAG_REF = 14;			// 書いた物
		private const byte TAG_ROW = 15;			// データ一覧の行

		/// <summary>
		/// With DeclaredOnly each class in the hierarchy yields only its own fields, public or not.
		/// </summary>
		private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private BinaryWriter out_;
		private BinaryReader in_;
		private Dictionary<object, int> objects_;	// 書いた物 → 番号
		private List<object> readObjects_;
		private Dictionary<string, int> names_;		// 書いた名前 → 番号
		private List<string> readNames_;
		private Array[] rows_;						// 行を番号で書くデータ一覧

		/** 書き始める: rows はデータ一覧 (その行は一覧と添字で書く) */
		protected void BeginWrite (Array[] rows)
		{
			out_ = new BinaryWriter (new MemoryStream ());
			// Reference equality keeps two objects that compare equal as separate entries with
			// their own numbers.
			objects_ = new Dictionary<object, int> (ReferenceEqualityComparer.Instance);
			names_ = new Dictionary<string, int> ();
			rows_ = rows;
		}

		protected byte[] EndWrite ()
		{
			out_.Flush ();
			byte[] data = ((MemoryStream)out_.BaseStream).ToArray ();
			out_ = null;
			objects_ = null;
			return data;
		}

		protected void BeginRead (byte[] data, Array[] rows)
		{
			in_ = new BinaryReader (new MemoryStream (data));
			readObjects_ = new List<object> ();
			readNames_ = new List<string> ();
			rows_ = rows;
		}

		protected void EndRead ()
		{
			in_ = null;
			readObjects_ = null;
		}

		protected void WriteInt (int value)
		{
			out_.Write (value);
		}

		protected int ReadInt ()
		{
			return in_.ReadInt32 ();
		}

		/** 名前 (型・フィールド) は2度目から番号で書く */
		protected void WriteName (string name)
		{
			// First use writes -1 and the text and takes the next number; later uses write only
			// the number, so "x" twice writes -1, "x", then 0. ReadName appends in the same order,
			// keeping numbers aligned.
			int index;
			if (names_.TryGetValue (name, out index)) {
				out_.Write (index);
			} else {
				names_ [name] = names_.Count;
				out_.Write (-1);
				out_.Write (name);
			}
		}

		protected string ReadName ()
		{
			int index = in_.ReadInt32 ();
			if (index >= 0)
				return readNames_ [index];
			string name = in_.ReadString ();
			readNames_.Add (name);
			return name;
		}

		/** セーブに書ける型か (それ以外のフィールドは書かずに、作った時の値のまま) */
		private static bool IsSaveType (Type t)
		{
			// Only one-dimensional arrays of saveable elements, checked recursively: int[][]
			// passes, int[,] does not.
			if (t.IsArray)
				return t.GetArrayRank () == 1 && IsSaveType (t.GetElementType ());
			// object is allowed as a field type because WriteValue checks the runtime type of the
			// value.
			return t.IsPrimitive || t == typeof(string) || t == typeof(object) || t == typeof(Vector) || t == typeof(JInteger)
				|| IsSaveClass (t);
		}

		/** フィールドごとに書くクラス */
		private static bool IsSaveClass (Type t)
		{
			return t.Namespace == "game" || t.Namespace == "data" || t == typeof(SaveRecord) || t == typeof(DelayEvent);
		}

		private static Type FindType (string name)
		{
			// Searches this assembly first, then Type.GetType; a name found in neither gives null.
			return typeof(SaveRecorder).Assembly.GetType (name) ?? Type.GetType (name);
		}

		protected void WriteValue (object v)
		{
			// Primitives, strings and JInteger are written in place and never numbered, so a
			// repeated string is written in full each time; a value of another unsaveable runtime
			// type is written as null.
			if (v == null) {
				out_.Write (TAG_NULL);
			} else if (v is int) {
				out_.Write (TAG_INT);
				out_.Write ((int)v);
			} else if (v is long) {
				out_.Write (TAG_LONG);
				out_.Write ((long)v);
			} else if (v is bool) {
				out_.Write (TAG_BOOL);
				out_.Write ((bool)v);
			} else if (v is string) {
				out_.Write (TAG_STRING);
				out_.Write ((string)v);
			} else if (v is float) {
				out_.Write (TAG_FLOAT);
				out_.Write ((float)v);
			} else if (v is double) {
				out_.Write (TAG_DOUBLE);
				out_.Write ((double)v);
			} else if (v is short) {
				out_.Write (TAG_SHORT);
				out_.Write ((short)v);
			} else if (v is byte) {
				out_.Write (TAG_BYTE);
				out_.Write ((byte)v);
			} else if (v is sbyte) {
				out_.Write (TAG_SBYTE);
				out_.Write ((sbyte)v);
			} else if (v is JInteger) {
				out_.Write (TAG_INTEGER);
				out_.Write (((JInteger)v).IntValue ());
			} else if (!IsSaveType (v.GetType ())) {
				out_.Write (TAG_NULL);
			} else if (objects_.ContainsKey (v)) {
				out_.Write (TAG_REF);
				out_.Write (objects_ [v]);
			} else if (!WriteRow (v)) {
				objects_ [v] = objects_.Count;
				if (v is Vector) {
					Vector vec = (Vector)v;
					out_.Write (TAG_VECTOR);
					out_.Write (vec.Size ());
					for (int i = 0; i < vec.Size (); i++)
						WriteValue (vec.ElementAt (i));
				} else if (v is Array) {
					Array ary = (Array)v;
					out_.Write (TAG_ARRAY);
					// The full type name, such as System.Int32[], lets the reader rebuild an array
					// of the same element type.
					WriteName (v.GetType ().FullName);
					out_.Write (ary.Length);
					for (int i = 0; i < ary.Length; i++)
						WriteValue (ary.GetValue (i));
				} else {
					out_.Write (TAG_OBJECT);
					WriteName (v.GetType ().FullName);
					WriteFields (v);
				}
			}
		}

		/** データ一覧の行なら一覧と添字を書く */
		private bool WriteRow (object v)
		{
			// Non-null lists are searched in order with Array.IndexOf and the first list holding v
			// wins; its position in rows and the element index are written.
			for (int i = 0; rows_ != null && i < rows_.Length; i++) {
				int index = rows_ [i] == null ? -1 : Array.IndexOf (rows_ [i], v);
				if (index >= 0) {
					out_.Write (TAG_ROW);
					out_.Write (i);
					out_.Write (index);
					return true;
				}
			}
			return false;
		}

		/** セーブに書ける型のインスタンスフィールドをすべて、名前と値で書く */
		protected void WriteFields (object obj)
		{
			// Walks from the object's type up to, not including, object; reading matches by name,
			// so the order GetFields returns need not be stable.
			List<FieldInfo> fields = new List<FieldInfo> ();
			for (Type t = obj.GetType (); t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (FIELDS | BindingFlags.DeclaredOnly)) {
					if (IsSaveType (f.FieldType))
						fields.Add (f);
				}
			}
			out_.Write (fields.Count);
			foreach (FieldInfo f in fields) {
				WriteName (f.Name);
				WriteValue (f.GetValue (obj));
			}
		}

		protected object ReadValue ()
		{
			byte tag = in_.ReadByte ();
			switch (tag) {
			case TAG_INT:
				return in_.ReadInt32 ();
			case TAG_LONG:
				return in_.ReadInt64 ();
			case TAG_BOOL:
				return in_.ReadBoolean ();
			case TAG_STRING:
				return in_.ReadString ();
			case TAG_FLOAT:
				return in_.ReadSingle ();
			case TAG_DOUBLE:
				return in_.ReadDouble ();
			case TAG_SHORT:
				return in_.ReadInt16 ();
			case TAG_BYTE:
				return in_.ReadByte ();
			case TAG_SBYTE:
				return in_.ReadSByte ();
			case TAG_INTEGER:
				return new JInteger (in_.ReadInt32 ());
			case TAG_REF:
				return readObjects_ [in_.ReadInt32 ()];
			case TAG_ROW:
				// List index is read before element index, the order WriteRow wrote them.
				Array rows = rows_ [in_.ReadInt32 ()];
				return rows.GetValue (in_.ReadInt32 ());
			case TAG_VECTOR:
				Vector vec = new Vector ();
				readObjects_.Add (vec);
				for (int i = in_.ReadInt32 (); i > 0; i--)
					vec.AddElement (ReadValue ());
				return vec;
			case TAG_ARRAY:
				Type type = FindType (ReadName ());
				// Element type comes from the saved array type; the length follows the name, as
				// written.
				Array ary = Array.CreateInstance (type.GetElementType (), in_.ReadInt32 ());
				readObjects_.Add (ary);
				for (int i = 0; i < ary.Length; i++)
					ary.SetValue (ReadValue (), i);
				return ary;
			case TAG_OBJECT:
				Type t = FindType (ReadName ());
				// A parameterless constructor, public or not, runs so unsaved fields get their
				// constructed values; without one all fields start zero or null.
				object obj = t.GetConstructor (FIELDS, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance (t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject (t);
				readObjects_.Add (obj);
				ReadFields (obj);
				return obj;
			}
			return null;
		}

		/** WriteFields で書いたフィールドを obj に戻す (無くなったフィールドや型の違う値は読み捨てる) */
		protected void ReadFields (object obj)
		{
			// A value is set only when the field exists and accepts it: null only into
			// reference-type fields, otherwise an instance of the field type, so a saved int is
			// dropped for a long field.
			for (int n = in_.ReadInt32 (); n > 0; n--) {
				string name = ReadName ();
				object v = ReadValue ();
				FieldInfo f = FindField (obj.GetType (), name);
				if (f != null && (v == null ? !f.FieldType.IsValueType : f.FieldType.IsInstanceOfType (v)))
					f.SetValue (obj, v);
			}
		}

		protected static FieldInfo FindField (Type type, string name)
		{
			// Most derived type first, so a name declared in a class and its base resolves to the
			// derived field.
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField (name, FIELDS | BindingFlags.DeclaredOnly);
				if (f != null)
					return f;
			}
			return null;
		}
	}
}
