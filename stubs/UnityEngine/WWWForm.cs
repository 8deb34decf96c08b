// Stand-in for Unity's WWWForm (UnityEngine): fields for a POST; sent url-encoded, or as multipart
// form data when it holds binary data.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();
        readonly List<(string name, byte[] data, string fileName, string mimeType)> mFiles = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) { mFields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            mFiles.Add((fieldName, contents, fileName, mimeType));
        }

        internal HttpContent Content()
        {
            if (mFiles.Count == 0) return new FormUrlEncodedContent(mFields);
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (var f in mFields) content.Add(new StringContent(f.Value), f.Key);
            foreach (var f in mFiles)
            {
                ByteArrayContent part = new ByteArrayContent(f.data);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mimeType ?? "application/octet-stream");
                // A missing file name is always file.dat here; Unity instead builds one from the
                // field name.
                content.Add(part, f.name, f.fileName ?? "file.dat");
            }
            return content;
        }
    }
}
