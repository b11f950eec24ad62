// Stands in for UnityEngine.Networking's download and upload handlers (DownloadHandler, DownloadHandlerBuffer,
// DownloadHandlerFile, DownloadHandlerTexture, DownloadHandlerAssetBundle, DownloadHandlerAudioClip,
// UploadHandler, UploadHandlerRaw). Bodies arrive on the request's background task; the assets they
// stand for (textures, bundles, clips) are blank placeholders made on the main thread when first read.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        protected byte[] received;

        public byte[] data => GetData();
        public string text => GetText();
        public bool isDone { get; private set; }

        protected virtual byte[] GetData()
        {
            return received;
        }

        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            return bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        }

        // Called from the request's background task with the whole reply body.
        internal virtual void Receive(byte[] body, UnityWebRequest request)
        {
            received = body ?? new byte[0];
            isDone = true;
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }
    }

    // Writes the body straight to the file and keeps nothing in memory.
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        /// <summary>
        /// The value is only stored and nothing reads it, so an abort leaves any written file in
        /// place; Unity deletes a partly downloaded file on abort when this flag is true.
        /// </summary>
        public bool removeFileOnAbort { get; set; }

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        internal override void Receive(byte[] body, UnityWebRequest request)
        {
            if (request.responseCode < 400)
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllBytes(path, body ?? new byte[0]);
            }
            base.Receive(null, request);
        }

        protected override byte[] GetData()
        {
            return null;
        }

        protected override string GetText()
        {
            return null;
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        readonly bool readable;
        string name;
        Texture2D made;

        public DownloadHandlerTexture() : this(true) { }

        public DownloadHandlerTexture(bool readable)
        {
            this.readable = readable;
        }

        internal override void Receive(byte[] body, UnityWebRequest request)
        {
            name = request.url;
            base.Receive(body, request);
        }

        public Texture2D texture
        {
            get
            {
                if (made == null && isDone)
                {
                    // This stub gives a blank 2x2 texture named after the request URL and ignores
                    // both the body and the readable flag, whereas Unity decodes the downloaded
                    // image into the texture.
                    made = new Texture2D(2, 2);
                    made.name = name;
                }
                return made;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
            return handler == null ? null : handler.texture;
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string url;
        readonly uint crc;
        AssetBundle made;

        public DownloadHandlerAssetBundle(string url, uint crc)
        {
            this.url = url;
            this.crc = crc;
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (made == null && isDone)
                {
                    // The bundle is an empty placeholder named after the URL, and the crc is never
                    // checked; Unity loads the bundle from the body and fails it when a nonzero
                    // CRC does not match.
                    made = new AssetBundle();
                    made.name = url;
                }
                return made;
            }
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            DownloadHandlerAssetBundle handler = www.downloadHandler as DownloadHandlerAssetBundle;
            return handler == null ? null : handler.assetBundle;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string url;
        readonly AudioType audioType;
        AudioClip made;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            this.url = url;
            this.audioType = audioType;
        }

        public AudioClip audioClip
        {
            get
            {
                // The body and audioType are not used to decode anything here, unlike Unity, which
                // builds the clip from the downloaded audio data in the given format.
                if (made == null && isDone)
                    made = WorldAssets.MakeAudioClip(url);
                return made;
            }
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            DownloadHandlerAudioClip handler = www.downloadHandler as DownloadHandlerAudioClip;
            return handler == null ? null : handler.audioClip;
        }
    }

    public class UploadHandler : IDisposable
    {
        protected byte[] payload;

        public byte[] data => payload;
        public string contentType { get; set; }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
            contentType = "application/octet-stream";
        }
    }
}
