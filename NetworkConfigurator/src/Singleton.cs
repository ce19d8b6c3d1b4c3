using System;

namespace NetworkConfigurator
{
    /// <summary>
    /// Generic Singleton base class using Lazy initialization.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        static readonly Lazy<T> InstanceT = new Lazy<T>(() => new T());

        public static T Instance
        {
            get
            {
                return InstanceT.Value;
            }
        }
    }

}
