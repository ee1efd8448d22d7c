/*
 * Caches one Material per shader name, creating it on the first Get and destroying all of them on
 * Dispose.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // Shader.Find runs only on a cache miss; a missing shader throws instead of caching
            // null.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps the text after the last '/', so "Hidden/Post FX/Bloom" becomes
                // "PostFX - Bloom"; DontSave keeps the material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        #region IDisposable

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var kvp = enumerator.Current;
                GraphicsUtils.Destroy(kvp.Value);
            }

            // Clearing after destroying lets Get build fresh materials if the factory is used
            // again.
            m_Materials.Clear();
        }

        #endregion
    }
}
