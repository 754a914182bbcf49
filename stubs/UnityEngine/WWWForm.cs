// Stand-in for the Unity engine (UnityEngine): form fields and files for a web request (kept, never sent here). Rendering and sound are not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		/// <summary>Text fields by name.</summary>
		internal readonly Dictionary<string, string> mFields = new Dictionary<string, string>();
		/// <summary>Files by field name.</summary>
		internal readonly Dictionary<string, byte[]> mFiles = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value) { mFields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { mFiles[fieldName] = contents; }
	}
}
