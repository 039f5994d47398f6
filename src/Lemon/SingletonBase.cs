namespace Lemon
{
    /// <summary>
    /// Base class of the game's managers: one lazily created instance per type, made on first access.
    /// </summary>
    public class SingletonBase<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
