// Small working replacement for the modding API's helpers (InscryptionAPI.Helpers), written from the
// plug-in's calls: reads an image file that ships with the plug-in.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace InscryptionAPI.Helpers
{
    public static class TextureHelper
    {
        /// <summary>
        /// Reads the named file from the calling plug-in's folder or below it; throws when it is missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Texture2D GetImageAsTexture(string fileName, FilterMode filterMode)
        {
            string folder = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            string file = Directory.GetFiles(folder, fileName, SearchOption.AllDirectories).First();
            return new Texture2D { bytes = File.ReadAllBytes(file), filterMode = filterMode };
        }
    }
}
