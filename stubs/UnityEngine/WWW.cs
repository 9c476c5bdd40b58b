// Stand-in for the Unity engine: loading a local file by URL (synchronously).
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads a "file://" URL at once.</summary>
    public class WWW
    {
        private const string c_filePrefix = "file://";
        private readonly string m_path;
        private readonly byte[] m_bytes;

        /// <summary>Starts (and finishes) loading the URL.</summary>
        public WWW(string url)
        {
            m_path = url != null && url.StartsWith(c_filePrefix) ? url.Substring(c_filePrefix.Length) : url;
            m_bytes = m_path != null && File.Exists(m_path) ? File.ReadAllBytes(m_path) : null;
        }

        /// <summary>Always true: loading happens in the constructor.</summary>
        public bool isDone => true;

        /// <summary>A clip named after the file (without extension), or null if the file is missing.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return m_bytes == null ? null : new AudioClip(Path.GetFileNameWithoutExtension(m_path));
        }
    }
}
