namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Destroys the objects the post-processing code created.
    /// </summary>
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
