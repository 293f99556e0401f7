namespace DalteTor.Net.Patterns
{
    /// <summary>
    /// Holds the one instance of <typeparamref name="T"/>.
    /// </summary>
    public static class SingletonBase<T> where T : new()
    {
        private static readonly T _instance = new T();

        public static T Instance
        {
            get { return _instance; }
        }
    }
}
