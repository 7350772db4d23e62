namespace ArrayExtensions
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// A uniformly random element, drawn from UnityEngine.Random.
        /// </summary>
        public static T GetRandomElement<T>(this T[] array)
        {
            return array[UnityEngine.Random.Range(0, array.Length)];
        }
    }
}
